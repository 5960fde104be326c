// Stand-in for the Unity engine's UI: InputField (text kept and shown in its text component; onValueChanged, onEndEdit).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] protected string m_Text = string.Empty;

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; UpdateLabel(); }
        }

        /// <summary>
        /// Nothing in this stub raises onEndEdit, which Unity invokes when editing ends.
        /// </summary>
        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
        }

        /// <summary>Setting it shows it in textComponent and raises onValueChanged if it changed.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                // Unity also cuts the value to characterLimit and applies the content type's
                // validation; this stub keeps the string as given, with null becoming empty.
                string newText = value ?? string.Empty;
                if (m_Text == newText) return;
                m_Text = newText;
                UpdateLabel();
                if (m_OnValueChanged != null) m_OnValueChanged.Invoke(m_Text);
            }
        }

        void UpdateLabel()
        {
            if (m_TextComponent != null) m_TextComponent.text = m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateLabel();
        }

        internal override void OnCopiedFrom(Component original, Func<object, object> remap)
        {
            if (m_OnEndEdit != null) m_OnEndEdit.RemapListeners(remap);
            if (m_OnValueChanged != null) m_OnValueChanged.RemapListeners(remap);
        }
    }
}
