/*
 * Lists one box per relationship when the window is enabled and hides them when it is disabled.
 * Boxes are taken from friendBoxPool before any new one is instantiated from the friendBox prefab.
 * Each box shows its Relationship through FriendBox.SetFriendBox.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class RelationshipsWindow : MonoBehaviour
{
    public GameObject friendBox;
    public List<GameObject> activeFriendBoxes = new List<GameObject>();
    public List<GameObject> friendBoxPool = new List<GameObject>();
    public Transform friendBoxParent;

    public virtual void OnEnable()
    {
        SpawnFriendBoxes();
    }

    public virtual void OnDisable()
    {
        DestroyFriendBoxes();
    }

    public virtual void SpawnFriendBoxes()
    {
        foreach (Relationship friend in RelationshipManager.single.relationships)
        {
            SpawnFriendBox(friend);
        }
    }

    public virtual void SpawnFriendBox(Relationship friend)
    {
        GameObject newFriendBox = null;

        if (friendBoxPool.Count > 0)
        {
            // The first pooled box is reused and removed from the pool, so it is never handed out
            // twice.
            newFriendBox = friendBoxPool[0];
            friendBoxPool[0].SetActive(true);
            friendBoxPool.RemoveAt(0);
        }
        else
        {
            newFriendBox = Instantiate(friendBox);
        }

        activeFriendBoxes.Add(newFriendBox);
        // Passing false keeps the prefab's local layout values under the UI parent.
        newFriendBox.transform.SetParent(friendBoxParent, false);

        // Moving each box last keeps the display order the same as the relationships list.
        newFriendBox.transform.SetAsLastSibling();

        newFriendBox.GetComponent<FriendBox>().SetFriendBox(friend);
    }

    public virtual void DestroyFriendBoxes()
    {
        foreach (GameObject box in activeFriendBoxes)
        {
            DestroyFriendBox(box);
        }

        // Cleared after the loop, because the list cannot change while foreach is walking it.
        activeFriendBoxes.Clear();
    }

    public virtual void DestroyFriendBox(GameObject box)
    {
        // Disabled boxes stay parented and are only stored for reuse.
        box.SetActive(false);
        friendBoxPool.Add(box);
    }
}
