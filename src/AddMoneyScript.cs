/*
 * Shows a signed money-change label, green with a plus for gains and red with a minus for losses,
 * activates its own object and plays a one-shot sound; DeactivateMe hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddMoneyScript : MonoBehaviour {

	public Text addMoneyText;
	public Outline outlineEffect;
	public AudioClip changeMoneySFX;

	public virtual void PlayChangeMoney(bool add, int value){
		outlineEffect.effectColor = (!add) ? new Color(0.43f,0,0,0.85f) : new Color(0,0.43f,0.1f,0.85f);
		addMoneyText.color =(!add) ? Color.red : new Color(0.411f,1,0);
		if(add)
			addMoneyText.text = "+" + value.ToString() + "$";
		else
			addMoneyText.text = "-" + value.ToString() + "$";
		gameObject.SetActive(true);
		PlaySound.audioSource.PlayOneShot(changeMoneySFX);
	}

	public virtual void DeactivateMe(){
		gameObject.SetActive(false);
	}

}
