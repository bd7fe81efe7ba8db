using System.Collections.Generic;
using System.ComponentModel;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// One node of a check-box tree (the country selection of the hotspot settings): a name, the
    /// data it stands for, its children and a three-state check. Checking a node checks all its
    /// children; a parent shows true when all its children are checked, false when none is, and null
    /// otherwise. Initialize links the children to their parents once the tree is built.
    /// </summary>
    public class TreeViewModel : INotifyPropertyChanged
    {
        private bool? _isChecked = false;
        private TreeViewModel _parent;

        public TreeViewModel(string name, object data)
        {
            Name = name;
            Data = data;
            Children = new List<TreeViewModel>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; private set; }

        public object Data { get; private set; }

        public List<TreeViewModel> Children { get; set; }

        public bool? IsChecked
        {
            get { return _isChecked; }
            set { SetIsChecked(value, true, true); }
        }

        /// <summary>Sets the parent of every node below this one.</summary>
        public void Initialize()
        {
            foreach (TreeViewModel child in Children)
            {
                child._parent = this;
                child.Initialize();
            }
        }

        private void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            if (value == _isChecked)
                return;

            _isChecked = value;

            if (updateChildren && _isChecked.HasValue)
            {
                foreach (TreeViewModel child in Children)
                    child.SetIsChecked(_isChecked, true, false);
            }

            if (updateParent && _parent != null)
                _parent.VerifyCheckState();

            OnPropertyChanged("IsChecked");
        }

        private void VerifyCheckState()
        {
            bool? state = null;
            for (int i = 0; i < Children.Count; ++i)
            {
                bool? current = Children[i].IsChecked;
                if (i == 0)
                {
                    state = current;
                }
                else if (state != current)
                {
                    state = null;
                    break;
                }
            }
            SetIsChecked(state, false, true);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
