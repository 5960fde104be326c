/*
 * When a fodder pickup enters the trigger, makes it a gravity-free trigger, slides it to the
 * decoration's food model, destroys it and tells the decoration to fill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class FodderSlot : MonoBehaviour
{
	public bool isColliding;

	public Decoration deco;

	public IEnumerator OnTriggerEnter (Collider other)
	{
		// isColliding lets one fodder be handled at a time; others entering meanwhile, or any once
		// the decoration is full, are ignored.
		if(isColliding || deco.full)
			yield break;

		isColliding = true;

		PickupItem pickupItem = other.GetComponent<PickupItem>();

		if(pickupItem && pickupItem.index == ItemIndex.FODDER)
			yield return StartCoroutine(FillFodderSlot(other));

		isColliding = false;
	}

	public IEnumerator FillFodderSlot (Collider other)
	{
		other.isTrigger = true;
		other.GetComponent<Rigidbody>().useGravity = false;
		other.GetComponent<Rigidbody>().velocity = Vector3.zero;

		yield return StartCoroutine(MoveFodderToSlot(other.transform));

		Destroy(other.gameObject);
		deco.FillFodder();
	}

	public IEnumerator MoveFodderToSlot (Transform fodder)
	{
		while(fodder.transform.position != deco.foodModel.transform.position)
		{
			fodder.transform.position = Vector3.MoveTowards(fodder.transform.position, deco.foodModel.transform.position, Time.deltaTime * 10);
			yield return null; 
		}
	}
}
