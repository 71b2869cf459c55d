/*
 * Shows a paused panel that offers to double the mission reward through an incentivized ad.
 * OnEnable subscribes DoubleReaward to GMHZ_Show.IncentivizedComplited and binds the button to
 * GetDoubleReward, which asks GMHZ_Show to show the ad. OnDisable removes that subscription. When
 * the event fires, the extra gold is added and saved, and the button is disabled. UpdateThis polls
 * every half second to keep the button visible in debug builds, or otherwise only while an ad is
 * available.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DoubleReward : MonoBehaviour
{
    public Text money;
    public Button doubleReward;
    private int reward;
    private int doubledReward;
    private float money_anim_time = 1f;

    /// <summary>
    /// Pauses the game and shows the panel; the argument is stored as doubledReward, which
    /// DoubleReaward later overwrites.
    /// </summary>
    public void Show2(int reward)
    {
        GameManager.instance.Pause();
        gameObject.SetActive(true);
        doubledReward= reward;
    }

    public void DoubleReaward()
    {
        Debug.Log("INSIDE DOUBLE REWARD");
        // The base reward comes from the current task, or 150 when it has none. Gold gains
        // doubledReward - reward; for example, reward 100 gives doubledReward 200 and +100 gold.
        reward = GameManager.instance.taskController.currentTask.reward;
        print("PlayerData.missionLevel = " + PlayerData.missionLevel);
        print("reward = " + reward);
        if (reward!=0)
        {
             doubledReward = reward*2;
        }
        else
        {
            reward = 150;
            doubledReward = reward*2;
        }
      
        PlayerData.Gold += (doubledReward-reward);
        PlayerData.instance.SaveData();
        money.text = doubledReward.ToString();
        Show2(doubledReward);
        doubleReward.interactable = false;
    }
    
    IEnumerator UpdateThis()
    {
        while (enabled || !GMHZ_Show.IncentivizedAvailable)
        {
            yield return new WaitForSeconds(0.5f);
            if (Debug.isDebugBuild)
            {
                doubleReward.gameObject.SetActive(true);
            }
            else
            {
                doubleReward.gameObject.SetActive(GMHZ_Show.IncentivizedAvailable);
            }
        }
    }

    private void OnEnable()
    {
            GMHZ_Show.IncentivizedComplited += DoubleReaward;
            // Clearing listeners first keeps repeated enables from stacking extra GetDoubleReward
            // handlers on the button.
            doubleReward.onClick.RemoveAllListeners();
            doubleReward.onClick.AddListener(GetDoubleReward);
            // Each enable starts another polling loop; deactivating the GameObject stops it.
            StartCoroutine(UpdateThis());
    }

    private void OnDisable()
    {
        // Unsubscribing here keeps a finished ad from granting gold while the panel is off.
        GMHZ_Show.IncentivizedComplited -= DoubleReaward;
    }

    public void GetDoubleReward()
    {
        GMHZ_Show.Instance.ShowIncentivized();
    }

    public void AE_ShowMoney_GMZ()
    {
        // Started by name so it can also be stopped by name.
        StartCoroutine("cr_MoneyTick_GMZ");
    }
    
    IEnumerator cr_MoneyTick_GMZ()
    {
        float t = 0;
        int val_at_tick = 0;
        while (t < money_anim_time)
        {
            // Counts from 0 toward reward in unscaled time, so it still runs while timeScale is 0
            // after Pause. It then shows doubledReward and adds the difference.
            float percent = t / money_anim_time;
            val_at_tick = (int)(reward * percent);
            money.text = val_at_tick.ToString();
            t += Time.unscaledDeltaTime;
            yield return null;
        }

        money.text = doubledReward.ToString();
        PlayerData.Gold += (doubledReward - reward);
        PlayerData.instance.SaveData();
    }
}
