/*
 * Controls an item that can be picked up and tossed. Holding it disables its collider, gravity and
 * animation; tossing it unparents it, re-enables them and levels its rotation. Items flagged in
 * the database as destroyed on toss fade out and are then destroyed.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class PickupItem : MonoBehaviour {

	public bool animate;
	public ItemIndex index;

	private Animation itemAnimation;
	private Renderer itemRenderer;

	public virtual void Awake () {
		if (this.animate) {
			// The child Animation is cached only when animate is set, so the later null checks
			// skip animation for other items.
			this.itemAnimation = (this.transform.GetComponentInChildren(typeof(Animation)) as Animation);
			this.itemAnimation.Play();
		}
	}

	public virtual void GrabThis () {
		GameObject.Destroy(this.gameObject);
	}

	public virtual void DeactivatePickableBehaviour () {
		this.GetComponent<Collider>().enabled = false;
		if (this.GetComponent<Rigidbody>()) 
			this.GetComponent<Rigidbody>().useGravity = false;
		if (this.itemAnimation) 
			this.itemAnimation.Stop();
	}

	public virtual void ActivatePickableBehaviour () {
		this.transform.parent = null;
		this.GetComponent<Collider>().enabled = true;
		if (this.GetComponent<Rigidbody>()) 
			this.GetComponent<Rigidbody>().useGravity = true;
		// Zeroing x and z keeps only the yaw, so the item lands upright.
		Vector3 angles = this.transform.eulerAngles;
		angles.z = 0;
		this.transform.eulerAngles = angles;
		angles = this.transform.eulerAngles;
		angles.x = 0;
		this.transform.eulerAngles = angles;
		if (this.itemAnimation) 
			this.itemAnimation.Play();
		if (Database.db.items[(int)this.index].destroyWhenToss)
			this.StartCoroutine(this.FadeOutItem());
	}

	public virtual IEnumerator FadeOutItem () {
		this.itemRenderer = this.GetComponent<Renderer>();
		this.itemRenderer.material.shader = Shader.Find("4 Seasons/Transparent/Alpha Blended Tint");
		// Alpha falls by the frame time, so a fully opaque item fades in about one second.
		while (this.itemRenderer.material.GetColor("_MainColor").a > 0) {
			Color newColor = this.itemRenderer.material.GetColor("_MainColor");
			newColor.a -= Time.deltaTime;
			this.itemRenderer.material.SetColor("_MainColor", newColor);
			yield return null;
		}
		GameObject.Destroy(this.gameObject);
	}

	public virtual void Main () {
	}
}
