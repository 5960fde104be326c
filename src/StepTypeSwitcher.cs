/*
 * Trigger zone that sets a surface type on a character mesh or scooter that enters it. It keeps
 * applying that type while the same collider stays inside, and when a collider leaves, it hands
 * control back to that object's level default.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class StepTypeSwitcher : MonoBehaviour {

	public StepType targetStepType;
	public Collider lastCollider;
	public CharacterMesh characterMesh;
	public ScooterController scooterController;

	public virtual void OnTriggerEnter (Collider other) {
		lastCollider = other;

		characterMesh = other.GetComponentInChildren<CharacterMesh>();
		if (characterMesh)
			characterMesh.SetStepType (targetStepType);

		scooterController = other.GetComponent<ScooterController>();
		if (scooterController)
			scooterController.SetStepType (targetStepType);
	}

	public virtual void OnTriggerStay (Collider other) {
		// Only the last collider to enter is refreshed, so when two overlap, the earlier one's
		// cached components are not reapplied.
		if (lastCollider == other) {
			if (characterMesh)
				characterMesh.SetStepType (targetStepType);
			if (scooterController)
				scooterController.SetStepType (targetStepType);
		}
	}

	public virtual void OnTriggerExit (Collider other) {
		characterMesh = other.GetComponentInChildren<CharacterMesh>();
		if (characterMesh)
			characterMesh.GetLevelStepType ();

		scooterController = other.GetComponent<ScooterController>();
		if (scooterController)
			scooterController.GetLevelStepType ();
	}

}
