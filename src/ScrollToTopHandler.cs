/*
 * Moves a ScrollRect to its top, vertical normalized position 1, on call and on every enable when
 * scrollOnEnable is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[System.Serializable]
public class ScrollToTopHandler : MonoBehaviour
{
	public ScrollRect scrollRect;
	public bool scrollOnEnable;

	public virtual void ScrollToTop ()
	{
		scrollRect.verticalNormalizedPosition = 1;
	}

	public virtual void OnEnable ()
	{
		if (scrollOnEnable) {
			this.ScrollToTop ();
		}
	}
}
