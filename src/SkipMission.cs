/*
 * Skips the current mission as a win: it shows an ad, closes the message popup, raises the highest
 * level when replaying that level below 40, plays the win sound, hides the common GUI, shows the
 * win screen with the task reward and adds that reward to gold.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Класс для пропуска миссии.
/// </summary>
public class SkipMission : MonoBehaviour 
{
 /// <summary>
 /// Метод для пропуска.
 /// </summary>
   public void Skip()
   {
       GMHZ_Show.Instance.ShowNow();
       GameManager.instance.showExactMessage.GetComponent<Popup>().Close();
       if (PlayerData.missionLevel == PlayerData.HighestLevel)
       {
           if (PlayerData.missionLevel<40)
           {
               PlayerData.HighestLevel++;
               PlayerData.instance.SaveData();
           }
       }
       AudioManager.instance.PlaySound("win");
       GameManager.instance.commonGUI.SetActive(false);
       int reward = GameManager.instance.taskController.currentTask.reward;
       GameManager.instance.taskController.win_screen.Show(reward);
       PlayerData.Gold += reward;
   }
}
