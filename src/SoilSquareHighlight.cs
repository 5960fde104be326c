/*
 * Shows a mesh highlight over a chosen soil square, with its rotation reset to identity, and hides
 * it by turning off its renderer.
 */
using UnityEngine;


[System.Serializable]
public class SoilSquareHighlight : MonoBehaviour {

	MeshRenderer meshRenderer;

	public virtual void Awake () {
		meshRenderer = GetComponent<MeshRenderer> ();
	}

	public virtual void Hide () {
		meshRenderer.enabled = false;
	}

	public virtual void Show (Vector3 soilSquarePosition) {
		transform.rotation = Quaternion.identity;
		transform.position = soilSquarePosition;
		meshRenderer.enabled = true;
	}
}
