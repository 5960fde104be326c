using UnityEngine;
using System.Collections;

[System.Serializable]
public class AnimalController : MonoBehaviour{

	public CharacterController cc;
	public Animator anim;
	public AudioSource audioSource;
	
	public Animal animal;
	public WildAnimal wildAnimal;
	
	public float direction;
	/// <summary>
	/// The maximum idle time.
	/// </summary>
	public float maximumIdleTime = 2;
	/// <summary>
	/// Time between actions.
	/// </summary>
	public float defaultDelay = 3;
	public float speed = 3;
	/// <summary>
	/// The time the NPC will keep walking
	/// </summary>
	public float walkTime = 1;
	/// <summary>
	/// The chance that the NPC will turn to a different direction.
	/// </summary>
	public float turnFrequency = 1;
	
	public float turnSpeed = 100;
	/// <summary>
	/// The maximum turn angle when changing directions.
	/// </summary>
	public float maximumTurn = 180;
	
	public float minimumTurnWhenBlocked = 180;
	
	/// <summary>
	/// The chance the NPC will do something different when idling.
	/// </summary>
	public float doSomethingChance = 1f;
	
	/// <summary>
	/// The chance the NPC will move in a random direction after the idle time is over.
	/// </summary>
	public float moveFrequency = 1f;

	/// <summary>
	/// The current movement vector of the animal.
	/// </summary>
	public Vector3 moveVector;
	
	/// <summary>
	/// make the animal turn only when walking if blocked (in open space)
	/// </summary>
	public bool turnWalkingOnly;

	/// <summary>
	/// Makes the animal keep moving forward, video games fish being the most obvious example
	/// </summary>
	public bool neverStopsMoving;

	/// <summary>
	/// Check it the animal is interacting with the player.
	/// </summary>
	public bool interacting;

	public GameObject affectionSfx;
	public Transform affectionSpawnPoint;

	public bool crouchToPet;
	public bool faceToReceiveAttention = true;

	public AudioClip[] sounds;

	public float animalHeight = 1f;
	public Transform groundCheck;
	public float groundThreshold = 0.1f;


	//fly variables
	public bool fly;
	public Range variableFlyHeight;
	/// <summary>
	/// The speed of the flying up and down.
	/// </summary>
	public float flySpeed = 1.5f;

	/// <summary>
	/// The distance the NPC will detect another object in front of it and consider it "blocked".
	/// </summary>
	public float blockedDistance = 2;

	/// <summary>
	/// The chance to make random sound whilist doing nothing.
	/// </summary>
	public float makeRandomSoundsChance = 0.1f;
	/// <summary>
	/// Make the animal make a determined sound every type it "does something".
	/// </summary>
	public bool makeSoundWhenDoSomething;
	/// <summary>
	/// The index of the sound it will make when using MakeSound().
	/// </summary>
	public int makeSoundIndexWhenDoSomething;

	public bool makeRandomSoundWhenDoSomething;

	/// <summary>
	/// Make the pet make a sound when "attention" is recieved from the player or free rooting system.
	/// </summary>
	public bool makeSoundWhenReceiveAttention = true;
	/// <summary>
	/// The index of the sound for receiving attention from the player.
	/// </summary>
	public int attentionSound;

	/// <summary>
	/// Loop to this animal have a sound loop.
	/// </summary>
	public bool loopSound;

	public bool useSpeedParameter;


	/// <summary>
	/// Bounds to keep the pet inside.
	/// </summary>
	public Collider moveBounds;

	public IEnumerator Start () {

		if (wildAnimal)
		{
			switch (wildAnimal.animalType) 
			{
				case AnimalType.HORSE:
					animal = AnimalManager.single.horse;
					break;
					
				case AnimalType.DOG:
					animal = AnimalManager.single.dog;
					break;
				
				case AnimalType.CAT:
					animal = AnimalManager.single.cat;
					break;
			}
			
			// A wild animal whose species is already adopted stops acting as wild. Any other
			// AnimalType leaves animal as set in the Inspector, and this line fails if that is
			// null.
			wildAnimal.enabled = !animal.alreadyAdopted;
		}
		
		anim = GetComponentInChildren<Animator>();
		audioSource = GetComponent<AudioSource>();

		// Waiting one frame lets other components finish their own Start before the sound loop and
		// the Move coroutine begin.
		yield return null; 
		
		if (loopSound)
		{
			audioSource.loop = true;
			
			// Requires sounds to have at least one entry when loopSound is set, or this index
			// throws.
			if (sounds[0])
				audioSource.clip = sounds[0];
			
			audioSource.Play();
		}

		// Start moving the NPC
		yield return StartCoroutine(Move()); 
	}
			
	public virtual void Update () {

		if (!IsGrounded && !fly) 
		{
			print("not grounded");
			// Gravity replaces moveVector outright rather than adding to it, so a falling animal
			// loses its walking velocity until Move sets moveVector again.
			moveVector = Physics.gravity;
		}
		else if (fly)
			SetFlyPos();

		
		if (useSpeedParameter)
			anim.SetFloat("Speed", cc.velocity.magnitude, 0.01f, Time.deltaTime);

		// Movement is cancelled only when the animal is both blocked and grounded. A flying or
		// falling animal keeps its moveVector, so gravity still applies when it hits a wall in
		// mid-air.
		if (IsBlocked && IsGrounded)
		{
			cc.Move(Vector3.zero);
			if (anim)anim.SetFloat("Speed", 0);
		}
		else
			cc.Move(moveVector * Time.deltaTime);

		// The saved position is refreshed every frame and again in OnDestroy, so the last position
		// is kept however the object goes away.
		animal.position = new SerializableVector3(transform.position);
	}

	public virtual void OnDestroy()
	{
		animal.position = new SerializableVector3(transform.position);
	}

	// Main function of the NPC
	public virtual IEnumerator Move () {
		// Runs for the whole life of the object. Every path yields at least once per pass, so it
		// never blocks a frame.
		while (true)
		{
			while (interacting)
				yield return null;

			if (anim)
				anim.SetFloat("Speed", 0);

			//stop him completly if shouldnt always move
			if (!neverStopsMoving)
				moveVector = Vector3.zero;
			else
				moveVector = transform.forward * speed;

			// While paused, no delay or walk step runs, and the loop only yields once per frame.
			if (!GameController.gamePaused)
			{
				// Wait between each action
				float delay = 0;
				while (delay < defaultDelay)
				{
					delay += Time.deltaTime;
					yield return null;
				}

				if (!interacting)
				{
					print("loop 1");
					if (IsInsideBounds)
						yield return StartCoroutine(NewRandomDirection(minimumTurnWhenBlocked, true));
					else //if outside bounds face towards it
						yield return StartCoroutine(FaceObject(moveBounds.gameObject.transform, true));
				}

				// Keep the animal still for a random time
				float randomHangTime = Random.Range(0, maximumIdleTime);
				while (randomHangTime > 0)
				{
					randomHangTime -= Time.deltaTime;
					yield return null;
				}
				//gets ready to move the animal
				if (!IsBlocked && !(moveFrequency <= Random.value))
				{
					float walkTimeCountDown = 0;
					// Rolled once a walk, so the animal may do something and then walks on.
					bool doSomething = doSomethingChance > Random.value;
					//move for a while instead of only one frame
					while (walkTimeCountDown < walkTime)
					{
						walkTimeCountDown += Time.deltaTime;

						// Turns repeatedly until the forward rays are clear. With no free
						// direction, this loop keeps the animal turning for good.
						while (IsBlocked && !interacting) 
						{
							print("loop 2");
							if (!neverStopsMoving)
								moveVector = Vector3.zero;
							else
								moveVector = transform.forward * speed;

							if (anim)
								anim.SetFloat("Speed", 0);

							if (IsInsideBounds)
								yield return StartCoroutine(NewRandomDirection(minimumTurnWhenBlocked, true));
							else //if outside bounds face towards it
								yield return StartCoroutine(FaceObject(moveBounds.gameObject.transform, true));
							yield return null;
						}

						if (doSomething)
						{
							doSomething = false;
							moveVector = Vector3.zero;
							yield return StartCoroutine(DoSomething());
						}
						else if ((fly || IsGrounded) && !interacting)
						{
							//dont keep moving if it's outside its bounds
							if (!IsInsideBounds)
								yield return StartCoroutine(FaceObject(moveBounds.gameObject.transform, true));
							// Set again every frame because DoSomething or the blocked loop may
							// have cleared it.
							moveVector = transform.forward * speed;

							if (anim && !useSpeedParameter)
								anim.SetFloat("Speed", 1);
						}
						else 
						{
							if (anim)
								anim.SetFloat("Speed", 0);
							
							if (!neverStopsMoving)
								moveVector = Vector3.zero;
							else
								moveVector = transform.forward * speed;
						}
						yield return null;
					}
				}

				// Make a sound depending on the frequency
				if (makeRandomSoundsChance > Random.value)
					MakeRandomSound();
			}

			yield return null;
		}
	}

	public virtual IEnumerator NewRandomDirection () {
		yield return StartCoroutine(NewRandomDirection(0, false));
	}

	public virtual IEnumerator NewRandomDirection (float minTurn, bool forceTurn) {
		// Seed the random generator with the current time
		Random.seed = (int)Time.time;

		// Check if the NPC is going to look for a new direction
		if (turnFrequency < Random.value && !forceTurn)
			yield break;

		// Create a random direction within the maximum turn angle
		direction = Random.Range(transform.eulerAngles.y - maximumTurn/2, transform.eulerAngles.y + maximumTurn/2);

		//if turning because it's blocked, change direction by comparing sign (gets left or right side based on angle) 
		direction += minTurn * Mathf.Sign(transform.eulerAngles.y - direction);

		// Transform this angle into eulerAngles so it becomes an actual direction
		Quaternion targetRot = Quaternion.Euler(transform.eulerAngles.x, direction % 360, transform.eulerAngles.z);

		// Rotate the NPC towards the new direction
		while (Quaternion.Angle(transform.rotation, targetRot) > 0.5f)
		{
			if (interacting)
				break;

			// In open space, the animal walks while turning instead of turning on the spot.
			if (turnWalkingOnly && !IsBlocked)
			{
				moveVector = transform.forward * speed;
				if (!useSpeedParameter && anim)
					anim.SetFloat("Speed", 1);
			}

			transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, Time.deltaTime * turnSpeed);
			
			yield return null;
		}
	}

	/// <summary>
	/// Set a new "Y" height if it's a flying animal.
	/// </summary>
	public virtual void SetFlyPos () 
	{
		RaycastHit flyRay = new RaycastHit();

		// Fire the ray going downward
		Vector3 down = transform.TransformDirection(Vector3.down);
		// Set the ray
		Vector3 flyPos = transform.position;
		// Create a slight height offset
		float heightOffset = Mathf.PingPong(flySpeed * Time.time + variableFlyHeight.min, variableFlyHeight.max - variableFlyHeight.min) + variableFlyHeight.min;
	
		// Only hits within 5 units below set the height, and the tagged objects are skipped, so
		// the animal keeps its height instead of resting on the player. With nothing below, the
		// height is left as it is.
		if (Physics.Raycast(flyPos, down, out flyRay, 5) && flyRay.transform.tag != "Player" && flyRay.transform.tag != "Interactive" && flyRay.transform.tag != "Other Volume")
		{
			float heightY = flyRay.point.y + heightOffset;

			// Set the new height position
			transform.position = new Vector3(transform.position.x, heightY, transform.position.z);

		}
	}

	public virtual IEnumerator DoSomething () {

		if (makeRandomSoundWhenDoSomething)
			MakeRandomSound();
		else if (makeSoundWhenDoSomething)
			MakeSound (makeSoundIndexWhenDoSomething);

		if (anim)
			anim.SetBool("DoSomething", true);
		yield return new WaitForSeconds(0.2f);

		if (anim)
			anim.SetBool("DoSomething", false);
	}
	/// <summary>
	/// Interact 
	/// </summary>
	public virtual IEnumerator Interact (Transform transformToFace, PlayerAction actioner) {

		moveVector = Vector3.zero;
		interacting = true;
		// Interacting is set before the turn so that Move and NewRandomDirection stop driving the
		// animal.
		yield return StartCoroutine(FaceObject(transformToFace));

		//if it's a wild animal, start the adoption process
		if (wildAnimal && wildAnimal.enabled && wildAnimal.canAdopt && wildAnimal.adoptionCriteria.IsCriteriaValid(animal.playerAffection))
		{
			print("adopting");
			yield return StartCoroutine(StartAdoptionProcess());
		}

		yield return new WaitForSeconds(1);

		if (animal.Affection())
			PlayAffectionSFX();

		if (makeSoundWhenReceiveAttention)
			MakeSound(attentionSound);

		// Interacting is cleared only after the player action is released; Move resumes on its
		// next frame.
		actioner.FinishInteraction();
		interacting = false;
	}
	
	/// <summary>
	/// Starts the adoption process.
	/// </summary>
	public virtual IEnumerator StartAdoptionProcess ()
	{
		PlayerAction.single.waitPlayerTalkFeedback = true;
		yield return StartCoroutine(UIController.single.SetDialogBoxActive(true, wildAnimal.adoptionText));
		yield return StartCoroutine(PlayerAction.single.WaitPlayerInputFeedback());
		
		// Not yielded, so the closing call runs without waiting for any close animation.
		UIController.single.SetDialogBoxActive(false);

		UIController.single.SetAdoptAnimalPrompt(true, animal);

		while (UIController.single.waitingAdoptionChoice)
			yield return null;

		//if it was adopted, zoom out and show naming UI
		if (animal.alreadyAdopted)
		{
			yield return StartCoroutine(CameraController.single.CameraZoom(25, 3));
			UIController.single.SetAnimalNamingPrompt(true);
		}

		// Runs whether or not adoption happened. If no naming prompt opened, this depends on
		// waitingAnimalName already being false.
		while (UIController.single.waitingAnimalName)
			yield return null;
		
		yield return StartCoroutine(CameraController.single.ResetCameraZoom());


		yield return null;
	}

	/// <summary>
	/// Make a specific sound using AudioSource component.
	/// </summary>
	/// <param name="index">Index.</param>
	public virtual void MakeSound (int index) 
	{
		if (sounds.Length > index && sounds[index])
			audioSource.PlayOneShot(sounds[index]);
	}

	public virtual void MakeRandomSound () 
	{
		// The upper limit is exclusive for ints, so i stays within the array. With an empty array,
		// i is 0 and the length check skips playback.
		int i = Random.Range(0, sounds.Length);
		
		if (sounds.Length > i && sounds[i])
			audioSource.PlayOneShot(sounds[i]);
	}
	public virtual IEnumerator FaceObject (Transform objTransform) {
		yield return StartCoroutine(FaceObject(objTransform, false));
	}
	/// <summary>
	/// Face the object.
	/// </summary>
	/// <param name="objTransform">Transform of the object to face.</param>
	/// <param name="forceFacing">Face the object even if facing to receive attention is disabled.</param>
	public virtual IEnumerator FaceObject (Transform objTransform, bool forceFacing) {

		if (!faceToReceiveAttention && !forceFacing)
			yield break;

		Quaternion targetRotation;
		targetRotation = Quaternion.LookRotation(objTransform.position - transform.position);
		// Only the yaw is kept, so the animal never tilts up or down toward a target that sits
		// higher or lower.
		targetRotation = Quaternion.Euler(0, targetRotation.eulerAngles.y, 0);

		while (Quaternion.Angle(transform.rotation, targetRotation) > 0.5f)
		{
			print (Quaternion.Angle(transform.rotation, targetRotation) > 0.5f);
			print("rotating to face object");
			// Turns at a fixed 300 degrees per second, regardless of turnSpeed.
			transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, Time.deltaTime * 300);

			yield return null;
		}

	}

	public virtual void PlayAffectionSFX ()
	{
		Vector3 particleSpawnPoint = new Vector3();
		if (affectionSpawnPoint)
			particleSpawnPoint = affectionSpawnPoint.position;
		else
			particleSpawnPoint = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);

		if (affectionSfx)
			Instantiate(affectionSfx, particleSpawnPoint, Quaternion.identity);
	}

	///<summary>
	/// Detects if the NPC is facing something first with a ray to make sure he doesn't face inside an object.
	/// </summary>
	public virtual bool IsBlocked 
	{
		get 
		{
			
			RaycastHit moveRay = new RaycastHit();

			Vector3 forward = transform.TransformDirection(Vector3.forward);
			Vector3 originPos = transform.position;
			originPos.y += animalHeight;

			// Three rays, one at the centre and one at each side at cc.radius, all raised by
			// animalHeight, catch obstacles narrower than the body. The side rays start from the
			// local x axis, so they share the centre ray's raised height.
			Vector3[] positions = new Vector3[3];
			positions[0] = originPos;
			positions[1] = transform.TransformPoint(Vector3.right * cc.radius);
			positions[1].y += animalHeight;
			positions[2] = transform.TransformPoint(Vector3.left * cc.radius);
			positions[2].y += animalHeight;

			foreach (Vector3 pos in positions)
			{
				// Any collider counts, including triggers, under the default query settings.
				if (Physics.Raycast(pos, forward, out moveRay, blockedDistance))
					return true;
			}

			return false;
		}
	}

	public virtual bool IsGrounded 
	{
		get
		{
			if (groundCheck)
			{
				RaycastHit groundCheckRay = new RaycastHit();
				
				Vector3 down = groundCheck.TransformDirection(Vector3.down);

				Vector3 originPos = groundCheck.position;
				
				// With a groundCheck set, the animal counts as grounded only if something lies
				// within groundThreshold below that point. Otherwise the CharacterController's own
				// flag is used.
				if (Physics.Raycast(originPos, down, out groundCheckRay, groundThreshold))
					return true;
				else
					return false;
			}
			else
				return cc.isGrounded;
		}
	}
	/// <summary>
	/// Checks if is inside of its bounds.
	/// </summary>
	public virtual bool IsInsideBounds 
	{ 
		get 
		{ 
			if (moveBounds)
				return moveBounds.bounds.Contains(transform.position); 
			else
				return true;
		} 
	}

	/// <summary>
	/// Visual Debugging for the ray so that while building you can see where the blocked check is being made.
	/// </summary>
	void OnDrawGizmos () {
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		Vector3 originPos = transform.position;
		originPos.y += animalHeight;
		
		Vector3[] positions = new Vector3[3];
		positions[0] = originPos;
		positions[1] = transform.TransformPoint(Vector3.right * cc.radius);
		positions[1].y += animalHeight;
		positions[2] = transform.TransformPoint(Vector3.left * cc.radius);
		positions[2].y += animalHeight;
		
		foreach (Vector3 pos in positions)
		{
			Debug.DrawRay(pos, forward * blockedDistance, Color.red);
		}
	}
}
