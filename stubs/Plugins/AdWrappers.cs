// Stand-ins for the two ad SDK wrappers (not the SDKs): no ad is shown. The interstitial one says on
// the console that an ad was asked for; the rewarded one always has an ad and counts it as watched.
using System;
using UnityEngine;

public class MIBEVO_Show
{
    public static readonly MIBEVO_Show Instance = new MIBEVO_Show();

    public bool show_on_timer;

    public void ShowNow()
    {
        Debug.Log("[ad stand-in] interstitial asked for");
    }
}

public class GMHZ_Show
{
    public static readonly GMHZ_Show Instance = new GMHZ_Show();

    public static bool IncentivizedAvailable = true;

    public static event Action IncentivizedComplited;

    public void ShowNow()
    {
        Debug.Log("[ad stand-in] interstitial asked for");
    }

    /// <summary>Counts as a watched rewarded ad.</summary>
    public void ShowIncentivized()
    {
        Debug.Log("[ad stand-in] rewarded ad watched");
        if (IncentivizedComplited != null)
            IncentivizedComplited();
    }
}
