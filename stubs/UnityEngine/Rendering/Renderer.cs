// Stand-in for the Unity engine: renderers holding materials and an enabled flag (nothing is drawn).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool isEnabled = true;
        Material[] slots = new Material[0];
        // True for a slot that already holds this renderer's own copy of the material.
        bool[] owned = new bool[0];

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public Material sharedMaterial
        {
            get { return slots.Length > 0 ? slots[0] : null; }
            set { SetSlot0(value); }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])slots.Clone(); }
            set
            {
                slots = value != null ? (Material[])value.Clone() : new Material[0];
                owned = new bool[slots.Length];
            }
        }

        /// <summary>The renderer's own copy of its first material, made on first access (as the engine does).</summary>
        public Material material
        {
            get
            {
                if (slots.Length == 0) SetSlot0(new Material((Shader)null) { name = "Default-Material" });
                return Own(0);
            }
            set { SetSlot0(value); }
        }

        /// <summary>The renderer's own copies of all its materials.</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < slots.Length; i++) Own(i);
                return (Material[])slots.Clone();
            }
            set { sharedMaterials = value; }
        }

        void SetSlot0(Material value)
        {
            if (slots.Length == 0)
            {
                slots = new Material[1];
                owned = new bool[1];
            }
            slots[0] = value;
            owned[0] = false;
        }

        Material Own(int index)
        {
            if (!owned[index] && slots[index] != null)
            {
                slots[index] = new Material(slots[index]) { name = slots[index].name + " (Instance)" };
                owned[index] = true;
            }
            return slots[index];
        }

        internal override void OnCopiedFrom(Component original, Func<object, object> remap)
        {
            // The copy shares the original's materials until it asks for its own.
            owned = new bool[slots.Length];
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }
}
