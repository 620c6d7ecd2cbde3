/*
 * Makes an orca boss follow the player: each lane switch the player begins arrives through a
 * static event, and after a delay the boss moves to that lane and then strikes repeatedly on a
 * timer. Only one pending move is kept, and a newer switch cancels it and moves the boss at once.
 */
using System.Collections;
using System.Collections.Generic;
using DalreLia.Runner;
using UnityEngine;

public class StalkMovementManager : MonoBehaviour {
	public static StalkMovementManager instance;
	public float timeTillAction;
	public float orcaDodgeSpeed;
	public float timeTillBite;
	private ArcticOrca currentBoss;
	
	private List<Lane> movementList;
	private Lane playerCurrentLane;
	private Coroutine strike;
	
	public Lane PlayerCurrentLane
	{
		get{return playerCurrentLane;}
	}

	public float TimeTillBite
	{
		get{return timeTillBite;}
		
	}
	void Awake () 
	{
		instance = this;
		PlayerController.OnLaneSwitchBegin += ProcessMovementQueue;
		movementList = new List<Lane> ();
		currentBoss = (ArcticOrca)GameObject.FindObjectOfType (typeof(ArcticOrca));
	}

	void OnDestroy ()
	{
		PlayerController.OnLaneSwitchBegin -= ProcessMovementQueue;
	}
	


	
	public void ProcessMovementQueue(Lane newLane)
	{
		// Unsubscribes instead of acting when no instance is registered.
		if(instance == null)
		{
			PlayerController.OnLaneSwitchBegin -= ProcessMovementQueue;
			return;
		}
		
		if(currentBoss.CurrentState == State.Immobilized)
		{
			return;
		}
			
		if (movementList.Count == 0)
		{//currently no movements in process
			movementList.Add(newLane);
			// The first pending move waits timeTillAction seconds.
			StartCoroutine(PerformMovement(movementList[0], timeTillAction));
		}
		else
		{
			// StopAllCoroutines also ends the strike loop, and PerformMovement restarts it after
			// moving.
			StopAllCoroutines();
			movementList.Clear();
			movementList.Add(newLane);
			
			StartCoroutine(PerformMovement(movementList[0], 0));
		}
	}
	
	public void StopStrike()
	{
		if(strike != null)
			StopCoroutine(strike);
	}
	
	public void StartStrike()
	{
		if(currentBoss.CurrentState != State.Immobilized)
			strike = StartCoroutine(PerformStrike());
	}
	
	private IEnumerator PerformMovement(Lane moveToLane, float time)
	{
		StopStrike();
		
		yield return new WaitForSeconds(time);
		
		movementList.Clear();
		currentBoss.MoveToLane(moveToLane, orcaDodgeSpeed);
		StartStrike();
	}
	
	private IEnumerator PerformStrike()
	{
		Debug.Log("starting strike!");
		yield return new WaitForSeconds(timeTillBite);
		currentBoss.StartAction(currentBoss.GetAction("Strike"));
		// Restarts itself, so strikes repeat every timeTillBite seconds until stopped or until the
		// boss is immobilized.
		StartStrike();
	}
}
