/*
 * Drives a rideable scooter by moving its transform directly and keeping it glued to the ground,
 * while the Rigidbody has its velocity cleared every physics step. Each frame, once the start
 * sequence has finished, Update reads input, speeds up or slows down, spins the tires, turns the
 * body toward the input and eases it onto the ground below. Engine pitch and one particle effect
 * per surface type follow the speed. StepTypeSwitcher triggers and the level's predominant type
 * choose the surface. LateUpdate then places the camera at a fixed world offset.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

[System.Serializable]
public class ScooterController : MonoBehaviour {

	public Transform scooterTransform, frontTire, rearTire;
	[HideInInspector]
	public AudioSource audioSource;

	Rigidbody scooterRigidbody;
	Transform cameraTransform;
	Animator anim;
	Vector2 input;
	Vector3 lastInput;

	public Animator playerAnimator;
	public float acceleration, currentSpeed, maxSpeed, turnSpeed, decceleration, groundDistance, obstacleDistance;
	[Range(-1f, 1f)]
	public float scooterDirection;
	/// <summary>
	/// A world-space offset that ignores the scooter's rotation, so the camera never swings around
	/// behind it.
	/// </summary>
	public Vector3 cameraOffset = new Vector3 (0, 4.5f, -7);
	public Transform obstacleChecker;
	public LayerMask groundLayer, notGroundLayer;

	public AudioClip scooterStartSound, scooterIdleSound, scooterAccelerateSound;
	public float accelerateLowPitch, accelerateHighPitch;
	/// <summary>
	/// Stays false until StartEngine's half-second delay ends; Update does nothing before then.
	/// </summary>
	bool engineStarted;

	public Sprite gasSprite, getOutScooterSprite;

	public StepType stepType;
	/// <summary>
	/// Indexed by the integer value of StepType, so the array needs an entry at each index in use;
	/// a null entry only skips playing the effect.
	/// </summary>
	public ParticleSystem[] particleFXs;
	public bool fxPlaying;

	/// <summary>
	/// OnEnable runs before Start, so audioSource must already be set by Awake; the button images
	/// are set here too, so they are correct again each time the scooter is re-enabled.
	/// </summary>
	void OnEnable () {
		audioSource.volume = MainMenu.sfx;
		UIController.single.SetButtonActionItemImage (0, getOutScooterSprite, Color.white);
		UIController.single.SetButtonActionItemImage (1, gasSprite, Color.white);
		StartCoroutine (StartEngine ());
	}

	public virtual void Awake() {
		audioSource = GetComponent<AudioSource> ();
	}

	public virtual void Start () {
		audioSource.volume = MainMenu.sfx;
		anim = GetComponentInChildren<Animator> ();
		FindCamera ();
		scooterRigidbody = transform.GetComponent<Rigidbody> ();
		CameraFollowScooter();
		cameraTransform.LookAt(scooterTransform);
		UIController.single.SetButtonActionItemImage (0, getOutScooterSprite, Color.white);
		UIController.single.SetButtonActionItemImage (1, gasSprite, Color.white);
		PutOnGroundKeepDirection();
		GetLevelStepType ();
	}

	public virtual void Update () {

		if (!engineStarted) return;
		anim.SetFloat("Direction", scooterDirection);
		playerAnimator.SetFloat ("Scooter Direction", scooterDirection);

		if (currentSpeed > 0) {
			audioSource.clip = scooterAccelerateSound;
			// Pitch scales with speed and is kept within randomly jittered bounds. With maxSpeed
			// 10, speed 5, high pitch 2 and low pitch 0.8, the raw value is 1.0 and stays between
			// about 0.7–0.9 and 1.9–2.1.
			audioSource.pitch = Mathf.Clamp(currentSpeed / maxSpeed * accelerateHighPitch, Random.Range(accelerateLowPitch - 0.1f, accelerateLowPitch + 0.1f), Random.Range(accelerateHighPitch - 0.1f, accelerateHighPitch + 0.1f));
			if (!audioSource.isPlaying) GetComponent<AudioSource>().Play ();
			if (!fxPlaying) PlayAccelFX ();
		} else {
			if (fxPlaying) StopAccelFX ();
			audioSource.clip = scooterIdleSound;
			audioSource.pitch = Mathf.MoveTowards(audioSource.pitch, Random.Range(accelerateLowPitch, accelerateLowPitch + 0.3f), Time.deltaTime * 10f);
			if (!audioSource.isPlaying) audioSource.Play ();
		}

		input = new Vector2(InputManager.single.GetAxis("Horizontal"), InputManager.single.GetAxis("Vertical"));
		// Normalizing keeps diagonal input from moving faster than straight input.
		input.Normalize();

		if (input.magnitude != 0 && !HasObstacle()) {
			currentSpeed = Mathf.MoveTowards(currentSpeed, maxSpeed, acceleration * Time.deltaTime);
			transform.Translate(new Vector3(input.x, 0f, input.y) * Time.deltaTime * currentSpeed);
		} else if (InputManager.single.GetButton("Fire2") && !HasObstacle()) {
			currentSpeed = Mathf.MoveTowards(currentSpeed, maxSpeed, acceleration * Time.deltaTime);
			transform.Translate(lastInput * Time.deltaTime * currentSpeed);
		} else if (currentSpeed > 0) {
			float loDecceleration = decceleration;
			// A deceleration of 100 per second stops the scooter almost at once when something
			// blocks its path.
			if (HasObstacle ()) loDecceleration = 100f;
			currentSpeed = Mathf.MoveTowards(currentSpeed, 0, loDecceleration * Time.deltaTime);
			transform.Translate(lastInput * Time.deltaTime * currentSpeed);
		}

		SpinTires();
		FaceInputDirection();
		PutOnGround (false);
	}

	public virtual void FixedUpdate () {
		// Clearing both velocities keeps physics from moving the scooter; all motion comes from
		// the Translate calls in Update.
		scooterRigidbody.velocity = Vector3.zero;
		scooterRigidbody.angularVelocity = Vector3.zero;
	}

	public virtual void LateUpdate () {
		CameraFollowScooter();
	}

	/// <summary>
	/// Snaps to the ground and its slope, then puts back scooterTransform's world yaw, which the
	/// snap would otherwise overwrite.
	/// </summary>
	public virtual void PutOnGroundKeepDirection () {
		float oldYRotation = scooterTransform.eulerAngles.y;
		PutOnGround (true);
		scooterTransform.eulerAngles = new Vector3(scooterTransform.eulerAngles.x, y: oldYRotation, z: scooterTransform.eulerAngles.z);
	}

	public virtual void FindCamera () {
		cameraTransform = Camera.main.transform;
	}

	/// <summary>
	/// The start sound plays as a one-shot; the idle loop starts only if the component is still
	/// enabled after the delay.
	/// </summary>
	public virtual IEnumerator StartEngine () {
		audioSource.pitch = 1f;
		audioSource.PlayOneShot (scooterStartSound);
		yield return new WaitForSeconds (0.5f);
		audioSource.clip = scooterIdleSound;
		if (enabled) audioSource.Play ();
		engineStarted = true;
	}

	public virtual void PlayAccelFX () {
		// Stops any effect already running first, so a change of surface swaps effects instead of
		// stacking them.
		if (fxPlaying) {
			foreach (ParticleSystem fx in particleFXs) {
				if (fx)	fx.Stop ();				
			}
		}

		if (particleFXs [(int)stepType])
			particleFXs [(int)stepType].Play ();
		fxPlaying = true;
	}

	public virtual void StopAccelFX () {
		foreach (ParticleSystem fx in particleFXs) {
			if (fx)	fx.Stop ();				
		}
		fxPlaying = false;
	}

	public virtual void GetLevelStepType () {
		stepType = LevelOptions.single.predominantStepType;
		if (fxPlaying)
			PlayAccelFX ();
	}

	public virtual void SetStepType (StepType newStepType) {
		// The early return keeps OnTriggerStay, which calls this each physics step, from
		// restarting the particles again and again.
		if (stepType == newStepType) 
			return;
		
		stepType = newStepType;
		if (fxPlaying)
			PlayAccelFX ();
	}

	public virtual void PutOnGround (bool direct) {
		RaycastHit hit = new RaycastHit();
		Vector3 origin = transform.position;
		Vector3 down = transform.TransformDirection(Vector3.down);
		// Casts up to 100 units along the scooter's own down axis; if no ground is hit, position
		// and rotation are left as they are.
		if (Physics.Raycast(origin, down, out hit, 100f, groundLayer.value)) {
			float distanceToGround = hit.distance;
			if (direct) {
				transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				// The target height keeps groundDistance above the hit point: with y 5, a hit 1.2
				// below and groundDistance 0.3, y becomes 4.1.
				transform.localPosition = transform.localPosition.Change(y: (transform.localPosition.y - distanceToGround + groundDistance));
			} else {
				// During normal driving, tilt and height ease toward the target at 15 per second
				// instead of jumping, which smooths small bumps.
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.FromToRotation(Vector3.up, hit.normal), 15f * Time.deltaTime);
				transform.localPosition = transform.localPosition.Change(
					y: (Mathf.MoveTowards(transform.localPosition.y, transform.localPosition.y - distanceToGround + groundDistance, 15f * Time.deltaTime)));
			}
		}
	}

	public virtual void FaceInputDirection () {
		if (input.magnitude != 0) {
			Vector3 globalInput = transform.TransformDirection(new Vector3(input.x, 0, input.y));
			// Input more than 135 degrees from the current heading counts as a reversal and kills
			// the speed.
			if (Vector3.Angle(scooterTransform.forward, globalInput) > 135f)
				currentSpeed = 0f;
			scooterTransform.forward = Vector3.Slerp(scooterTransform.forward, globalInput, turnSpeed * Time.deltaTime);
			// rotate scooter
			scooterTransform.localEulerAngles = scooterTransform.localEulerAngles.Change(x: 0);
			scooterTransform.localEulerAngles = scooterTransform.localEulerAngles.Change(z: 0);

			// The y of the cross product is the signed sine of the turn angle: a target 30 degrees
			// to the right gives 0.5, so 1.0 after doubling.
			scooterDirection = Vector3.Cross(scooterTransform.forward, globalInput).y * 2;
		} else scooterDirection = Mathf.MoveTowards(scooterDirection, 0, turnSpeed * Time.deltaTime);

		Quaternion lastRotation = scooterTransform.rotation;
		// Pitch is flattened only long enough to read a horizontal forward into lastInput, then
		// the real rotation is restored.
		scooterTransform.eulerAngles = scooterTransform.eulerAngles.Change(x: 0);
		lastInput = scooterTransform.forward;
		scooterTransform.rotation = lastRotation;
	}

	public virtual bool HasObstacle () {
		// Three rays at rising heights catch obstacles lower or higher than one ray alone would.
		float[] heightOffsets = new float[]{ 0f, 0.25f, 0.5f };
		RaycastHit hit = new RaycastHit ();
		bool hasObstacle = false;
		Vector3 loDirection = input.magnitude == 0 ? lastInput : new Vector3(input.x, 0, input.y);
		foreach (float offset in heightOffsets) {
			Vector3 originalPosition = scooterTransform.position;
			// The transform is moved up by the offset only to read the raised world position, then
			// put back before the cast.
			scooterTransform.localPosition = scooterTransform.localPosition.Change (y: (scooterTransform.localPosition.y + offset));
			Vector3 loStartingPosition = scooterTransform.position;
			scooterTransform.position = originalPosition;
			Debug.DrawRay (loStartingPosition, transform.TransformDirection(loDirection) * obstacleDistance);
			if (Physics.Raycast (loStartingPosition, transform.TransformDirection(loDirection), out hit, obstacleDistance, notGroundLayer.value)) {
				hasObstacle = true;
				break;
			}
		}
		return hasObstacle;
	}



	public virtual void SpinTires () {

		// Spin rate is speed × 100 degrees per second: speed 3 gives 300 degrees per second.
		frontTire.Rotate (Vector3.right * currentSpeed * 100f * Time.deltaTime);
		rearTire.Rotate (Vector3.right * currentSpeed * 100f * Time.deltaTime);
	}

	public virtual void CameraFollowScooter () {
		// If the main camera is missing, it is fetched again and the camera is placed on the next
		// call instead.
		if (!cameraTransform) {
			FindCamera ();
			return;
		}
		cameraTransform.position = transform.position + cameraOffset;
	}

	/// <summary>
	/// Disabling resets speed and engine and stops the engine sound, so the next OnEnable runs the
	/// start sequence again.
	/// </summary>
	public virtual void OnDisable () {
		currentSpeed = 0f;
		engineStarted = false;
		audioSource.Stop ();
		StopAccelFX ();
	}

}
