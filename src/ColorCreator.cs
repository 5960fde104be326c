/*
 * Lets three sliders build an RGB colour. On enable it loads the selected colour from
 * CharacterCustomizationController into the fields and sliders. Each slider setter stores its
 * channel and pushes the combined colour to the preview image and to the controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorCreator : MonoBehaviour {
	public Image currentColorImage;
	public float red;
	public float green;
	public float blue;
	public Slider redSlider;
	public Slider greenSlider;
	public Slider blueSlider;

	public Color currentColor;

	public virtual void OnEnable(){
		currentColor = CharacterCustomizationController.instance.selectedColor; 
		red = currentColor.r;
		green = currentColor.g;
		blue = currentColor.b;
		redSlider.value = red;
		greenSlider.value = green;
		blueSlider.value = blue;
	}

	/// <summary>
	/// Does nothing unless CharacterCustomization.single is set; the resulting colour always has an
	/// alpha of 1.
	/// </summary>
	public virtual void UpdateColor(){
		if(CharacterCustomization.single){
			currentColor = new Color(red,green,blue);
			currentColorImage.color = currentColor;
			CharacterCustomizationController.instance.SelectAndPreviewColor(currentColor);
		}
	}

	public virtual void SetRed(float value){
		red = value;
		UpdateColor();
	}
	
	public virtual void SetGreen(float value){
		green = value;
		UpdateColor();
	}
	
	public virtual void SetBlue(float value){
		blue = value;
		UpdateColor();
	}
}
