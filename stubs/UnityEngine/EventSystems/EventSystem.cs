// Stand-in for the Unity engine's UI: the EventSystem (current selection, pointer-over-UI as the host reports it).
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;

        GameObject m_CurrentSelected;
        bool m_SelectionGuard;

        /// <summary>
        /// The active event system. A scene without one gets one made on first use, so game code
        /// that asks for it does not fail when the host built no EventSystem object.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                EventSystem found = Find();
                if (found == null)
                {
                    var go = new GameObject("EventSystem");
                    found = go.AddComponent<EventSystem>();
                    s_Current = found;
                }
                return found;
            }
            set { s_Current = value; }
        }

        /// <summary>The active event system, or null if there is none (does not make one).</summary>
        internal static EventSystem Find()
        {
            if (s_Current != null && s_Current.isActiveAndEnabled) return s_Current;
            s_Current = FindObjectOfType<EventSystem>();
            return s_Current;
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public bool alreadySelecting
        {
            get { return m_SelectionGuard; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard) return;
            m_SelectionGuard = true;
            if (selected != m_CurrentSelected)
            {
                ExecuteEvents.Execute<IDeselectHandler>(m_CurrentSelected, pointer, (h, d) => h.OnDeselect(d));
                m_CurrentSelected = selected;
                ExecuteEvents.Execute<ISelectHandler>(m_CurrentSelected, pointer, (h, d) => h.OnSelect(d));
            }
            m_SelectionGuard = false;
        }

        /// <summary>True while the host reports the pointer over a UI object (UIInput.pointerOverUI).</summary>
        public bool IsPointerOverGameObject()
        {
            return UIInput.pointerOverUI;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (s_Current == null || !s_Current.isActiveAndEnabled) s_Current = this;
        }

        protected override void OnDisable()
        {
            if (s_Current == this) s_Current = null;
            base.OnDisable();
        }
    }
}
