/*
 * Attaches an ItemIndex value, set in the Inspector, to a GameObject.
 */
using UnityEngine;

public class ItemId : MonoBehaviour
{
    public ItemIndex itemId;
}
