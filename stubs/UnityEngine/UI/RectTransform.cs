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

        internal override void OnCopiedFrom(Component original, Func<object, object> remap)
        {
            if (original is RectTransform r) m_SizeDelta = r.m_SizeDelta;
        }
    }
}
