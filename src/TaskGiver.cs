/*
 * Offers its task through a player trigger. It hides itself at Start when the current car is of
 * another type. On player entry it raises TaskCanBeStarted with itself, unless BlockMission is
 * set.
 */
using System;
using System.Collections;
using UnityEngine;

public class TaskGiver : MonoBehaviour {
    public Task task;

    public bool BlockMission { get; set; }
    public event System.Action<TaskGiver> TaskCanBeStarted;

    void Start()
    {
        BlockMission = false;
        if (PlayerData.instance.GetCurrentCar().type != task.carType) {
            gameObject.SetActive(false);
        }
    }


    void OnTriggerEnter(Collider col)
    {
        if (col.tag != "Player")
        {
            return;
        }
        if(!BlockMission && TaskCanBeStarted != null)
        {
            TaskCanBeStarted(this);
        }
    }

    public void ResetTask()
    {
        StartCoroutine(SetBlockOff());
    }

    private IEnumerator SetBlockOff()
    {
        // The block lifts after 5 * 60 = 300 seconds.
        yield return new WaitForSeconds(5 * 60);
        BlockMission = false;
    }
}
