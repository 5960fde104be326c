using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player interaction component kept as a single instance across scenes.
/// </summary>
[Serializable]
public class NewPlayerAction : MonoBehaviour
{

    [NonSerialized]
    public static NewPlayerAction single;

    private Animator anim;
    private AudioSource audioSource;
    private Transform soilRayTransform;
    private SoilSquareHighlight soilSquareHighlight;
    private Transform tossItemTransform;
    private Transform fishSpawnPoint;
    private GameObject fishAlert;

    private Transform frontTarget;
    private Transform soilTarget;

    AnimatorStateInfo currentAnimatorStateInfo;
    AnimatorTransitionInfo currentAnimatorTransInfo;

    public string levelToLoadName;

    private bool finishUseFeedback;
    private bool isBusy;
    private bool waitPlayerTalkFeedback = true;
    private bool bagEmpty = false;

    public float playerAimForwardDistance;

    public List<Action> playerActions;

    void Awake()
    {
        // The first instance becomes single; later copies destroy their whole object.
        if (!single)
        {
            single = this;
        }
        else if (single != this)
        {
            Destroy (gameObject);
        }

        // During character customisation the object exists but does not act.
        if (Application.loadedLevelName == "02_CharacterCustomization")
        {
            enabled = false;
        }
        
        anim = gameObject.GetComponentInChildren<Animator> ();
        audioSource = GetComponent<AudioSource> ();
        // Child objects with these exact names must exist, or Find returns null and the lookup
        // throws.
        soilRayTransform = transform.Find ("Soil Ray").GetComponent<Transform> ();
        soilSquareHighlight = GetComponentInChildren<SoilSquareHighlight> ();
        tossItemTransform = transform.Find ("Toss Item Trans").GetComponent<Transform> ();
        fishSpawnPoint = transform.Find ("Fish Spawn Point").GetComponent<Transform> ();
        fishAlert = transform.Find ("Fish Alert").gameObject;
    }

    void Start () 
    {
	}

    void Update () 
    {
	}

    void LateUpdate ()
    {

    }

    /// <summary>
    /// Runs both aim raycasts; their results are not used here.
    /// </summary>
    public void PlayerAim ()
    {
        Transform aimForward = AimForward();
        Transform aimSoil = AimSoil();
    }

    /// <summary>
    /// Casts from the Soil Ray child along its own forward for 2 units and returns the hit
    /// transform, or null on a miss.
    /// </summary>
    public Transform AimSoil ()
    {
        RaycastHit hit = new RaycastHit ();
        Vector3 forward = soilRayTransform.TransformDirection (Vector3.forward);

        if (Physics.Raycast (soilRayTransform.position, forward, out hit, 2))
        {
        }

        return hit.transform;
    }

    /// <summary>
    /// Casts from half a unit above the player's pivot along its forward for
    /// playerAimForwardDistance; returns null on a miss.
    /// </summary>
    public Transform AimForward ()
    {
        RaycastHit hit = new RaycastHit ();
        Vector3 forward = transform.TransformDirection (Vector3.forward);

        // The 0.5 lift keeps the ray off the ground the player stands on.
        Vector3 playerPositionUpOne = new Vector3 (transform.position.x, transform.position.y + 0.5f, transform.position.z);

        Debug.DrawRay (playerPositionUpOne, forward * playerAimForwardDistance, Color.green);

        Physics.Raycast (playerPositionUpOne, forward, out hit, playerAimForwardDistance);

        return hit.transform;
    }

    public void SetFinishUseFeedback (bool value)
    {
        finishUseFeedback = value;
    }

    public void SetIsBusy (bool value)
    {
        isBusy = value;
    }
}
