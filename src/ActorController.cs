using UnityEngine;
using System.Collections;

[System.Serializable]
public class ActorController : MonoBehaviour
{
	[Header("\tGeneral:")]
public bool spawned = false; // this is if the npc has been already spawned before
public ViewCollider viewCollider;
private Animator anim;
private CharacterController cc;
public string npcName; // this is the name of the actor
public int npcId; // this is the id where the npc is contained on relationship values
public bool npcGender; // true : male false : female, as CharacterCustomization.playerGender
 [Header("\tConditinal Speech:")]
 public			 bool useConditionalSpeech = false; // if this npc will use conditional speech
public			     	Condition condition; 
public					float[] conditionParameters; 
[Header("\tSpeech:")]
public		Speech[] speeches;
public		int currentSpeech = 0; // this the speech that will be shown in the dialog box
public		int lastSpeech = 0;
public		bool talking = false; // whether this npc is talking
public		int receiveLessFavoriteItemSpeech; // this is the speech that will be set if the current item is given on the array called less favorite array
public		int receiveItemSpeech; // this is the speech that will be set if the npc receives an item
public		int receiveFavoriteItemSpeech; // this is the speech that will be set if npc received a favorite item
public		int receiveBestItemSpeech; // this is the speech that will be set if the received item is this npc's best item

[Header("\tRelationship:")]
   public				int maxItemCanReceivePerDay = 0; // this is the max amount of items that this npc can affect relationships, afterwards will not affect
public				int itemsReceivedToday = 0; // this is the total items he has received today

public				ItemIndex bestItem; // this is the item that will boost the relationship meter
public				ItemIndex[] favoriteItems; // this is an array of items which the npc will gain relationship affection on
public				ItemIndex[] lessFavoriteItems; // this is an array of items which the npc will lose relationship affection on
public				bool talkedToday =false; // if the player has talked to this npc today


[Header("\tOthers:")]

public		Transform itemsPivot; // this is the crop pivot for the item hand grab
private Vector3 moveDirection = Vector3.zero;
public 		bool scalingItem = false; // if we are scaling an item
public 		float itemScale = 0.0f; // this is the value that will set the sclae of the item
public		GameObject itemInHand; // this is the item on hand of the npc
public						ActorRoutine[] routines; // these are the routines that this npc will follow
private					ActorRoutine currentRoutine; // this is the routine the npc is currently following
public		GameObject[] wayPaths; // these are the way paths that the npc can walk following this actor
public		WayPath currentWayPath; // this is the current way path being followed
public		Vector3 wayPointPosition; // this is the position of the way point
public		bool wayPointsLeft; // this is if the are there any more way points left on this way path
public		bool wayPointSet; // this is if the way point has been set already
public		float walkSpeed = 3;  // this is the speed the npc will walk
public		bool turnBeforeContinue = true; // this is if the npc should turn first before the walk
public		float distanceTolerance = 0.80f;  // how close should the npc be from the way point to be considered to be at the way point	
	

	public virtual void Awake ()
	{
		spawned = true; // if this npc instance has awaken, he is spawned already
	}
	
/// <summary>
/// Waits one frame after finding references so SetActor runs after other objects have started.
/// </summary>
public virtual IEnumerator Start () {

		 // Records the name on every start, so two instances with one npcName add it twice.
		 ActorManager.single.actorsInstances.Add ( npcName );
		cc = GetComponent<CharacterController>();
		FindReferences ();
		yield return null;
		SetActor();
}


public virtual void Update () {
	
	// if the game is not paused
	if ( !GameController.gamePaused )
	{
			// start our own local animator
		if ( !anim.enabled ) anim.enabled = true;
		
			// if not grounded then apply gravity
		if (!cc.isGrounded) {
		// Gravity adds to the vertical speed each frame while in the air, so the fall speeds up.
		moveDirection.y += Physics.gravity.y * Time.deltaTime;
		}
		// Move is scaled by deltaTime again, so walkSpeed and the fall speed are in units per
		// second.
		cc.Move (moveDirection * Time.deltaTime);
	}
	else
		anim.enabled = false;
}


public virtual void FindReferences ()
{
	anim = GetComponentInChildren<Animator>();
	viewCollider = GetComponentInChildren<ViewCollider>();
	if ( !itemsPivot ) itemsPivot = transform.Find("CROPS_PIVOT");
}


public virtual void SetActor ()
{

		// SetSpeech indexes conditionParameters by environment or relationship values, so it only
		// runs when the designer opted in.
		if ( useConditionalSpeech )
			SetSpeech(); // choose the correct speech of the npc based on the condition set in the inspector
		SetRoutine(); // if there are any routines that are available
		SetWayPath(); // this is based off the Routine, if the routine has been set then this will use such to set npc way path
}



public virtual IEnumerator Talking ( bool isTalking )
{
 if ( isTalking ) // if the npc has started talking to the player
{
print ( "talking" );
// The only non-zero value is the first-talk bonus; later talks add 0 to the meter.
float affectionCount = 0; // ok if this is the first time of the day

if ( !talkedToday )
 {
print ( "first time talking" );
affectionCount += 0.001f;
talkedToday = true;
 }

// Matching player and npc gender feeds likeness; differing gender feeds loveness.
if ( CharacterCustomization.single.playerGender == npcGender )
RelationshipManager.single.AddLikeness ( npcId, affectionCount );
 else
 RelationshipManager.single.AddLoveness ( npcId, affectionCount );

 }



talking = isTalking;

yield return null;

}

public virtual IEnumerator ReceiveItem ( bool isTalking, GameObject item )
{

ItemIndex itemId = item.GetComponent<ItemId>().itemId;// DONTDELETE
// Saves the speech before gift reactions overwrite it so SetCurrentToLastSpeech can restore it.
lastSpeech = currentSpeech;
print ( "npc receiving item" ); // DONTDELETE
talking = isTalking;
item.transform.parent = itemsPivot;
item.transform.localPosition = Vector3.zero; // regardless of the item we want the item to be on this spot: this is for multiple targeting management
itemInHand = item;
anim.SetTrigger ( "Change Item" );
// Scales the held item from 1 to 0 at 5 units per second, about 0.2 seconds, before it is
// destroyed.
yield return StartCoroutine_Auto ( ItemScale ( 1f, 0f, 5f ) );
yield return new WaitForSeconds(0.45f);
Destroy ( item );

if ( isTalking ) // if the npc has started talking to the player
{
print ( "talking" ); // DONTDELETE

float affectionCount = 0; // ok if this is the first time of the day
	
		// Default gift speech; the list checks below may override it, and the last match wins.
		SetCurrentSpeech(receiveItemSpeech); //DONTDELETE
		
		 // this will help add until what level can the player increase his relationships with this npc
		itemsReceivedToday += 1;
		
 if ( !talkedToday ) // this is the first time talking to the npc
 {
 // Affection only changes while itemsReceivedToday is at most maxItemCanReceivePerDay; with the
 // default of 0 gifts never change it.
 if ( itemsReceivedToday <= maxItemCanReceivePerDay )
 affectionCount += 0.001f;
 talkedToday = true;
 }


	
		 // if the item is less fav
	foreach ( ItemIndex thisItem in lessFavoriteItems )
	{
			if ( itemId == thisItem ) // if this item is found on least favorite list then we need to act accordingly
		 {
				 SetCurrentSpeech ( receiveLessFavoriteItemSpeech ); // this will trigger the less favorite item speech
				if ( itemsReceivedToday <= maxItemCanReceivePerDay )
				 affectionCount -= 0.001f;
				break; // we got we want, exit the loop
		 }
	}
 
	 
		 // if the item is not less fav but fav
			foreach ( ItemIndex favItem in favoriteItems )
			{
			// The favorite check is not skipped after a less favorite match, so an item on both
			// lists nets +0.002 and shows the favorite speech.
			if ( itemId == favItem ) // if the item matches any of the items found on the favorite items array of the npc then we want to do something
			 {
					 SetCurrentSpeech ( receiveFavoriteItemSpeech ); // in the inspector you can set the npc favorite item speech
					if ( itemsReceivedToday <= maxItemCanReceivePerDay )
					 affectionCount += 0.003f; 
					break; // we got what we want, exit the loop
			 }
			}
		 
		 
	// if the item is not less fav and fav but is best	
		if ( itemId == bestItem ) // if the item matches the best item then this is the case
		 {
				 SetCurrentSpeech ( receiveBestItemSpeech ); // in the inspector you can set the npc best item speech
				if ( itemsReceivedToday <= maxItemCanReceivePerDay )
				affectionCount += 0.01f; // but watch this out, the affection for best item count value is higher
		 }



if ( CharacterCustomization.single.playerGender == npcGender )
RelationshipManager.single.AddLikeness ( npcId, affectionCount );
 else
 RelationshipManager.single.AddLoveness ( npcId, affectionCount );
}// if this is talking is true


}

public virtual void SetSpeech()
{
	
	// Runs before the switch so same-gender pairs read likeness instead of loveness.
	if ( CharacterCustomization.single.playerGender == npcGender && condition == Condition.LOVE_STATUS ) // dont allow to use love status if gender is the same, use relationship status instead
	condition = Condition.RELATIONSHIP_STATUS;
	
	switch ( condition ) // this is based on what the designer has chosen for a condition check
	{
		case Condition.WEATHER: // weather condition
		// conditionParameters is indexed by the enum's integer value, so it needs one entry per
		// enum member in enum order.
		SetCurrentSpeech ( (int)conditionParameters [ (int)EnvironmentController.single.weatherCondition ] );
		break;
		
		case Condition.SEASON: // season condition
		SetCurrentSpeech((int)conditionParameters[(int)EnvironmentController.single.curSeason]);
		break;
		
		case Condition.DAY: // day condition
		SetCurrentSpeech((int)conditionParameters[(int)EnvironmentController.single.dayOfWeek]);
		break;
		
		case Condition.RELATIONSHIP_STATUS:// relationship condition
		
		// Likeness is rounded to a whole number before multiplying by 10, so the index is a
		// multiple of 10: 0.4 gives 0, 1.3 gives 10; conditionParameters must reach that index.
		float likenessIndex = Mathf.RoundToInt ( RelationshipManager.single.FetchLikeness ( npcId ) ) * 10;
		
		SetCurrentSpeech((int)conditionParameters[(int)likenessIndex]);
		

		break;
		
		case Condition.LOVE_STATUS:// love condition
		
		float lovenessIndex = Mathf.RoundToInt ( RelationshipManager.single.FetchLoveness ( npcId ) ) * 10;
		print ( lovenessIndex );
		SetCurrentSpeech ( (int)conditionParameters [ (int)lovenessIndex ] );
		print ( lovenessIndex );
		break;
	}
	
	
	
}

public virtual string GetNextTextOnCurrentSpeech ()
{
return CurrentSpeech().GetNextText();

}

public virtual void SetNextTextOnCurrentSpeech()
{
	CurrentSpeech().SetNextText();
}


public virtual void SetNextTextFromChoiceOnCurrentSpeech ( int choice )
{
	CurrentSpeech().SetNextTextByChoices ( choice );
}


public virtual void SetNextSpeech()
{
	// Uses the branch flag on the current text, so call it before the text index moves on.
	if ( CurrentSpeech().CurrentSpeech().doesItTriggerNextSpeech ) // if we have another speech bubble to trigger or jump into
	SetCurrentSpeech ( CurrentSpeech().CurrentSpeech().nextSpeech );
}



/// <summary>
/// Counts texts in the active speech.
/// </summary>
public virtual int GetTextCountOnCurrentSpeech ()
{
	return speeches[currentSpeech].speechText.Length; // this will return how many lines we can display on the speech bubble
}

public virtual bool NextTextOnCurrentSpeechHasChoices
{
	get { return CurrentSpeech().DoesCurrentTextHasChoices(); }
}

public virtual string[] GetChoicesOnCurrentSpeech ()
{
	return CurrentSpeech().GetChoices();
}


public virtual bool HasTextsLeft ()
{
	return speeches[currentSpeech].hasTextsLeft;

}


public virtual Speech CurrentSpeech ()
{
	return speeches[currentSpeech];
}


public virtual void SetCurrentToLastSpeech () // this is used to go back to the last speech that the npc has set
{
		SetCurrentSpeech ( lastSpeech );
}

/// <summary>
/// No range check; later CurrentSpeech calls throw if the index is outside speeches.
/// </summary>
public virtual void SetCurrentSpeech ( int speechIndex )
{
	currentSpeech = speechIndex;
}



public virtual IEnumerator FaceObject ( Transform objTransform )
{
print ( "npc facing player" );

Quaternion rotation = Quaternion.LookRotation(objTransform.position - transform.position);

// Loops until the yaw is within 0.2 degrees, turning at 300 degrees per second.
while ( Mathf.Abs ( transform.eulerAngles.y - rotation.eulerAngles.y ) > 0.2f )
	{
	Vector3 angles = transform.eulerAngles;
	angles.y = Mathf.MoveTowardsAngle (  transform.eulerAngles.y, rotation.eulerAngles.y, Time.deltaTime * 300f );
	transform.eulerAngles = angles;
	yield return null;
	}
	yield return null;
}

public virtual IEnumerator ItemScale ( float startScale, float targetScale, float speed ) // this value will scale the npc hands so we can place the item as an item on hand
{

	// A second call while a scale is running returns at once, leaving the first one in charge.
	if ( scalingItem ) yield break;
	scalingItem = true;
	itemScale = startScale;
	if ( itemInHand ) itemInHand.transform.localScale = Vector3.one * itemScale;

// Exact comparison terminates because MoveTowards lands exactly on the target.
while ( itemScale != targetScale )
	{
	itemScale = Mathf.MoveTowards ( itemScale, targetScale, speed * Time.deltaTime );
	if ( itemInHand ) itemInHand.transform.localScale = Vector3.one * itemScale;
	yield return null; 
	}
	scalingItem = false;
	yield return null;


}



public virtual void SetWayPath ()
{
	// Falls back to the first routine when SetRoutine matched none.
	if ( currentRoutine == null && routines.Length > 0 )
		currentRoutine = routines [ 0 ];

	if ( currentRoutine != null )
	 {
		 currentWayPath = currentRoutine.wayPath;
		 // Walking only starts if the routine has a way path assigned.
		 if ( currentWayPath ) wayPointSet = true;

		if ( wayPointSet )
		StartCoroutine_Auto( Walk() );
	 
	 }
}


public virtual IEnumerator Walk () // this will navigate the npc through a list of way points
{
while( true )
{
		SetWayPointPosition();
		
		
	// Each frame while farther than distanceTolerance, either stop or face and walk; the Update
	// loop applies moveDirection.
	while ( Vector3.Distance ( transform.position, wayPointPosition ) > distanceTolerance )
	{
	
		// Holds here while paused without touching moveDirection.
		while ( GameController.gamePaused ) // DONTDELETE freeze when game is paused
		yield return null;
	
	
	// if the actor is talking or there is a viewcollider that detects a blocker, then we want to stop
	if ( talking || BlockedWay() ) 
	{
	anim.SetFloat ( "Speed", 0f );
	moveDirection *= 0f;
	}
	else
	{
		// With turnBeforeContinue the turn finishes, or talking interrupts it, before moving
		// forward again.
		yield return StartCoroutine_Auto ( FaceMovementDirection ( turnBeforeContinue ) );
		anim.SetFloat ( "Speed", walkSpeed );
		moveDirection = transform.forward;
		moveDirection *= walkSpeed;
	}
	yield return null;
	}
	
	GetNextWayPoint();
// The index is advanced before this check, so the final waypoint is walked to before the loop
// ends.
if ( !WayPointsLeft() ) break;

}// forever
	
	moveDirection *= 0f;
	anim.SetFloat ( "Speed", 0f );
	
	// A path marked vanishAfterWayPath removes this actor once its last waypoint is reached.
	if ( currentWayPath.vanishAfterWayPath ) 
			Vanishes();
}

public virtual void GetNextWayPoint ()
{
currentWayPath.GetNextWayPoint();
}


public virtual void SetWayPointPosition()
{
	if ( currentWayPath ) wayPointPosition = currentWayPath.WayPointPosition;
}


public virtual bool WayPointsLeft ()
{
	return currentWayPath.wayPointsLeft;
}


public virtual IEnumerator FaceMovementDirection ( bool suddenly ) // will face the direction of the way point
{
	if ( talking ) yield break;
	Quaternion rotation = Quaternion.LookRotation( wayPointPosition - transform.position ); // see the direction from the npc to the next position

if ( suddenly ) // if suddenly we want the npc to turn fast
{
// Sudden mode turns at 500 degrees per second and zeroes movement each frame so the npc turns in
// place.
while ( Mathf.Abs ( transform.eulerAngles.y - rotation.eulerAngles.y ) > 0.2f )
	{
	
		if ( talking ) // to make the npc be able to stop in current position even if the rotation is still not done
		{
		break; // dont assign current rotation, let their angle remain just like that
		}
		moveDirection *= 0f;
	Vector3 angles = transform.eulerAngles;
	angles.y = Mathf.MoveTowardsAngle (  transform.eulerAngles.y, rotation.eulerAngles.y, Time.deltaTime * 500f );
	transform.eulerAngles = angles;
	yield return null;
	}
	
}
else // if it is not sudden, then just let it smooth out
{
// Smooth mode takes a single 360 degrees-per-second step per call; Walk calls it every frame while
// moving.
if ( Mathf.Abs ( transform.eulerAngles.y - rotation.eulerAngles.y ) <= 0.2f ) yield break;
Vector3 smoothAngles = transform.eulerAngles;
smoothAngles.y = Mathf.MoveTowardsAngle (  transform.eulerAngles.y, rotation.eulerAngles.y, Time.deltaTime * 360f );
transform.eulerAngles = smoothAngles;

}

}

public virtual bool BlockedWay ()
{
	return viewCollider.blockedPath;
}


public virtual void Vanishes ()
{
DestroyImmediate ( gameObject );
}


public virtual bool CanBeSpawned ( EnvironmentController curEnvironment )
{
bool canSpawn = false;
	// Awake sets spawned, so this only returns true for an actor that has not woken, such as a
	// prefab.
	if ( !spawned ) // actors would call this method on awake so it is avoiding duplicates
	{
		foreach ( ActorRoutine routine in routines )
		if ( routine.map == Application.loadedLevelName )
		if ( System.Convert.ToBoolean ( routine.ContainsSeason ( curEnvironment.curSeason ) ) )
		if ( System.Convert.ToBoolean ( routine.ContainsDayOfWeek ( curEnvironment.dayOfWeek ) ) )
		if ( routine.startsAt < curEnvironment.timePassed && routine.endsAt > curEnvironment.timePassed )
		{
			// now if the routine said true then we can set the way point	
			 canSpawn = true;		
		}
	}
	return canSpawn;
}

public virtual void SetRoutine ()
{
	// No hour check here, and the last matching routine wins when several fit the map, season and
	// day.
	foreach ( ActorRoutine routine in routines )
		if ( routine.map == Application.loadedLevelName )
		if ( System.Convert.ToBoolean ( routine.ContainsSeason ( EnvironmentController.single.curSeason ) ) )
		if ( System.Convert.ToBoolean ( routine.ContainsDayOfWeek ( EnvironmentController.single.dayOfWeek ) ) )
		currentRoutine = routine;
	
}

}
