// Small working replacement for UnityScript's Array, with the members the older spline scripts
// call: a growable list of objects that converts to a typed array.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array
    {
        readonly List<object> items = new List<object>();

        public Array() { }
        public Array(ICollection collection)
        {
            foreach (object item in collection)
                items.Add(item);
        }

        public int length { get { return items.Count; } }
        public object this[int index] { get { return items[index]; } set { items[index] = value; } }

        public void push(object item) { items.Add(item); }

        public System.Array ToBuiltin(System.Type type)
        {
            System.Array result = System.Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++)
                result.SetValue(items[i], i);
            return result;
        }
    }
}
