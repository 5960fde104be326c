// Stand-in for the Unity engine's UI: RectTransform (a Transform with a size; anchoredPosition is the local x, y).
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>The rectangle in local space, centred on the pivot.</summary>
        public Rect rect
        {
            get { return new Rect(-m_SizeDelta.x / 2f, -m_SizeDelta.y / 2f, m_SizeDelta.x, m_SizeDelta.y); }
        }

        internal override void OnCopiedFrom(Component original, Func<object, object> remap)
        {
            if (original is RectTransform r) m_SizeDelta = r.m_SizeDelta;
        }
    }
}
