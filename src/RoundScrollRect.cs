/*
 * Snaps a horizontal scroll view to the nearest item stop when RoundValue is called. With evenly
 * spaced children, the stops sit at multiples of 1/(childCount − 1) in normalized position.
 * SmoothScroll then moves the view to the chosen stop over timeToScroll seconds. LateUpdate caches
 * the scroll position that SmoothScroll rounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class RoundScrollRect : MonoBehaviour
{
    public Vector2 normalizedPosition;
    public Transform itemsAreaTransform;
    public ScrollRect scrollRect;
    public float roundToMultipleOf;
    public float timeToScroll;
    public float targetValue;

    public virtual void LateUpdate()
    {
        // Read in LateUpdate so the cached value includes this frame's drag or inertia.
        normalizedPosition = scrollRect.normalizedPosition;
    }

    public virtual void GetChildCount()
    {
        // With n children the stops are 0, 1/(n−1), …, 1; five children give a step of 0.25.
        roundToMultipleOf = (1f / (itemsAreaTransform.childCount - 1));
    }

    public virtual void RoundValue()
    {
        GetChildCount();
        StartCoroutine(SmoothScroll());
    }

    public virtual IEnumerator SmoothScroll()
    {
        targetValue = RoundToMultipleOf(normalizedPosition.x);

        // The speed makes the move last timeToScroll seconds whatever the distance: 0.2 away with
        // 0.5 s gives 0.4 per second.
        float scrollSpeed = Mathf.Abs(scrollRect.normalizedPosition.x - targetValue) / timeToScroll;

        // MoveTowards lands exactly on the target, so the exact-equality loop ends; it steps its own
        // value, since the scroll position may not read back exactly what was set.
        float x = scrollRect.normalizedPosition.x;
        while (x != targetValue)
        {
            x = Mathf.MoveTowards(x, targetValue, (Time.deltaTime * scrollSpeed));
            scrollRect.normalizedPosition = new Vector2(x, scrollRect.normalizedPosition.y);

            yield return null;
        }
    }

    public virtual float RoundToMultipleOf(float valueToRound)
    {
        // Below half a step snaps to 0; at or past 1 snaps to 1.
        if (valueToRound < (roundToMultipleOf / 2))
            return (0);
        else if (valueToRound >= 1)
            return (1);
        else
        {
            // With a step of 0.25 and a value of 0.6, the remainder is 0.1, the lower stop 0.5 and
            // the upper 0.75. Distances of 0.1 and 0.15 pick 0.5, and a tie goes to the upper
            // stop.
            float remainder = valueToRound % roundToMultipleOf;
            float lowestMultiple = valueToRound - remainder;
            float highestMultiple = valueToRound + roundToMultipleOf - remainder;

            if (Mathf.Abs(valueToRound - highestMultiple) <= Mathf.Abs(valueToRound - lowestMultiple))
                return (highestMultiple);
            else
                return (lowestMultiple);
        }
    }
}
