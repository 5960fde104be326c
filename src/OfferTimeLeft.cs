/*
 * Counts an ad offer down from offerTime seconds and shows the floored remaining seconds each
 * frame, then clears the static isBusy flag and hides adOfferWall.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class OfferTimeLeft : MonoBehaviour
{
	[NonSerialized]
	public static Coroutine offerCountdownRoutine;

	public GameObject adOfferWall;

	public Text timeLeftText;

	public float offerTime;

	[NonSerialized]
	public static bool isBusy = true;

	public OfferTimeLeft()
	{
		offerTime = 10f;
	}

	public virtual IEnumerator OfferCountdown()
	{
		float timeLeft = offerTime;
		while (timeLeft > 0f)
		{
			isBusy = true;
			timeLeft -= Time.deltaTime;
			timeLeftText.text = string.Format("This offer will automatically skip in {0}...", Mathf.Floor(timeLeft));
			if (!(timeLeft > 0f))
			{
				break;
			}
			yield return null;
		}
		isBusy = false;
		adOfferWall.SetActive(false);
	}
}
