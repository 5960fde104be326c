/*
 * Plays footstep sounds and particles for the player's character mesh, picked by the current
 * level's step type, and passes tool events on to ToolsController and PlayerAction. On sand, steps
 * spawn footprint objects from a capped pool. PooledInstantiate reuses inactive objects before it
 * creates new ones up to maxPoolSize, PooledDestroy takes them back, and DestroyPool drops the
 * inactive ones after a level load. The step type is read from LevelOptions.single in Start and
 * again on each level load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Range {
    /// <summary>
    /// Bounds passed to the float form of Random.Range, which includes both ends.
    /// </summary>
    public float min;
    public float max;
}

public class CharacterMesh : MonoBehaviour
{
	public static CharacterMesh single;

	public AudioSource audioSource;
	public Range footstepPitchRange;

	//FOOTSTEP
    public StepType stepType;

	public AudioClip[] footstepAudioClips;
	public ParticleSystem[] runParticleFXs;
	public GameObject footstepFx;

	public Transform footLeft;
	public Transform footRight;

	public int maxPoolSize;
	/// <summary>
	/// Counts the objects that were created and are still tracked. Once it reaches maxPoolSize,
	/// PooledInstantiate stops creating new ones.
	/// </summary>
	public int poolSize;
	
	private List<GameObject> pool;
    private List<GameObject> activePool;
		
	public void Awake()
	{
		// The first mesh whose parent is tagged "Player" becomes single. Any other destroys its
		// GameObject, including one under a parent with a different tag, and transform.parent must
		// not be null.
		if( !single && transform.parent.tag == "Player" ){
			single = this;
		}else if( single != this )
			Destroy( gameObject );
	}
	
	public void Start()
	{
		pool       = new List<GameObject>();
		activePool = new List<GameObject>();

        GetLevelStepType();
	}

	/// <summary>
	/// The step type changes at once, but the pool cleanup waits one frame.
	/// </summary>
	public IEnumerator OnLevelWasLoaded()
	{
		GetLevelStepType();

		yield return null;
		DestroyPool();
	}

	public void GetLevelStepType()
	{
        if( LevelOptions.single )
            SetStepType( LevelOptions.single.predominantStepType );
	}

	public void SetStepType( StepType newStepType )
	{
		if( stepType == newStepType )
			return;

		stepType = newStepType;
	}

	public void Step( string foot )
	{
		audioSource.pitch = Random.Range( footstepPitchRange.min, footstepPitchRange.max );

		// stepType is used as an index into both arrays, so each array needs an entry for every
		// StepType value; a null entry skips that effect.
		if( footstepAudioClips[ (int) stepType ] )
			audioSource.PlayOneShot( footstepAudioClips[ ( int )stepType ] );

		if( runParticleFXs[ ( int )stepType ] )
			runParticleFXs[ ( int )stepType ].Play();

		if( stepType == StepType.SAND )
		{
			// The foot string must be exactly "Left" or "Right"; any other value spawns no
			// footprint.
			if( foot == "Left" )
				SpawnFootstep( footLeft );
			else if( foot == "Right" )
				SpawnFootstep( footRight );
		}
	}

	public void SpawnFootstep( Transform foot )
	{
		PooledInstantiate( footstepFx, foot.position, foot.rotation );
	}

	public void ToolImpact()
	{
		PlayerAction.single.finishUseFeedback = true;
	}

    public void PlayToolFXFromEvent()
	{
		ToolsController.instance.PlayToolFXFromEvent();
	}

    public void EnableToolTrail()
    {
        ToolsController.instance.EnableTrail();
    }
    
    public void DisableToolTrail()
    {
        ToolsController.instance.DisableTrail();
    }

    public void PlayToolAudio( AudioClip toolAudio )
    {
        ToolsController.instance.PlayToolAudio( toolAudio );
    }
    
    public GameObject PooledInstantiate( GameObject go, Vector3 position, Quaternion rotation )
    {
        GameObject newGO = null;
		
        // Takes from the front of the free list. With an empty list and poolSize equal to
        // maxPoolSize it returns null; for example, with maxPoolSize 10 and ten footprints active,
        // the eleventh sand step spawns nothing.
        if( pool.Count > 0 ){
            pool[ 0 ].SetActive( true );
            newGO = pool[ 0 ];
            
            pool.RemoveAt( 0 );
            activePool.Add( newGO );
        }else if( poolSize < maxPoolSize ){
			poolSize++;
            // The new object is placed and rotated below, the same as a reused one.
            newGO = Instantiate( go );
            
            activePool.Add( newGO ); 
        }

        if( newGO == null )
            return null;
        
        newGO.transform.position = position;
        newGO.transform.rotation = rotation;
        
        return newGO;
    }
    
    public void PooledDestroy( GameObject go )
    {
        // The object stays counted in poolSize and is handed out again by the next
        // PooledInstantiate.
        pool.Add( go );
        activePool.Remove( go );
        
        go.SetActive( false );
    }

	/// <summary>
	/// Only inactive pooled objects are destroyed; active ones that outlived the old scene stay
	/// tracked in activePool, and only they still count toward maxPoolSize.
	/// </summary>
	public void DestroyPool()
	{
		foreach( GameObject go in pool )
		{
			if( go )
				Destroy( go );
		}

		pool.Clear();
		activePool.RemoveAll( go => !go );
		poolSize = activePool.Count;
	}
}
