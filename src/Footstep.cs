/*
 * Hands this footstep's GameObject to CharacterMesh.single's PooledDestroy for removal.
 */
using UnityEngine;

[System.Serializable]
public class Footstep : MonoBehaviour
{
	public void DestroyFootstep ()
	{
		CharacterMesh.single.PooledDestroy(this.gameObject);
	}
}
