// Stand-in for the Unity engine's UI: ScrollRect (the scroll position kept as normalized values; onValueChanged when it moves).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        // Scrolled to the top left, where a list starts.
        [SerializeField] Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            set { SetNormalizedPosition(value); }
        }

        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            set { SetNormalizedPosition(new Vector2(m_NormalizedPosition.x, value)); }
        }

        void SetNormalizedPosition(Vector2 value)
        {
            if (m_NormalizedPosition == value) return;
            m_NormalizedPosition = value;
            if (m_OnValueChanged != null) m_OnValueChanged.Invoke(value);
        }

        internal override void OnCopiedFrom(Component original, Func<object, object> remap)
        {
            if (m_OnValueChanged != null) m_OnValueChanged.RemapListeners(remap);
        }
    }
}
