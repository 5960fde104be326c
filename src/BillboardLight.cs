/*
 * Faces the main camera and loops a uniform scale of defaultScale times the scaleCurve value.
 */
using UnityEngine;

[System.Serializable]
public class BillboardLight : MonoBehaviour
{
	public bool faceCamera;
	public bool varyScale;
	public float scaleSpeed;
	public float defaultScale;
	public AnimationCurve scaleCurve;
	float scaleTime;

	void LateUpdate ()
	{
		if(faceCamera)
			transform.rotation = Camera.main.transform.rotation;

		if(varyScale)
		{
			// Curve time wraps back to 0 on the frame after it reaches 1.
			if(scaleTime >= 1)
				scaleTime = 0;
			
			scaleTime += Time.deltaTime * scaleSpeed;
			transform.localScale = (Vector3.one * (scaleCurve.Evaluate (scaleTime) * defaultScale));
		}
	}
}
