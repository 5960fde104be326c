/*
 * Fills a friend row from a Relationship. The avatar and name come from its data, while likeness
 * and loveness are truncated to ints that say how many objects of each array to show, for example
 * 2.7 shows two.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class FriendBox : MonoBehaviour
{
	public Image avatar;
	public Text friendName;
	public GameObject[] likeness;
	public GameObject[] loveness;
	public int likenessCount;
	public int lovenessCount;

	public virtual void SetFriendBox (Relationship friend)
	{
		avatar.sprite = friend.GetData ().avatar;
		friendName.text = friend.GetData ().name;
		likenessCount = (int)friend.likeness;
		lovenessCount = (int)friend.loveness;
		SetLikenessAndLoveness ();
	}

	/// <summary>
	/// Both arrays are hidden first, so icons from a previously shown friend do not remain.
	/// </summary>
	public virtual void SetLikenessAndLoveness ()
	{
		foreach (var o in likeness) {
			o.SetActive (false);
		}
		foreach (var o in loveness) {
			o.SetActive (false);
		}
		for (var i = 0; i < likenessCount; i++) {
			likeness [i].SetActive (true);
		}
		for (var i = 0; i < lovenessCount; i++) {
			loveness [i].SetActive (true);
		}
	}
}
