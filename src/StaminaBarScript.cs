/*
 * Animates the stamina bar's fill toward a target and recolors it from the gradient at the current
 * fill each frame. Both versions are coroutines that step once per frame until the fill equals the
 * target.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class StaminaBarScript : MonoBehaviour
{
	public Image staminaBarImage;
	public Gradient staminaGradient;
	public float changeSpeed = 0.2f;

	public virtual IEnumerator SetStaminaValue (float targetStamina)
	{
		// MoveTowards lands exactly on the target, so the exact comparison ends the loop. At the
		// default 0.2 per second, a full bar takes five seconds.
		while (staminaBarImage.fillAmount != targetStamina) {
			staminaBarImage.fillAmount = Mathf.MoveTowards (staminaBarImage.fillAmount, targetStamina, Time.deltaTime * changeSpeed);
			staminaBarImage.color = staminaGradient.Evaluate (staminaBarImage.fillAmount);
			yield return null;
		}
	}

	public virtual IEnumerator SetStaminaValue (float targetStamina, float timeToSet)
	{
		// The speed is chosen so the whole distance takes timeToSet seconds; going from 0.2 to 0.8
		// over 2 seconds moves 0.3 per second.
		var customChangeSpeed = Mathf.Abs (targetStamina - staminaBarImage.fillAmount) / timeToSet;
		while (staminaBarImage.fillAmount != targetStamina) {
			staminaBarImage.fillAmount = Mathf.MoveTowards (staminaBarImage.fillAmount, targetStamina, Time.deltaTime * customChangeSpeed);
			staminaBarImage.color = staminaGradient.Evaluate (staminaBarImage.fillAmount);
			yield return null;
		}
	}

	public virtual void Main ()
	{
	}
}
