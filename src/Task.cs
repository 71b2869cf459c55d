/*
 * Serializable data for one mission: start and finish points, zone radius, reward, text, required
 * car and item action, weather flags and luggage.
 */
using UnityEngine;
using Assets.Scripts.Inventory;

[System.Serializable]
public class Task
{
	public Transform startPosition;
    public Transform finishPosition;
    public float radius;
    public int reward;
    public string special_name;
    public string description;

    public CarType carType;
    public ItemType actionRequired;
    public int quantityActionRequired;

    public bool rain;
    public bool night;

    public int luggageCount;
    public GameObject luggagePrefab;
}
