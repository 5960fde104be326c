/*
 * Puts an object under event control: SetGameEventActor records its position, disables listed
 * components while saving their states, and slows a character's animator to a stop. PlayTake moves
 * it for Move takes, and ResetGameEventActor restores the saved states and disables this
 * component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GameEventActor : MonoBehaviour
{
	public List<MonoBehaviour> componentsToDeactivate;
	public List<bool> componentsLastState;
	public bool isPlayer;
	public bool isCharacter;
	Animator anim;
	public Vector3 originPosition;

	public void SetGameEventActor ()
	{
		print("setting " + gameObject.name);
		originPosition = transform.position;

		// Saved states line up with componentsToDeactivate by index, which ResetGameEventActor
		// relies on.
		componentsLastState = new List<bool>();

		foreach(MonoBehaviour comp in componentsToDeactivate)
		{
			componentsLastState.Add(comp.enabled);
			comp.enabled = false;
		}
		
		if(isCharacter)
		{
			anim = GetComponentInChildren<Animator>();
			StartCoroutine(DampCharacterAnimatorSpeed());
		}

		// GameEvent.ResetGameEvent resets only enabled actors, so enabling marks this one as in
		// use.
		enabled = true;
	}

	public IEnumerator DampCharacterAnimatorSpeed ()
	{
		while(anim.GetFloat("Speed") > 0)
		{
			// Damped SetFloat approaches 0 without reaching it, so values at or below 0.1 are
			// snapped to 0 to end the loop.
			if(anim.GetFloat("Speed") <= 0.1f)
				anim.SetFloat("Speed", 0);
			else
				anim.SetFloat("Speed", 0, 0.2f, Time.deltaTime);

			yield return null;
		}
	}

	public void ResetGameEventActor ()
	{
		print("resetting " + gameObject.name);
		for (int i = 0; i < componentsToDeactivate.Count; i++)
			componentsToDeactivate[i].enabled = componentsLastState[i];
		
		componentsLastState = null;
		enabled = false;
	}

	public IEnumerator PlayTake (GameEventTake take)
	{
		print(gameObject.name + " playing take " + take.name);

		if(take.action == TakeAction.Move)
		{
			if(take.moveToOriginPosition)
				yield return StartCoroutine(Move(originPosition, take.moveSpeed));
			else
				yield return StartCoroutine(Move(take.moveTargetPosition.position, take.moveSpeed));
		}
	}

	public IEnumerator Move (Vector3 targetPos, float speed)
	{
		while(transform.position != targetPos)
		{
			transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * speed);
			yield return null; 
		}

		yield return null;
	}
}
