/*
 * Turns this object each frame to face the main camera, cached in Start.
 */
using UnityEngine;

public class LookToCamera : MonoBehaviour 
{
    public Transform cameraTransform;

	void Start () 
    {
        cameraTransform = Camera.main.transform;
	}
	
	void Update () 
    {
        transform.LookAt(cameraTransform);
	}
}
