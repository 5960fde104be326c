using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on a vehicle (the scooter, named "... (transportation)") so that riding it into a touch
/// portal takes the rider through, as walking in does for the player.
/// </summary>
[System.Serializable]
public class Transportation : MonoBehaviour
{
	/// <summary>
	/// Seconds the locked message stays on screen.
	/// </summary>
	private float lockedMessageTime = 2f;

	/// <summary>
	/// Seconds between opening the door and loading the level, so the door can be seen opening.
	/// </summary>
	private float enterDelay = 0.5f;

	private bool busy;

	/// <summary>
	/// Where the rider sits and where they step off; both turn with the vehicle.
	/// </summary>
	public Transform seat;

	public Transform getOffPoint;

	private bool riding;

	/// <summary>
	/// The player rides until the action button is pressed again or a portal takes them through.
	/// </summary>
	public virtual IEnumerator Ride()
	{
		GetOn();
		// The press that got on does not get off.
		yield return null;
		while (riding && !InputManager.single.GetButtonDown("Fire1"))
		{
			yield return null;
		}
		GetOff();
	}

	/// <summary>
	/// The player sits on the seat and stops walking; the vehicle's controller drives and its camera follows, and
	/// the colliders kept for vehicles come on.
	/// </summary>
	public virtual void GetOn()
	{
		PlayerController rider = PlayerController.single;
		riding = true;
		PlayerController.GoIdle();
		rider.enabled = false;
		rider.GetComponent<CharacterController>().enabled = false;
		rider.transform.SetParent(seat, false);
		rider.transform.localPosition = Vector3.zero;
		rider.transform.localRotation = Quaternion.identity;
		rider.SetTransportColliders(true);
		CameraController.single.followTarget = false;
		ScooterController controller = GetComponent<ScooterController>();
		controller.playerAnimator = rider.GetComponentInChildren<Animator>();
		controller.enabled = true;
	}

	/// <summary>
	/// The player steps off beside the vehicle and walks again, with the camera back on them.
	/// </summary>
	public virtual void GetOff()
	{
		if (!riding)
		{
			return;
		}
		riding = false;
		GetComponent<ScooterController>().enabled = false;
		PlayerController rider = PlayerController.single;
		rider.transform.SetParent(null);
		rider.transform.position = getOffPoint.position;
		rider.transform.rotation = Quaternion.Euler(0, seat.eulerAngles.y, 0);
		rider.GetComponent<CharacterController>().enabled = true;
		rider.enabled = true;
		rider.SetTransportColliders(false);
		CameraController.single.Start();
	}

	/// <summary>
	/// A closed portal shows its locked message. An open one opens its door and loads its level;
	/// the player is placed at the portal's drop point once the level is in.
	/// </summary>
	public virtual IEnumerator TryToEnterPortal(Portal portal)
	{
		// The trigger can fire again while this runs; only the first call acts.
		if (busy)
		{
			yield break;
		}
		busy = true;

		if (!portal.CheckIfIsOpen())
		{
			if (UIController.single)
			{
				UIController.single.ShowMessage(portal.lockedMessage);
				yield return new WaitForSeconds(lockedMessageTime);
				UIController.single.HideMessage();
			}
			busy = false;
			yield break;
		}

		// Run on this object: the portal that started this coroutine goes with its scene.
		yield return StartCoroutine(EnterPortal(portal));
	}

	/// <summary>
	/// Opens the door and loads the portal's level; PlayerController places the player on the
	/// portal's drop point there.
	/// </summary>
	IEnumerator EnterPortal(Portal portal)
	{
		portal.OpenDoor();
		if (portal.portalEnterSound && PlaySound.audioSource)
		{
			PlaySound.audioSource.PlayOneShot(portal.portalEnterSound);
		}
		yield return new WaitForSeconds(enterDelay);

		// PlayerController moves the player to the drop point after the level has loaded.
		PlayerController.single.dropPointName = portal.dropPointName;
		PlayerController.single.moveToDropPoint = true;
		// The vehicle stays in its level: the rider goes on foot from here.
		GetOff();
		Application.LoadLevel(portal.levelName);

		// If the vehicle travels along with the player, it can use portals again once the player
		// stands on the drop point.
		while (PlayerController.single.moveToDropPoint)
		{
			yield return null;
		}
		busy = false;
	}
}
