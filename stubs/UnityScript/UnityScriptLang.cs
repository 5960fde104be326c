// Stand-in for the UnityScript.Lang runtime library (the JavaScript-port helpers that the game's converted scripts call).
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    /// <summary>UnityScript's growable untyped array.</summary>
    public class Array : IEnumerable
    {
        readonly List<object> items = new List<object>();

        public Array()
        {
        }

        public Array(params object[] items)
        {
            if (items != null) this.items.AddRange(items);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public static class Extensions
    {
        public static int get_length(string s)
        {
            return s.Length;
        }
    }

    public static class UnityRuntimeServices
    {
        /// <summary>Enumerates whatever UnityScript's for-in loop would: a string's characters, a Transform's children, any IEnumerable.</summary>
        public static IEnumerator GetEnumerator(object obj)
        {
            if (obj == null) return new object[0].GetEnumerator();
            if (obj is IEnumerator e) return e;
            if (obj is IEnumerable en) return en.GetEnumerator();
            return new[] { obj }.GetEnumerator();
        }

        /// <summary>Writes a changed loop variable back into the collection: nothing to do for these collections.</summary>
        public static void Update(IEnumerator e, object newValue)
        {
        }
    }
}
