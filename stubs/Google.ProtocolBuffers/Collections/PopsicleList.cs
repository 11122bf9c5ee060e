// Stand-in for the protobuf-csharp-port runtime (Google.ProtocolBuffers), written from its callers in this project.
namespace Google.ProtocolBuffers.Collections
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public interface IPopsicleList<T> : IList<T>
    {
        void Add(IEnumerable<T> collection);
    }

    /// <summary>
    /// A list that can be frozen once ("popsicle"): after MakeReadOnly every change throws. Null
    /// elements are refused, as a message cannot write them.
    /// </summary>
    public sealed class PopsicleList<T> : IPopsicleList<T>
    {
        private readonly List<T> items = new List<T>();
        private bool readOnly;

        public void MakeReadOnly()
        {
            readOnly = true;
        }

        public T this[int index]
        {
            get { return items[index]; }
            set
            {
                    CheckItem(value);
                items[index] = value;
            }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public bool IsReadOnly
        {
            get { return readOnly; }
        }

        public void Add(T item)
        {
            CheckItem(item);
            items.Add(item);
        }

        public void Add(IEnumerable<T> collection)
        {
            ThrowHelper.ThrowIfNull(collection, "collection");
            foreach (T item in collection)
            {
                Add(item);
            }
        }

        public void Insert(int index, T item)
        {
            CheckItem(item);
            items.Insert(index, item);
        }

        public bool Remove(T item)
        {
            CheckWritable();
            return items.Remove(item);
        }

        public void RemoveAt(int index)
        {
            CheckWritable();
            items.RemoveAt(index);
        }

        public void Clear()
        {
            CheckWritable();
            items.Clear();
        }

        public int IndexOf(T item)
        {
            return items.IndexOf(item);
        }

        public bool Contains(T item)
        {
            return items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        private void CheckItem(T item)
        {
            CheckWritable();
            ThrowHelper.ThrowIfNull(item, "item");
        }

        private void CheckWritable()
        {
            if (readOnly)
            {
                throw new NotSupportedException("The list is read-only.");
            }
        }
    }

    public static class Lists
    {
        public static IList<T> AsReadOnly<T>(IList<T> list)
        {
            return list.IsReadOnly ? list : new ReadOnlyCollection<T>(list);
        }
    }
}
