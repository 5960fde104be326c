/*
 * Lists sold crops when enabled. It shows how many crop types have been sold out of totalCropTypes
 * and spawns one pooled box per entry in PlayerInventory.single.soldCrops. Disabling deactivates
 * every box and returns it to the pool for the next opening.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CropsWindow : MonoBehaviour {

	public Text cropTypes;
	public int totalCropTypes;

	public GameObject cropBox;
	public List<GameObject> activeCropBoxes;
	public List<GameObject> cropBoxPool;
	public Transform cropBoxParent;

	public CropsWindow ()
	{
		this.activeCropBoxes = new List<GameObject>();
		this.cropBoxPool = new List<GameObject>();
	}
	public virtual void OnEnable(){

		// For example, 4 sold crop entries with totalCropTypes set to 12 show "Crop Types: 4/12".
		cropTypes.text = "Crop Types: " + PlayerInventory.single.soldCrops.Count.ToString() + "/" + totalCropTypes.ToString();
		SpawnCropBoxes();
	}
	
	public virtual void OnDisable(){
		
		DestroyCropBoxes();
	}

	public virtual void SpawnCropBoxes(){
		foreach (SoldCrop crop in PlayerInventory.single.soldCrops) {
			
			SpawnCropBox(crop);
			
		}

	}

	public virtual void SpawnCropBox(SoldCrop crop){
		GameObject newBox = null;
		
		if(cropBoxPool.Count > 0){
			newBox = cropBoxPool[0];
			cropBoxPool[0].SetActive(true);
			cropBoxPool.RemoveAt(0);
		}else
			newBox = Instantiate(cropBox);
		
		activeCropBoxes.Add(newBox);
		newBox.transform.SetParent(cropBoxParent, false);
		newBox.transform.SetAsLastSibling();
		newBox.GetComponent<CropBox>().SetCropBox(crop);
	}

	public virtual void DestroyCropBoxes(){
		foreach (GameObject box in activeCropBoxes) {
			DestroyCropBox(box);
		}
		// The list is cleared after the loop rather than inside it, so it is not changed while it
		// is being iterated.
		activeCropBoxes.Clear();
	}
	
	public virtual void DestroyCropBox(GameObject box){
		box.SetActive(false);
		cropBoxPool.Add(box);
	}
}
