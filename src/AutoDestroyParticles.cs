/*
 * Destroys its GameObject as soon as the attached particle system no longer has live particles.
 */
using UnityEngine;

[System.Serializable]
public class AutoDestroyParticles : MonoBehaviour
{
	ParticleSystem ps;

	void Awake ()
	{
		ps = GetComponent(typeof(ParticleSystem)) as ParticleSystem;
	}

	void Update()
	{
		if (ps && !ps.IsAlive())
			Destroy(this.gameObject);
	}
}
