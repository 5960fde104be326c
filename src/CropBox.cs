/*
 * Shows a sold crop's icon, name and count, looking the item up in Database.db.items by the crop's
 * index cast to int.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class CropBox : MonoBehaviour
{
	public Image image;
	public Text cropName;
	public Text count;

	public virtual void SetCropBox (SoldCrop crop)
	{
		image.sprite = Database.db.items [(int)crop.index].icon;
		cropName.text = Database.db.items [(int)crop.index].name;
		count.text = crop.count.ToString ();
	}
}
