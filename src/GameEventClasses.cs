/*
 * Serializable data for scripted events: a GameEvent holds its takes, actors, lock flags and
 * activation criteria, and each GameEventTake describes one action by one actor with its move and
 * rotate settings.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameEvent
{
	public string name;
	public bool isSequence;
	public List<GameEventTake> takes;
	public List<GameEventActor> actors;
	public bool hideInterface;
	public bool lockTime;
	public bool saveItem;
	public bool lockPlayer, lockNPCs, lockCamera;

	public bool allCriteriasMustMatch;
	public List<ActivationCriteria> gameEventActivationCriterias;

	public GameEventActor playerActor, cameraActor;

	public virtual bool CheckCriterias ()
	{
		int criterias = gameEventActivationCriterias.Count;
		int matches = 0;

		// An event with no criteria always activates.
		if(criterias == 0)
			return true;

		foreach(ActivationCriteria c in gameEventActivationCriterias)
		{
			if(c.Check ())
				matches ++;
		}

		// With 3 criteria and 2 matches, all-must-match gives false and any-match gives true.
		if(allCriteriasMustMatch)
			return (matches == criterias);
		else
			return (matches > 0);
	}

	public virtual void ResetGameEvent ()
	{
		// Checking enabled limits the reset to actors set up for the event, since
		// ResetGameEventActor disables them.
		if(lockPlayer && playerActor.enabled)
			playerActor.ResetGameEventActor();

		if(lockCamera && cameraActor.enabled)
			cameraActor.ResetGameEventActor();

		foreach(GameEventActor a in actors)
		{
			if(a.enabled)
				a.ResetGameEventActor();
		}
	}
}

[System.Serializable]
public class GameEventTake
{
	public string name;

	public TakeActor actor;

	public GameEventActor actorBehaviour;

	public TakeAction action;

	public int mergedTakesGroup;

	public bool waitPlayerInput;

	[Header ("Actor")]
	public GameObject actorGameObject;

	[Header ("Move / Teleport")]
	public Transform moveTargetPosition;
	public bool moveToOriginPosition;
	public float moveSpeed;

	[Header ("Rotate")]
	public bool toAngle;
	public float angle;
	public Transform assumeAngle;
	public Transform faceTarget;
}
