/*
 * Each late frame, optionally matches the main camera's rotation, replays its Animation, sways the
 * object around Z and bobs its world height.
 */
using UnityEngine;

[System.Serializable]
public class Billboard : MonoBehaviour
{
	public bool faceCamera;
	public bool varyScale;

	public bool rotateZ;
	public float rotateZSpeed = 500;

	public bool jump;
	public float jumpSpeed;
	public float jumpAmount;
	public float jumpOffset;

	void LateUpdate ()
	{
		if(faceCamera)
			this.transform.rotation = Camera.main.transform.rotation;

		if(varyScale && this.GetComponent<Animation>())
			this.GetComponent<Animation>().Play();

		if(rotateZ)
		{
			// PingPong over 64 minus 32 swings the Z angle between -32 and 32 degrees.
			float angleZ = Mathf.PingPong (Time.time * rotateZSpeed, 64f) - 32f;

			Vector3 rot = this.transform.eulerAngles;
			rot.z = angleZ;

			this.transform.eulerAngles = rot;
		}

		if(jump)
		{
			// Height oscillates between jumpOffset and jumpOffset plus jumpAmount.
			float height = Mathf.PingPong (Time.time * jumpSpeed, jumpAmount) + jumpOffset;

			Vector3 pos = this.transform.position;
			pos.y = height;

			this.transform.position = pos;
		}
	}
}
