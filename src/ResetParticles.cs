/*
 * Clears a particle system, optionally with its children, and returns this object to a stored
 * parent at the local position captured in Start. The clear happens either immediately or after
 * one full emission cycle.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class ResetParticles : MonoBehaviour {

	public bool clearParticlesInUpdate = false;
	public Transform originalParent;
	public Vector3 originalPosition;

	public ParticleSystem particles;
	public bool clearWithChildren;

	public virtual void Start () {
		this.originalPosition = this.transform.localPosition;
	}

	public virtual void Update () {
		// While the flag is set, a new delayed clear starts every frame, and each one waits the
		// duration plus the start delay.
		if (clearParticlesInUpdate)
			this.StartCoroutine(this.ClearParticles());
	}

	public virtual IEnumerator ClearParticles () {
		if (this.particles) {
			yield return new WaitForSeconds(this.particles.duration + this.particles.startDelay);
			this.particles.Clear(this.clearWithChildren);
			if (this.originalParent) {
				this.transform.SetParent(originalParent);
				this.transform.localPosition = this.originalPosition;
			}
		}
	}

	public virtual void ClearParticlesImmediate () {
		if (this.particles) {
			this.particles.Clear(this.clearWithChildren);
			if (this.originalParent) {
				this.transform.SetParent(originalParent);
				this.transform.localPosition = this.originalPosition;
			}
		}
	}

	public virtual void Main () {
	}
}
