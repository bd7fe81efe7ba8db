using System;
using System.Collections.Generic;

namespace Fendavel.MSystemHlp.Container
{
    /// <summary>
    /// A queue ordered by priority: the lowest priority value comes out first, items of equal
    /// priority in the order they were enqueued. Not thread safe; its users lock around it.
    /// </summary>
    public class PriorityQueue<TPrio, TValue>
    {
        private readonly SortedDictionary<TPrio, LinkedList<TValue>> _queues = new SortedDictionary<TPrio, LinkedList<TValue>>();
        private int _count;

        public int Count
        {
            get { return _count; }
        }

        public void Enqueue(TPrio priority, TValue value)
        {
            LinkedList<TValue> list;
            if (!_queues.TryGetValue(priority, out list))
            {
                list = new LinkedList<TValue>();
                _queues.Add(priority, list);
            }
            list.AddLast(value);
            _count++;
        }

        /// <summary>The first item without removing it; default (null) when the queue is empty.</summary>
        public TValue Peek()
        {
            foreach (KeyValuePair<TPrio, LinkedList<TValue>> pair in _queues)
                return pair.Value.First.Value;
            return default(TValue);
        }

        /// <summary>Removes and returns the first item; default (null) when the queue is empty.</summary>
        public TValue Dequeue()
        {
            foreach (KeyValuePair<TPrio, LinkedList<TValue>> pair in _queues)
            {
                TValue value = pair.Value.First.Value;
                pair.Value.RemoveFirst();
                if (pair.Value.Count == 0)
                    _queues.Remove(pair.Key);
                _count--;
                return value;
            }
            return default(TValue);
        }

        /// <summary>Removes the first occurrence of value; returns whether it was found.</summary>
        public bool Remove(TValue value)
        {
            EqualityComparer<TValue> comparer = EqualityComparer<TValue>.Default;
            foreach (KeyValuePair<TPrio, LinkedList<TValue>> pair in _queues)
            {
                for (LinkedListNode<TValue> node = pair.Value.First; node != null; node = node.Next)
                {
                    if (comparer.Equals(node.Value, value))
                    {
                        pair.Value.Remove(node);
                        if (pair.Value.Count == 0)
                            _queues.Remove(pair.Key);
                        _count--;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>All items in the order they would be dequeued (a copy).</summary>
        public List<TValue> ToList()
        {
            List<TValue> all = new List<TValue>(_count);
            foreach (LinkedList<TValue> list in _queues.Values)
                all.AddRange(list);
            return all;
        }
    }
}
