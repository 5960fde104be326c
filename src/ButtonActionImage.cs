/*
 * Drives the icons on an action button: a main item image, an optional secondary image and an
 * optional amount label. A null sprite hides the image and the button background, and the coloured
 * overloads treat Color.clear as white.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonActionImage : MonoBehaviour {

	public Image buttonImage;
	public Image actionItemImage;
	public Image secondaryActionImage;
	public Text itemAmountText;

	/// <summary>
	/// Passing null hides both the item image and the button background; buttonImage may be left
	/// unassigned here.
	/// </summary>
	public virtual void SetImage(Sprite sprite){
		if(sprite){
			actionItemImage.sprite = sprite;
			actionItemImage.color = Color.white;
			actionItemImage.enabled = true;
			if(buttonImage)
				buttonImage.enabled = true;
		}else{
			actionItemImage.enabled = false;
			if(buttonImage)
				buttonImage.enabled = false;
		}
	}

	public virtual void SetImage(Sprite sprite, Color color){
		if(color == Color.clear)
			color = Color.white;
		if(sprite){
			actionItemImage.sprite = sprite;
			actionItemImage.color = color;
			actionItemImage.enabled = true;
			if(buttonImage)
				buttonImage.enabled = true;
		}else{
			actionItemImage.enabled = false;
			if(buttonImage)
				buttonImage.enabled = false;
		}
	}

	/// <summary>
	/// Unlike SetImage, this also hides the secondary image, and it requires buttonImage to be
	/// assigned.
	/// </summary>
	public virtual void SetPrimaryImage(Sprite sprite, Color color){
		if(color == Color.clear)
			color = Color.white;
		if(sprite){
			actionItemImage.sprite = null;
			secondaryActionImage.enabled = false;
			actionItemImage.sprite = sprite;
			actionItemImage.color = color;
			actionItemImage.enabled = true;
			buttonImage.enabled = true;
		}else{
			actionItemImage.enabled = false;
			buttonImage.enabled = false;
		}
	}

	public virtual void SetSecondaryImage(Sprite sprite, Color color){
		if(color == Color.clear)
			color = Color.white;
		if(sprite){
			secondaryActionImage.sprite = sprite;
			secondaryActionImage.color = color;
			secondaryActionImage.enabled = true;
			buttonImage.enabled = true;
		}else{
			secondaryActionImage.enabled = false;
			buttonImage.enabled = false;
		}
	}

	/// <summary>
	/// Returns quietly when no label is assigned. The text is set even when the label is being
	/// hidden; for example, an amount of 3 shows "x3".
	/// </summary>
	public virtual void SetAmountText(bool active, int amount){
		if(!itemAmountText)
			return ;
		itemAmountText.text = "x" + amount;
		itemAmountText.gameObject.SetActive(active);
	}
}
