/*
 * Spins the character customisation model while a rotate button is held. BeginRotate stores the
 * pointer and this button's direction, Update turns the model each frame, and EndRotate clears the
 * pointer, which stops the turning.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class RotateButton : MonoBehaviour
{
    PointerEventData pointer;
    public float thisButtonRotation;
    public float rotateDirection;

	// Update is called once per frame
	public virtual void Update () 
    {
        if (pointer == null)
            rotateDirection = 0;
        else
        {
            if (CharacterCustomization.single)
                CharacterCustomization.single.transform.Rotate(Vector3.up * rotateDirection * 45 * Time.deltaTime);
        }
    }

    public virtual void BeginRotate(BaseEventData data)
    {
        rotateDirection = thisButtonRotation;
        pointer = data as PointerEventData;
    }

    public virtual void EndRotate()
    {
        pointer = null;
    }
}
