/*
 * Eases the main camera's offset toward newCameraOffset while the player is inside this trigger,
 * then back to the camera's default offset when the player leaves. Only one transition runs at a
 * time: each trigger event stops the running one before starting its own.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ZoomView : MonoBehaviour {

	public CameraController cameraController;
	public Vector3		    newCameraOffset;
	private Vector3         originalCameraOffset;
	public float            offsetTransitionTime				=	 1;
	public	Coroutine		currentCoroutine				=	null;
	

	public virtual void  Start (){
	}

	public virtual IEnumerator OnTriggerEnter ( Collider other  ){
		if(other.tag	==	"Player"){
			cameraController			=	Camera.main.GetComponent<CameraController>(); 
			// defaultOffset is stored rather than the current offset, so leaving returns to the
			// default even when entry happens mid-transition.
			originalCameraOffset		=	cameraController.defaultOffset;
			if(currentCoroutine	!=	null)
				StopCoroutine(currentCoroutine);
			currentCoroutine			=	StartCoroutine(TransitionOffset(newCameraOffset));	
			yield return(currentCoroutine);
		}
	}

	public virtual IEnumerator OnTriggerExit ( Collider other  ){
		if(other.tag	==	"Player"){
			cameraController			=	Camera.main.GetComponent<CameraController>();				
			if(currentCoroutine	!=	null)
				StopCoroutine(currentCoroutine);
			currentCoroutine			=	StartCoroutine(TransitionOffset(originalCameraOffset));	
			yield return(currentCoroutine);
			// Reached only after the return transition finishes; an exit transition that gets
			// stopped never clears it.
			originalCameraOffset		=	Vector3.zero;				
		}
	}

	public virtual IEnumerator  TransitionOffset ( Vector3 targetOffset  ){
		// The speed is fixed from the starting gap so that the move takes offsetTransitionTime
		// seconds. For example, a 3-unit gap with a time of 1 moves 3 units per second.
		// MoveTowards lands exactly on the target, which ends the exact-equality loop.
		float offsetTransitionSpeed		=	Vector3.Distance(targetOffset , cameraController.offset)/offsetTransitionTime;
		while(cameraController.offset != targetOffset){
			cameraController.offset =	(Vector3.MoveTowards(cameraController.offset , targetOffset	,   Time.deltaTime	*	offsetTransitionSpeed));
			yield return null;  
		} 
	}
}
