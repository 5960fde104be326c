/*
 * Tracks per-NPC relationship scores as a list of Relationship entries, each holding an NPC id
 * with likeness and loveness values. The Add methods update the matching entry, or for an unseen
 * id append a new one seeded with half the amount. Lookups scan the list linearly.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Relationship {
	public int npcId;
	public float likeness;
	public float loveness;

	public Relationship(int newNpcId, float startingLikeness, float startingLoveness){
		npcId = newNpcId;
		likeness = startingLikeness;
		loveness = startingLoveness;
	}

	public virtual NPCData GetData (){
		return Database.GetNPC(npcId);
	}
}


[System.Serializable]
public class RelationshipManager : MonoBehaviour {
	[System.NonSerializedAttribute]
	public static RelationshipManager single;

	public List<Relationship> relationships;

	public RelationshipManager ()
	{
		this.relationships = new List<Relationship>();
	}

	public virtual void Awake () {
		// Only the first instance is stored in single; later instances stay alive but are not
		// registered.
		if(RelationshipManager.single == null)
			single = this;
	}

	public virtual void AddLikeness(int npcId, float likenessCount){
		foreach (Relationship friend in relationships) {
			if(friend.npcId == npcId){
				friend.likeness += likenessCount;
				return;
			}
		}
		// First contact counts half: AddLikeness(7, 10) on an unknown id creates an entry with
		// likeness 5 and loveness 0, and a second call then adds the full 10.
		relationships.Add( new Relationship(npcId, likenessCount/2,0) );
	}

	public virtual void AddLoveness(int npcId, float lovenessCount){
		foreach (Relationship friend in relationships) {
			if(friend.npcId == npcId){
				friend.loveness += lovenessCount;
				return;
			}
		}
		relationships.Add( new Relationship(npcId,0,lovenessCount/2));
	}

	public virtual Relationship SearchFriend(int npcId){
		foreach (Relationship friend in relationships) {
			if(friend.npcId == npcId){
				return friend;
			}
		}
		return null;
	}

	/// <summary>
	/// SearchFriend returns null for an NPC never added; both fetches count such a friend as 0.
	/// </summary>
	public virtual float FetchLoveness(int npcId){
		return SearchFriend(npcId)?.loveness ?? 0;
	}

	public virtual float FetchLikeness(int npcId){
		return SearchFriend(npcId)?.likeness ?? 0;
	}
}
