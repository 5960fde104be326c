/*
 * Picks and plays tool effects. ToolFX holds a list of ToolUseSituation entries, and when a tool
 * is used, PlayToolFX stores the first entry whose conditions match the target and item. An
 * animation event later calls PlayToolFXFromEvent, which plays the stored entry's spawned object,
 * particle system and sound at the recorded target. The trail methods only switch the trail's
 * length on and off.
 */
using UnityEngine;
[System.Serializable]
public class ToolUseSituation  {
	public string situationName;
	[Header("Conditions:")]
	public string targetTag;
	public string targetNotTag;
	public string targetName;
	public bool needsCount;
	public bool needsCharge;
	public bool needsTarget;
	public bool wildGrass; //tells the soil must be wild grass
	[Header("FX Spawn Options:")]
	public FXSpawnPoint spawnPosition;
	public bool parentOnWorld;
	public Vector3 positionOffset;
	public FXSpawnPoint spawnRotation;
	public bool clearParticlesImmediate;
	public Transform customSpawnPoint;
	public GameObject gameObjectToSpawn;
	public ParticleSystem vfx;
	public AudioClip sfx;

	/// <summary>
	/// A situation matches only if every enabled condition passes; empty tag or name strings skip
	/// that check.
	/// </summary>
	public virtual bool CheckCorrectFX(Transform target, Item item){

		if (needsTarget) {
			if(target == null){
				return false;
			}

			if(target.tag == targetNotTag){
				return false;
			}
			if(targetTag != string.Empty){
				if(target.tag != targetTag){
					return false;
				}
				// The wild-grass check applies only when targetTag is set and the target is tagged
				// Soil; it reads the Soil component on the target.
				if (target.tag == "Soil" && wildGrass && !target.GetComponent<Soil>().wildGrass) {
					return false;
				}
			}
			if(targetName != string.Empty){
				if(target.name != targetName){
					return false;
				}
			}

		}


		// Count is tested before charge. A situation that needs both fails if either is 0, and
		// with neither flag set it passes.
		if(needsCount && item.count == 0){
			return false;
		}else if(needsCharge && item.charge == 0){
			return false;
		}else{
			return true;
		}
	}

	public virtual void PlayThisFX(Transform target){
		Debug.Log ("play fx");
		if(gameObjectToSpawn)
			Object.Instantiate (gameObjectToSpawn, target.position, target.rotation);
		if(vfx){
			if(clearParticlesImmediate)
				ClearParticles(vfx, true);
			if(parentOnWorld)
				vfx.transform.SetParent(null);

			// With Default, the particle system stays where it is and the offset is skipped. With
			// Custom but no customSpawnPoint, nothing moves, but the offset is still added.
			if(spawnPosition == FXSpawnPoint.PlayerTransform)
				vfx.transform.position = PlayerController.single.transform.position;
			else if(spawnPosition == FXSpawnPoint.TargetTransform)
				vfx.transform.position = target.position;
			else if(spawnPosition == FXSpawnPoint.Custom && customSpawnPoint)
				vfx.transform.position = customSpawnPoint.position;
			if(spawnPosition != FXSpawnPoint.Default)
				vfx.transform.localPosition = vfx.transform.localPosition + positionOffset;
			if(spawnRotation == FXSpawnPoint.PlayerTransform)
				vfx.transform.rotation = PlayerController.single.transform.rotation;
			else if(spawnRotation == FXSpawnPoint.TargetTransform)
				vfx.transform.rotation = target.rotation;
			else if(spawnRotation == FXSpawnPoint.Custom && customSpawnPoint)
				vfx.transform.rotation = customSpawnPoint.rotation;
			vfx.Play();
			// After Play, ClearParticles sends a message to the particle object; objects without a
			// matching handler ignore it.
			ClearParticles(vfx, false);

		}
		if(sfx)
			ToolsController.instance.PlayToolAudio(sfx);
	}

	public virtual void ClearParticles(ParticleSystem particles, bool immediate){
		if(immediate)
			particles.gameObject.SendMessage("ClearParticlesImmediate", SendMessageOptions.DontRequireReceiver);
		else
			particles.gameObject.SendMessage("ClearParticles", SendMessageOptions.DontRequireReceiver);
	}
}

[System.Serializable]
public class ToolFX : MonoBehaviour {
	public TrailRenderer trail;
	public bool trailActive;
	public ToolUseSituation[] useSituations;

	 ToolUseSituation selectedFX;
	 Transform toolTarget;
	
	public virtual void PlayToolFX(Transform target, Item item){
		print ("selecting correct fx");
		// A non-matching entry clears the selection, so a call where no entry matches leaves
		// nothing to play. An empty array keeps the previous selection.
		foreach (ToolUseSituation use in useSituations) {
			if(use.CheckCorrectFX(target, item)){
				selectedFX = use;
				toolTarget = target;
				break;
			}else{
				selectedFX = null;
				toolTarget = null;
			}
		}

	}

	// called by animation event
	public virtual void PlayToolFXFromEvent(){
		if(selectedFX != null)
			selectedFX.PlayThisFX(toolTarget);
	}

	public virtual void EnableTrail(){
		trailActive = true;
		if (trail)
			trail.time = 0.5f;
	}

	public virtual void DisableTrail(){
		if (trail)
			trail.time = 0;
		trailActive = false;
	}
}
