/*
 * Drives the one persistent player character. Each frame, unless the game is paused, it reads the
 * horizontal and vertical axes and turns them into a flat, camera-relative direction. It then
 * moves a scalar speed toward run, walk or zero and moves the CharacterController by direction
 * times speed. The static single field holds the surviving instance; later copies destroy
 * themselves, and the static helpers act on it. After a level load it waits one frame, moves to a
 * named drop point, and hides the tagged transport-collider object. In any mode other than PLAY,
 * all motion state is zeroed.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; GoIdle, SetCurrentSpeed and GetGameObject read it without
    /// a null check.
    /// </summary>
    public static PlayerController single;

    private CharacterController cc;
    private Animator anim;
    
    private float currentSpeed;
    public float walkSpeed = 4.0f;
    public float runSpeed = 10.0f;
    /// <summary>
    /// Rates in units per second per second: acceleration raises speed, slowdown brakes it.
    /// </summary>
    public float playerAcceleration = 20.0f;
    public float playerSlowdown = 50.0f;
    /// <summary>
    /// Used both as the MoveTowards step for the move direction and as the Slerp factor when
    /// turning the body.
    /// </summary>
    public float turnSpeed = 10.0f;
    private float walkSidewaySpeed = 3.0f;

    private Vector2 input;

    private Vector3 moveDirection;
    private Vector3 targetMoveDirection;
    private Vector3 inputDirection;

    public bool canWalk = true;
    public  bool faceMoveDirection = true;
    public bool carryingItem;
    public float itemScale = 1;

    public bool moveToDropPoint = true;
    public string dropPointName;

    /// <summary>
    /// sprite for running action
    /// </summary>
    public Sprite runSprite;

    public GameObject transportColliders;

    public float characterVelocity;

    public void Awake()
    {
        // Only the first instance keeps the slot; any later copy destroys its own game object so
        // one player survives scene changes.
        if (!single)
            single = this;
        else if (single != this)
            Destroy(gameObject);

        // In the customization scene the customization component takes over and this controller
        // disables itself, so Update does not run there.
        if (Application.loadedLevelName == "02_CharacterCustomization")
        {
            GetComponent<CharacterCustomization>().enabled = true;
            enabled = false;
        }
        DontDestroyOnLoad(gameObject);
        cc = GetComponent<CharacterController>();
        anim = gameObject.GetComponentInChildren<Animator>();
    }

    public void Start()
    {
        if (UIController.single)
            UIController.single.SetButtonActionItemImage(1, runSprite, Color.white);
        
        FindTransportColliders(false);
    }

    public void OnEnable()
    {
        if (UIController.single)
            UIController.single.SetButtonActionItemImage(1, runSprite, Color.white);
    }


    public IEnumerator OnLevelWasLoaded()
    {
        // Waits one frame so the new scene's objects can be found by name before positioning.
        yield return null;
        if (moveToDropPoint)
            MoveToDropPoint();

        // Cleared after one use, so moveToDropPoint must be set again before the next load for
        // another move.
        moveToDropPoint = false;
        
        FindTransportColliders(false);
    }

    public void MoveToDropPoint()
    {
        // Tries dropPointName first, then an object named "DropPoint", then "SafeArea"; if none
        // exists, position and rotation are left as they were.
        var dropPoint = GameObject.Find(dropPointName);

        print("moving to drop point "+ dropPointName);

        if (dropPoint)
        {
            transform.position = dropPoint.transform.position;
            var eularAngle = dropPoint.transform.rotation.eulerAngles;
            var rot = transform.rotation;
            rot.eulerAngles = eularAngle;
            transform.rotation = rot;
        }
        else if (GameObject.Find("DropPoint"))
        {
            dropPoint = GameObject.Find("DropPoint");
            transform.position = dropPoint.transform.position;
            var eularAngle = dropPoint.transform.rotation.eulerAngles;
            var rot = transform.rotation;
            rot.eulerAngles = eularAngle;
            transform.rotation = rot;
        }
        else if (GameObject.Find("SafeArea"))
        {
            dropPoint = GameObject.Find("SafeArea");
            transform.position = dropPoint.transform.position;
            var eularAngle = dropPoint.transform.rotation.eulerAngles;
            var rot = transform.rotation;
            rot.eulerAngles = eularAngle;
            transform.rotation = rot;
        }
    }

    public void Update()
    {
        if(!GameController.gamePaused)
        {
            // Any other mode resets motion every frame through GoIdle.
            if(GameController.single.gameMode == GameMode.PLAY)
            {
                PlayerLocomotion();
            }
            else 
            {
                GoIdle();
            }
        }
    }

    public void PlayerLocomotion()
    {
        input = new Vector2(InputManager.single.GetAxis("Horizontal"), InputManager.single.GetAxis("Vertical"));

        if (CameraController.single.transform)
        {
            GetInputDirection();
        }

        //Calculate the player's linear velocity along the X and Z axes
        //We will use this to drive the running animations.
        if (cc.isGrounded)
            MovementDirection();
        else
            ApplyGravity();
        
        // Horizontal speed only; a velocity of (3, -9.8, 4) gives 5.
        characterVelocity = new Vector2(cc.velocity.x,cc.velocity.z).magnitude;
        
        if (anim)
            anim.SetFloat("Speed", characterVelocity, 1, Time.deltaTime * 99);

        // moveDirection is in units per second, so it is scaled to this frame's displacement.
        if (cc &&  cc.enabled)
            cc.Move(moveDirection * Time.deltaTime);

        if (faceMoveDirection)
            FaceInputDirection();
    }

    public void MovementDirection()
    {
        //Player is moving
        if (canWalk)
        {
            // Running needs Fire2 held, facing enabled, no carried item and stamina above zero.
            if (InputManager.single.GetButton("Fire2") && faceMoveDirection && !carryingItem && !(PlayerAction.single.stamina <= 0))
            {
                currentSpeed = Mathf.MoveTowards(currentSpeed, runSpeed, playerAcceleration * Time.deltaTime);

                //If the character direction differs by more than 40 degrees, apply ground friction, 
                //to decrease the character's speed
                if (input.magnitude != 0)
                {
                    targetMoveDirection = Vector3.MoveTowards(targetMoveDirection, inputDirection, turnSpeed * Time.deltaTime);
                }
                else
                {
                    targetMoveDirection = transform.forward;
                }

                // A sharp turn halves the speed on every frame it lasts; at run speed 10 it drops
                // to 5, then MoveTowards climbs back by playerAcceleration times delta time.
                if (Vector3.Angle(transform.forward, targetMoveDirection) > 40)
                    currentSpeed /= 2;
            }
            else
            {
                // 4.1 sits just above the default walkSpeed of 4. Below it, speed accelerates
                // toward walk; above it, as after a run, speed brakes toward walk at the faster
                // slowdown rate. With no input, or at exactly 4.1, speed brakes toward zero.
                if (input.magnitude != 0 && currentSpeed < 4.1f)
                    currentSpeed = Mathf.MoveTowards(currentSpeed, walkSpeed, playerAcceleration * Time.deltaTime);
                else if (input.magnitude != 0 && currentSpeed > 4.1f)
                    currentSpeed = Mathf.MoveTowards(currentSpeed, walkSpeed, playerSlowdown * Time.deltaTime);
                else
                    currentSpeed = Mathf.MoveTowards(currentSpeed, 0, playerSlowdown * Time.deltaTime);

                targetMoveDirection = Vector3.MoveTowards(targetMoveDirection, inputDirection, turnSpeed * Time.deltaTime);

                //If the character direction differs by more than 90 degrees, apply ground friction, 
                //to decrease the character's speed
                if (inputDirection.magnitude > 0.1f)
                    if (Vector3.Angle(transform.forward, targetMoveDirection) > 90 && faceMoveDirection)
                        currentSpeed /= 2;
                    else if (!faceMoveDirection && currentSpeed > walkSidewaySpeed)
                        currentSpeed = walkSidewaySpeed;
                
                // Leaving the run branch stops any playing sound on this object.
                if (GetComponent<AudioSource>().isPlaying)
                    GetComponent<AudioSource>().Stop();
            }
        }
        else
        {
            // With walking disabled, speed drains at 100 units per second while the last direction
            // is kept.
            currentSpeed = Mathf.MoveTowards(currentSpeed, 0, 100 * Time.deltaTime);
        }

        // targetMoveDirection is not renormalized, so a direction still swinging between two unit
        // vectors is shorter and lowers the effective speed. On grounded frames this also
        // overwrites the y set by ApplyGravity.
        moveDirection = targetMoveDirection * currentSpeed;
    }

    public void FaceInputDirection()
    {
        if (input.magnitude != 0)
        {
            transform.forward = Vector3.Slerp(transform.forward, inputDirection, turnSpeed * Time.deltaTime);
            // Keeps only yaw so the character stays upright after the Slerp.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        }
    }

    /// <summary>
    /// Coroutine that turns the yaw toward the target at 200 degrees per second until the raw euler
    /// difference is within 0.1 degree.
    /// </summary>
    public IEnumerator FaceObject( Transform objTransform)
    {
        var rotation = Quaternion.LookRotation(objTransform.position - transform.position);
        while ((transform.eulerAngles.y - rotation.eulerAngles.y) > .1f || (transform.eulerAngles.y - rotation.eulerAngles.y) < -.1f)
        {
            var angle = Mathf.MoveTowardsAngle(transform.eulerAngles.y, rotation.eulerAngles.y, Time.deltaTime * 200);
            var euler = transform.eulerAngles;
            euler.y = angle;
            transform.eulerAngles = euler;
            yield return null;
        }
        yield return null;
    }

    public void ApplyGravity()
    {
        // Sets a constant fall speed each airborne frame rather than accumulating it; x and z keep
        // their last grounded values.
        moveDirection.y = Physics.gravity.y;
    }

    public void GetInputDirection()
    {
        //SO INPUT DIRECTION IS CALCULATED HERE...
        // calculate movement direction with respect to your current looking angles (or your Transform's if not a FPS controller)

        //store camera rotation temporarily, clamp it at zero, and calculate input direction
        Quaternion storedRotation = CameraController.single.transform.rotation;
        // Pitch is zeroed only while converting input, so a downward-tilted camera does not
        // shorten forward input; the stored rotation is then restored.
        Vector3 cameraEuler = CameraController.single.transform.localEulerAngles;
        cameraEuler.x = 0;
        CameraController.single.transform.localEulerAngles = cameraEuler;
        inputDirection = CameraController.single.transform.TransformDirection(new Vector3(input.x, 0, input.y));
        CameraController.single.transform.rotation = storedRotation;
        inputDirection.y = 0;
        // Zero input stays a zero vector after normalizing.
        inputDirection.Normalize();
    }

    public void OnDrawGizmosSelected()
    {
        // Draws a 2-unit red ray straight up from the player when selected in the editor.
        Vector3 rayEndPoint = transform.TransformDirection(Vector3.up);               //rayEndPoint defined here
        Debug.DrawRay(transform.position, rayEndPoint * 2, Color.red);
    }

    public bool CanWalk()
    {
        return canWalk;
    }

    public bool IsFaceDirectionOn()
    {
        return faceMoveDirection;
    }

    public void TogglePlayerLocomotion(bool value)
    {
        canWalk = value;
        faceMoveDirection = value;
    }

    public void TogglePlayerLocomotion(bool turnOn, string from)
    {
        if (turnOn)
        {
            canWalk = true;
            faceMoveDirection = true;
        }
        else
        {
            canWalk = false;
            faceMoveDirection = false;
        }
    }

    /// <summary>
    /// Clears every motion field on the singleton so play resumes from rest.
    /// </summary>
    public static void GoIdle()
    {
        if (single.anim)
            single.anim.SetFloat("Speed", 0);

        single.characterVelocity = 0;
        single.input = Vector3.zero;
        single.moveDirection = Vector3.zero;
        single.targetMoveDirection = Vector3.zero;
        single.inputDirection = Vector3.zero;
        single.currentSpeed = 0;
    }

    public static void SetCurrentSpeed(float speed)
    {
        single.currentSpeed = speed;
    }

    public void FindTransportColliders(bool value)
    {
        // The tagged object is looked up only while no reference is cached; Start and each level
        // load then pass false to hide it.
        if (!transportColliders)
            transportColliders = GameObject.FindWithTag("Transport Collider");

        SetTransportColliders(value);
    }

    public void SetTransportColliders(bool value)
    {
        if(transportColliders)
            transportColliders.SetActive(value);
    }

    public static GameObject GetGameObject()
    {
        return single.gameObject;
    }
}
