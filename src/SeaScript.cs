/*
 * Bobs the object's height between variationOffset and variationOffset plus variationSize at
 * variationSpeed; with the defaults this is from -0.68 to -0.43.
 */
using UnityEngine;

public class SeaScript : MonoBehaviour {
	public float variationSpeed;
	public float variationSize;
	public float variationOffset;

	public SeaScript ()
	{
		this.variationSpeed = 0.08f;
		this.variationSize = 0.25f;
		this.variationOffset = -0.68f;
	}
	public virtual void LateUpdate()
	{
		float height = Mathf.PingPong(Time.time * variationSpeed, variationSize) + variationOffset;
		var position = transform.position;
		position.y = height;
		transform.position = position;
	}
}
