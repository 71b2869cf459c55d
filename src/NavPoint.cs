using System;
using UnityEngine;

/// <summary>
/// Trigger waypoint for the navigation graph. It reports the first player collider to enter and stays
/// silent until that same collider leaves.
/// </summary>
public class NavPoint : MonoBehaviour
{
	public NavPoint[] navLinks;
	private System.Action<NavPoint> onPlayerReached;
	private string playerTag;
	private GameObject currentPlayer;

	public void SetPlayerReachedFunction(System.Action<NavPoint> playerReachedFunc, string playerTag)
	{
		this.onPlayerReached = playerReachedFunc;
		this.playerTag = playerTag;
	}

	public void ClearReachedFunction()
	{
		this.onPlayerReached = null;
	}

	private void OnTriggerEnter(Collider collider)
	{
		var player = collider.gameObject;
		// Only a collider with the player tag moves the route on.
		if(onPlayerReached != null && currentPlayer == null && player.CompareTag(playerTag))
		{
			onPlayerReached(this);
			currentPlayer = collider.gameObject;
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		var player = collider.gameObject;
		if(currentPlayer == player)
		{
			currentPlayer = null;
		}
	}
}
