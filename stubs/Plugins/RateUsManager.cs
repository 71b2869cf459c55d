// Stand-in for the rate-us prompt plug-in (not the plug-in): it says on the console that the prompt
// was shown.
using UnityEngine;

namespace AppAdvisory.VSRATE
{
    public static class RateUsManager
    {
        public static void ShowRateUsMessage()
        {
            Debug.Log("[rate-us stand-in] rate-us prompt shown");
        }
    }
}
