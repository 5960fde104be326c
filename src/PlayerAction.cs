using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player interaction component kept as a single instance across scenes.
/// </summary>
[Serializable]
public class PlayerAction : MonoBehaviour
{

    [NonSerialized]
    public static PlayerAction single;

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

    public bool finishUseFeedback;
    public bool isBusy;
    public bool waitPlayerTalkFeedback = true;
    private bool bagEmpty = false;

    public float playerAimForwardDistance;

    public List<Action> playerActions;

    /// <summary>
    /// Ad offers the player turned down.
    /// </summary>
    [NonSerialized]
    public static int skippedVideos;

    public int playerLevel = 1;
    public float stamina = 100;
    public float maxStamina = 100;
    // usingAction: an action is running; holdingTool: a tool is held up for use. Either one, like
    // isBusy, keeps the player from switching items.
    public bool usingAction;
    public bool holdingTool;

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

    /// <summary>
    /// Stops or restarts the player's animation, for example while a window is open.
    /// </summary>
    public static void SetAnimator (bool value)
    {
        if (single && single.anim)
        {
            single.anim.enabled = value;
        }
    }

    public bool IsAnimatorInTransition ()
    {
        return anim.IsInTransition (0);
    }

    /// <summary>
    /// Waits for a new press of the action button, then clears waitPlayerTalkFeedback.
    /// </summary>
    public IEnumerator WaitPlayerInputFeedback ()
    {
        // The frame of the press that led here does not count.
        yield return null;
        while (waitPlayerTalkFeedback)
        {
            if (InputManager.single.GetButtonDown ("Fire1"))
            {
                waitPlayerTalkFeedback = false;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Stamina stays between 0 and maxStamina; the stamina bar shows it as a fraction.
    /// </summary>
    public void ApplyEatEffect (EatEffect effect, int value)
    {
        if (effect == EatEffect.STAMINA)
        {
            SetStamina (stamina + value);
        }
    }

    public void SetStamina (float value)
    {
        stamina = Mathf.Clamp (value, 0, maxStamina);
        if (UIController.single)
        {
            UIController.single.SetStaminaValue (stamina / maxStamina);
        }
    }

    public void IsCarryingItem ()
    {
        anim.SetBool ("Carrying Item", true);
    }

    public void NotCarryingItem ()
    {
        anim.SetBool ("Carrying Item", false);
    }

    /// <summary>
    /// Ends the running action; the player is free and walks again.
    /// </summary>
    public void EndAction ()
    {
        usingAction = false;
        holdingTool = false;
        isBusy = false;
        PlayerController.single.TogglePlayerLocomotion (true);
    }

    /// <summary>
    /// Called when an animal or villager is done with the player.
    /// </summary>
    public void FinishInteraction ()
    {
        EndAction ();
    }

    /// <summary>
    /// A closed portal shows its lockedMessage for 2 seconds; an open one is entered.
    /// </summary>
    public IEnumerator TryToEnterPortal (Portal portal)
    {
        if (isBusy)
        {
            yield break;
        }
        if (!portal.CheckIfIsOpen ())
        {
            UIController.single.ShowMessage (portal.lockedMessage);
            yield return new WaitForSeconds (2);
            UIController.single.HideMessage ();
            yield break;
        }
        // Run on this object: the portal that started this coroutine goes with its scene.
        yield return StartCoroutine (EnterPortal (portal));
    }

    /// <summary>
    /// Opens the door, fades out and loads the portal's level; PlayerController places the player
    /// on the portal's drop point there, then the screen fades in and the player walks again.
    /// </summary>
    IEnumerator EnterPortal (Portal portal)
    {
        isBusy = true;
        PlayerController.single.TogglePlayerLocomotion (false);
        portal.OpenDoor ();
        if (portal.portalEnterSound)
        {
            audioSource.PlayOneShot (portal.portalEnterSound);
        }
        yield return StartCoroutine (UIController.single.PerformFadeOut (2));

        AudioClip closeSound = portal.portalCloseSound;
        PlayerController.single.dropPointName = portal.dropPointName;
        PlayerController.single.moveToDropPoint = true;
        Application.LoadLevel (portal.levelName);
        // PlayerController clears the flag once the player stands on the drop point.
        while (PlayerController.single.moveToDropPoint)
        {
            yield return null;
        }

        if (closeSound)
        {
            audioSource.PlayOneShot (closeSound);
        }
        PlayerController.single.TogglePlayerLocomotion (true);
        isBusy = false;
        yield return StartCoroutine (UIController.single.PerformFadeIn (2));
    }
}
