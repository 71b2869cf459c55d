/*
 * Runs a per-level countdown in Story mode. Start looks for a levelTimeData entry whose level
 * equals PlayerData.missionLevel, shows the timer and starts a coroutine that subtracts one second
 * per tick. At zero TimeRunOut fires, and OnTimeRunOut ends the game unless TaskController's
 * MissionCompleted has already set missionComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class StoryTimer : MonoBehaviour
{

	public Text timerText;

	public GameObject timerObj;

	public float residualTime;

	public bool timerActive;

	public MissionTimeData[] levelTimeData;

	public event Action TimeRunOut;

	private bool missionComplete;

	// Use this for initialization
	void Start()
	{
		timerText.gameObject.SetActive(false);
		timerObj.SetActive(false);
		timerActive = false;
		int ind = -1;
		for(int i = 0; i < levelTimeData.Length; i++){
			if(PlayerData.missionLevel == levelTimeData[i].level && PlayerData.GameRegime == GameRegime.Story){
				ind = i;
				timerText.gameObject.SetActive(true);
				timerObj.SetActive(true);
				timerActive = true;
				TimeRunOut += OnTimeRunOut;
			}
		}
		// When several entries match, the last one's time is used.
		if(ind != -1){
			StartCountDown(levelTimeData[ind].time);
		}
		GameManager.instance.taskController.MissionCompleted += PlayerCompletedMission;
	}

	private void PlayerCompletedMission()
	{
		missionComplete = true;
	}

	void OnTimeRunOut()
	{
		if (!missionComplete)
		{
			GameManager.instance.GameOver();		
		}else
		{
			gameObject.SetActive(false);
		}
	}

	public void StartCountDown(float seconds)
	{
		residualTime = seconds;
		TimeSpan span = TimeSpan.FromSeconds(residualTime);
		// Hours are dropped: 75 s shows "01:15", and 3700 s shows "01:40".
		timerText.text = String.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
		StartCoroutine(CountDown());
	}

	private IEnumerator CountDown()
	{
		// The condition is rechecked on each tick, so AddTime during the countdown extends it. A
		// start of 2.5 goes to 1.5, 0.5 and -0.5, and UpdateText then clamps it to 0.
		while (residualTime > 0)
		{
			yield return new WaitForSeconds(1F);
			residualTime -= 1;
			UpdateText();
		}
		TimeRunOut();
	}

	private void UpdateText()
	{
		if (residualTime < 0)
		{
			residualTime = 0;
		}
		TimeSpan span = TimeSpan.FromSeconds(residualTime);
		timerText.text = String.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
	}

	public void AddTime(float amountOfTime)
	{
		residualTime += amountOfTime;
	}
}
