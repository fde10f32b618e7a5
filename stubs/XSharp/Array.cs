// Stand-in for the X# runtime's ARRAY type (XSharp.__Array): a growable list of usuals, indexed from 0
// in compiled code (the X# compiler subtracts 1 from VO's 1-based indices).
using System;
using System.Collections;
using System.Collections.Generic;

namespace XSharp
{
    public class __Array : IIndexer, IEnumerable<__Usual>
    {
        internal readonly List<__Usual> Items;

        public __Array()
        {
            Items = new List<__Usual>();
        }

        /// <summary>An array of the given elements.</summary>
        public __Array(params __Usual[] elements)
        {
            Items = new List<__Usual>(elements ?? Array.Empty<__Usual>());
        }

        /// <summary>An array of the given length, every element NIL.</summary>
        public static __Array Create(int length)
        {
            var a = new __Array();
            a.Resize(length);
            return a;
        }

        public __Array(IEnumerable<__Usual> elements)
        {
            Items = new List<__Usual>(elements ?? Array.Empty<__Usual>());
        }

        public __Array(object[] elements)
        {
            Items = new List<__Usual>();
            if (elements != null)
                foreach (object o in elements)
                    Items.Add(new __Usual(o));
        }

        public int Length => Items.Count;
        public int Count => Items.Count;

        public __Usual this[int index]
        {
            get => Items[index];
            set => Items[index] = value;
        }

        public __Usual this[uint index]
        {
            get => Items[(int)index];
            set => Items[(int)index] = value;
        }

        public __Usual this[long index]
        {
            get => Items[(int)index];
            set => Items[(int)index] = value;
        }

        public __Usual this[int index, int index2]
        {
            get => Items[index][index2];
            set
            {
                __Usual inner = Items[index];
                inner[index2] = value;
            }
        }

        public void Add(__Usual value) => Items.Add(value);
        public void Insert(int index, __Usual value) => Items.Insert(index, value);
        public void RemoveAt(int index) => Items.RemoveAt(index);

        internal void Resize(int length)
        {
            if (length < Items.Count)
                Items.RemoveRange(length, Items.Count - length);
            while (Items.Count < length)
                Items.Add(__Usual._NIL);
        }

        public __Array Clone()
        {
            var copy = new __Array();
            foreach (__Usual u in Items)
                copy.Items.Add(u.Value is __Array inner ? inner.Clone() : u);
            return copy;
        }

        public IEnumerator<__Usual> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => Items.GetEnumerator();

        public override string ToString() => "{[" + Items.Count + "]}";
    }

    /// <summary>An object indexed like an array (0-based in compiled code).</summary>
    public interface IIndexer
    {
        __Usual this[int index] { get; set; }
    }

    /// <summary>An object indexed by name.</summary>
    public interface INamedIndexer
    {
        __Usual this[string name] { get; set; }
    }
}
