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

    /// <summary>
    /// While the player is free: finds the action for the item in hand and what is in front
    /// (AimForward) or below (AimSoil), highlights the tile it works on, shows it on the action
    /// button and starts it when the action button is pressed.
    /// </summary>
    void Update () 
    {
        if (isBusy || usingAction || PlayerInventory.single.waitItemChange || GameController.gamePaused
            || GameController.single.gameMode != GameMode.PLAY)
        {
            return;
        }
        frontTarget = AimForward ();
        soilTarget = AimSoil ();
        Action action = CurrentAction ();

        if (action != null && action.onSoilOnly)
        {
            soilSquareHighlight.Show (soilTarget.position);
        }
        else
        {
            soilSquareHighlight.Hide ();
        }

        // The button shows the item in hand, with the action's sprite over it.
        PlayerInventory.single.SetButtonPrimaryImageForCurrentTool ();
        if (action != null && action.sprite)
        {
            UIController.single.SetButtonActionItemSecondaryImage (0, action.sprite, Color.white);
        }

        if (InputManager.single.GetButtonDown ("Fire1"))
        {
            StartCoroutine (StartAction (action));
        }
	}

    void LateUpdate ()
    {

    }

    /// <summary>
    /// The first entry of playerActions whose tool is the item in hand (NONE: the empty hand) and
    /// whose target is there: an object tagged frontObjectTag in front (needsFrontObject), a soil
    /// tile below (onSoilOnly). Null when none fits.
    /// </summary>
    Action CurrentAction ()
    {
        foreach (Action action in playerActions)
        {
            if (action.tool == PlayerInventory.single.ActiveItemIndex
                && (!action.needsFrontObject || (frontTarget && frontTarget.tag == action.frontObjectTag))
                && (!action.onSoilOnly || (soilTarget && soilTarget.tag == Tags.soil)))
            {
                return action;
            }
        }
        return null;
    }

    /// <summary>
    /// Runs the action on its target; the player stands still until it ends. Without a target, an
    /// item carried in hand is given to a villager in front, eaten or tossed.
    /// </summary>
    IEnumerator StartAction (Action action)
    {
        usingAction = true;
        PlayerController.single.TogglePlayerLocomotion (false);
        PlayerInventory inventory = PlayerInventory.single;
        Transform target = null;
        if (action != null)
        {
            target = action.needsFrontObject ? frontTarget : (action.onSoilOnly ? soilTarget : null);
        }

        if (!target)
        {
            Item item = inventory.ActiveItem;
            if (item.CarryItem () && frontTarget && frontTarget.tag == Tags.npc)
            {
                yield return StartCoroutine (Talk (frontTarget.GetComponent<ActorController> (), true));
            }
            else if (item.IsEatable)
            {
                anim.SetTrigger (item.Data.drinkAnimation ? "Drink" : "Eat");
                yield return StartCoroutine (inventory.EatItem ());
            }
            else if (item.CarryItem () && item.IsTossable ())
            {
                // The item in hand drops at the Toss Item Trans as a pickup in the world.
                inventory.itemInHand.transform.position = tossItemTransform.position;
                inventory.itemInHand.GetComponent<PickupItem> ().ActivatePickableBehaviour ();
                yield return StartCoroutine (inventory.TossItem (false));
            }
        }
        else if (target.tag == Tags.npc)
        {
            yield return StartCoroutine (Talk (target.GetComponent<ActorController> (), false));
        }
        else if (target.tag == Tags.animal)
        {
            // The animal ends the action when it is done (FinishInteraction).
            StartCoroutine (target.GetComponent<AnimalController> ().Interact (transform, this));
            yield break;
        }
        else if (target.tag == Tags.portal)
        {
            yield return StartCoroutine (TryToEnterPortal (target.GetComponent<Portal> ()));
        }
        else if (target.tag == Tags.store)
        {
            // The window's Close ends the action (EndShopping).
            inventory.StartShopping (target.GetComponent<Store> ());
            yield break;
        }
        else if (target.tag == Tags.storage)
        {
            Storage storage = target.GetComponent<Storage> ();
            if (storage.openSound)
            {
                audioSource.PlayOneShot (storage.openSound);
            }
            // The window's Close ends the action (EndTransfer).
            inventory.StartTransfer (storage);
            yield break;
        }
        else if (target.tag == Tags.pickup)
        {
            PickupItem pickup = target.GetComponent<PickupItem> ();
            pickup.GrabThis ();
            yield return StartCoroutine (inventory.GrabItem (pickup));
        }
        else if (target.tag == Tags.crop)
        {
            // A ripe plant stands on its soil tile, which holds the crop.
            Soil soil = target.GetComponentInParent<Soil> ();
            ItemIndex crop = soil.crop;
            soil.HarvestThis ();
            yield return StartCoroutine (inventory.GrabItem (crop));
        }
        else if (target.tag == Tags.interactive)
        {
            // A vehicle in front is ridden; the action lasts until the rider gets off.
            yield return StartCoroutine (target.GetComponent<Transportation> ().Ride ());
        }
        else if (target.tag == Tags.deco && inventory.ActiveItem.CarryItem ())
        {
            // Feed carried to a feed slot goes into it and leaves the hand as a tossed item does.
            Decoration slot = target.GetComponent<Decoration> ();
            if (!slot.full)
            {
                Destroy (inventory.itemInHand);
                slot.FillFeed ();
                yield return StartCoroutine (inventory.TossItem (false));
            }
        }
        else
        {
            yield return StartCoroutine (UseTool (action, target));
        }
        EndAction ();
    }

    /// <summary>
    /// Swings the tool in hand (the animator trigger named as the action) at a soil tile, a
    /// decoration or water. At the hit (CharacterMesh.ToolImpact) the item is used: its charge or
    /// count and its stamina go, and the target takes the tool. A watering can at water is filled
    /// instead; seeds are spent only where they can be sown. The swing ends back in locomotion.
    /// </summary>
    IEnumerator UseTool (Action action, Transform target)
    {
        PlayerInventory inventory = PlayerInventory.single;
        Item item = inventory.ActiveItem;
        Soil soil = target.GetComponent<Soil> ();
        Decoration decoration = target.GetComponent<Decoration> ();
        Water water = target.GetComponent<Water> ();
        holdingTool = true;

        // The tool picks the effect for this target before the use changes the item.
        if (ToolsController.instance.currentTool)
        {
            ToolsController.instance.currentTool.PlayToolFX (target, item);
        }
        finishUseFeedback = false;
        anim.SetTrigger (action.name);
        while (!finishUseFeedback)
        {
            yield return null;
        }

        if (water && item.index == ItemIndex.WATERING_CAN)
        {
            inventory.FillUpWaterCan (inventory.activeItem);
        }
        else if ((item.Type () != ItemType.SEED || (soil.isPlowed && soil.seedPlantedHere == SeedType.NONE))
            && inventory.TryToUseItem (action.onSoilOnly))
        {
            SetStamina (stamina - item.Stamina ());
            if (water)
            {
                yield return StartCoroutine (Fish (water));
            }
            else if (decoration && item.index == ItemIndex.PICKAXE)
            {
                decoration.UsePickaxeHere ();
            }
            else if (decoration)
            {
                decoration.UseHammerHere ();
            }
            else if (item.index == ItemIndex.HOE)
            {
                soil.UseHoeHere ();
            }
            else if (item.index == ItemIndex.WATERING_CAN)
            {
                soil.UseWateringCanHere ();
            }
            else if (item.index == ItemIndex.SICKLE)
            {
                soil.UseSickleHere ();
            }
            else if (item.index == ItemIndex.HAMMER)
            {
                soil.UseHammerHere ();
            }
            else
            {
                soil.ThrowSeedHere (item.Data.SeedType);
            }
        }

        while (!inventory.IsAnimReadyToSwitch ())
        {
            yield return null;
        }
        // An emptied seed bag leaves the hand.
        yield return StartCoroutine (inventory.CheckForEmptyTossableTool ());
    }

    /// <summary>
    /// The water gives a catch by its weights; it shows at the Fish Spawn Point with the Fish Alert
    /// for a second, then goes into the bag.
    /// </summary>
    IEnumerator Fish (Water water)
    {
        ItemIndex thing = water.GetRandomThing ();
        fishAlert.SetActive (true);
        GameObject caught = (GameObject)Instantiate (Database.db.items[(int)thing].PrefabObject, fishSpawnPoint.position, fishSpawnPoint.rotation);
        yield return new WaitForSeconds (1);
        Destroy (caught);
        fishAlert.SetActive (false);
        yield return StartCoroutine (PlayerInventory.single.GrabItem (thing));
    }

    /// <summary>
    /// A talk with a villager, or the gift of the item carried in hand: the villager takes it and
    /// answers with its gift speech, then goes back to the speech it had. The speech shows line by
    /// line; a new press of the action button goes on, a line with choices waits for one and goes
    /// on with its answer, a line that leads to another speech goes on there.
    /// </summary>
    IEnumerator Talk (ActorController actor, bool giving)
    {
        if (giving)
        {
            yield return StartCoroutine (actor.ReceiveItem (true, PlayerInventory.single.itemInHand));
            // The item has left the hand, as a tossed one does.
            yield return StartCoroutine (PlayerInventory.single.TossItem (true));
        }
        else
        {
            yield return StartCoroutine (actor.Talking (true));
        }
        do
        {
            string text = actor.GetNextTextOnCurrentSpeech ();
            if (actor.NextTextOnCurrentSpeechHasChoices)
            {
                string[] choices = actor.GetChoicesOnCurrentSpeech ();
                StartCoroutine (UIController.single.SetDialogBoxActive (true, text, choices));
                yield return StartCoroutine (WaitPlayerChoice (choices.Length));
                actor.SetNextTextFromChoiceOnCurrentSpeech (UIController.single.choice);
            }
            else
            {
                yield return StartCoroutine (UIController.single.SetDialogBoxActive (true, text));
                waitPlayerTalkFeedback = true;
                yield return StartCoroutine (WaitPlayerInputFeedback ());
                if (actor.CurrentSpeech ().CurrentSpeech ().doesItTriggerNextSpeech)
                {
                    actor.SetNextSpeech ();
                }
                else
                {
                    actor.SetNextTextOnCurrentSpeech ();
                }
            }
        }
        while (actor.HasTextsLeft ());
        UIController.single.SetDialogBoxActive (false);
        if (giving)
        {
            actor.SetCurrentToLastSpeech ();
        }
        yield return StartCoroutine (actor.Talking (false));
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
    /// Once the line is typed (UIController.waitChoice), the scroll wheel moves UIController.choice
    /// through the choices and a new press of the action button takes it.
    /// </summary>
    IEnumerator WaitPlayerChoice (int choices)
    {
        float lastScroll = 0;
        UIController.single.choice = 0;
        while (!UIController.single.waitChoice)
        {
            yield return null;
        }
        while (UIController.single.waitChoice)
        {
            yield return null;
            float scroll = InputManager.single.GetAxis ("Mouse ScrollWheel");
            if (scroll != 0 && lastScroll == 0)
            {
                UIController.single.choice = (UIController.single.choice + (scroll > 0 ? 1 : choices - 1)) % choices;
            }
            lastScroll = scroll;
            if (InputManager.single.GetButtonDown ("Fire1"))
            {
                UIController.single.waitChoice = false;
            }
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
