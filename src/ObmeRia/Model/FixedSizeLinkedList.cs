using System;
using System.Collections.Generic;

namespace ObmeRia.Model
{
    /// <summary>
    /// List of at most maxSize entries, newest first; adding to a full list drops the oldest.
    /// </summary>
    [Serializable]
    public class FixedSizeLinkedList<T>
    {
        private readonly uint _maxSize;
        private readonly LinkedList<T> _list = new LinkedList<T>();

        public FixedSizeLinkedList(uint maxSize)
        {
            _maxSize = maxSize;
        }

        public void Add(T elem)
        {
            lock (_list)
            {
                _list.AddFirst(elem);
                while (_list.Count > _maxSize)
                    _list.RemoveLast();
            }
        }

        /// <summary>
        /// A copy of the entries, newest first.
        /// </summary>
        public LinkedList<T> Clone()
        {
            lock (_list)
            {
                return new LinkedList<T>(_list);
            }
        }
    }
}
