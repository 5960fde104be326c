// Stand-in for the Unity engine's UI: ToggleGroup (switching one toggle on switches the others off).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        /// <summary>The group's members: the active, enabled toggles whose group is this one.</summary>
        List<Toggle> Members()
        {
            var members = new List<Toggle>();
            foreach (Object o in FindObjectsOfType(typeof(Toggle)))
            {
                var t = (Toggle)o;
                if (t.group == this && t.IsActive()) members.Add(t);
            }
            return members;
        }

        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in Members())
            {
                if (t == toggle) continue;
                t.isOn = false;
            }
        }

        public bool AnyTogglesOn()
        {
            return Members().Any(t => t.isOn);
        }

        public void SetAllTogglesOff()
        {
            bool oldAllowSwitchOff = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (Toggle t in Members()) t.isOn = false;
            m_AllowSwitchOff = oldAllowSwitchOff;
        }
    }
}
