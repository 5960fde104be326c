/*
 * A color swatch toggle for character customization. SetColorBox tints the swatch, joins it to a
 * toggle group and ticks it when it matches the controller's selected color. Only a set or custom
 * box forwards a selection, and isSet is cleared on disable, so a reused box must be set again
 * before it reacts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class ColorBox : MonoBehaviour
{
	public Image toggleImage;
	public Toggle toggle;
	private bool isSet = false;
	public bool customColorBox = false;

	public virtual void SetColorBox (Color color, ToggleGroup toggleGroup)
	{
		toggleImage.color = color;
		toggle.group = toggleGroup;
		CheckIfIsSelected ();
		isSet = true;
	}

	public virtual void CheckIfIsSelected ()
	{
		if (CharacterCustomization.single) {
			var selectedColor = CharacterCustomizationController.instance.selectedColor;
			// Alpha is forced to 1 on both colors, so colors that differ only in transparency
			// still match.
			selectedColor.a = 1;
			var currentToggleColor = toggleImage.color;
			currentToggleColor.a = 1;
			if (selectedColor == currentToggleColor) {
				toggle.isOn = true;
			} else {
				toggle.isOn = false;
			}
		}
	}

	public virtual void SelectThisColor ()
	{
		if (isSet || customColorBox) {
			if (CharacterCustomization.single) {
				CharacterCustomizationController.instance.SelectAndPreviewColor (toggleImage.color);
			}
		}
	}

	public virtual void SetColor (Color color)
	{
		GetComponent<Image> ().color = color;
	}

	public virtual void OnDisable ()
	{
		isSet = false;
	}
}
