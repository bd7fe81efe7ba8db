using System;
using System.Collections.Generic;

namespace Fendavel.MSystemHlp.Container
{
    /// <summary>
    /// Items grouped by a key. Groups keep the order in which their first item came, items within a
    /// group the order in which they were added; a group with no items left is gone.
    /// </summary>
    public class GroupedList<TGroup, TItem> : ICloneable
    {
        private List<TGroup> _groups = new List<TGroup>();
        private Dictionary<TGroup, List<TItem>> _items = new Dictionary<TGroup, List<TItem>>();

        public GroupedList()
        {
        }

        /// <summary>Number of groups.</summary>
        public int Count
        {
            get { return _groups.Count; }
        }

        public void Add(TGroup group, TItem item)
        {
            List<TItem> list;
            if (!_items.TryGetValue(group, out list))
            {
                list = new List<TItem>();
                _items.Add(group, list);
                _groups.Add(group);
            }
            list.Add(item);
        }

        /// <summary>The items of the group (a copy), empty when there is no such group.</summary>
        public List<TItem> GetList(TGroup group)
        {
            List<TItem> list;
            return _items.TryGetValue(group, out list) ? new List<TItem>(list) : new List<TItem>();
        }

        /// <summary>The groups in the order in which they came.</summary>
        public List<TGroup> GetGroups()
        {
            return new List<TGroup>(_groups);
        }

        public void RemoveGroup(TGroup group)
        {
            if (_items.Remove(group))
                _groups.Remove(group);
        }

        public void RemoveAll()
        {
            _items.Clear();
            _groups.Clear();
        }

        /// <summary>A copy with its own groups and lists (the items themselves are shared).</summary>
        public virtual object Clone()
        {
            GroupedList<TGroup, TItem> copy = (GroupedList<TGroup, TItem>)MemberwiseClone();
            copy._groups = new List<TGroup>(_groups);
            copy._items = new Dictionary<TGroup, List<TItem>>();
            foreach (KeyValuePair<TGroup, List<TItem>> pair in _items)
                copy._items.Add(pair.Key, new List<TItem>(pair.Value));
            return copy;
        }
    }
}
