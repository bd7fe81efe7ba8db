/*
 * A control that locates a ListBox named "ctr_listbox" in its template and routes that list's
 * selection, click, key and wheel events into one bound Command. When the control loads it looks
 * up the inner list and hooks its events. If the list is not yet there, it retries on each layout
 * pass until it appears. Selection changes keep the items' isSelected flags and SelectedItem in
 * step. Clicks and Space/Return run Command for the selected item, the wheel scrolls one line at a
 * time, and the Wlan sort type adds fixed sort keys to the list's default view. Unloaded unhooks
 * the inner list and Dispose unhooks the control itself.
 */
using ObmeRia.MView.DatabindingHelper;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace ObmeRia.View.Helper
{
    public class OMListBox : Control, System.IDisposable
    {
        /// <summary>
        /// No property-changed callback is registered, so setting this value runs no logic in this
        /// class.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty
          = DependencyProperty.Register(
              nameof(ItemsSource),
              typeof(IEnumerable),
              typeof(OMListBox));

        public IEnumerable ItemsSource
        {
            get
            {
                return (IEnumerable)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }


        public static readonly DependencyProperty ItemsSourceAdapterProperty
         = DependencyProperty.Register(
             nameof(ItemsSourceAdapter),
             typeof(IEnumerable),
             typeof(OMListBox));

        public IEnumerable ItemsSourceAdapter
        {
            get
            {
                return (IEnumerable)GetValue(ItemsSourceAdapterProperty);
            }
            set
            {
                SetValue(ItemsSourceAdapterProperty, value);
            }
        }


        /// <summary>
        /// Set to false in the constructor and again at the end of each command run that gets past
        /// the settings-item check.
        /// </summary>
        public static readonly DependencyProperty IsTakeningInputProperty
         = DependencyProperty.Register(
             nameof(IsTakeningInput),
             typeof(bool),
             typeof(OMListBox));

        public bool IsTakeningInput
        {
            get
            {
                return (bool)GetValue(IsTakeningInputProperty);
            }
            set
            {
                SetValue(IsTakeningInputProperty, value);
            }
        }


        /// <summary>
        /// Read once, when the inner list's events are registered, so a later change does not
        /// re-sort an already hooked list. With no metadata, the default is none (0).
        /// </summary>
        public static readonly DependencyProperty SortDescriptionTypeProperty
        = DependencyProperty.Register(
            nameof(SortDescriptionType),
            typeof(SortDescriptionTypes),
            typeof(OMListBox));

        public SortDescriptionTypes SortDescriptionType
        {
            get
            {
                return (SortDescriptionTypes)GetValue(SortDescriptionTypeProperty);
            }
            set
            {
                SetValue(SortDescriptionTypeProperty, value);
            }
        }


        /// <summary>
        /// Registered under the name "ListBoxProperty". Holds the template's inner list after
        /// Loaded or LayoutUpdated finds it, or null while the lookup fails.
        /// </summary>
        public static readonly DependencyProperty ListBoxProperty
        = DependencyProperty.Register(
            "ListBoxProperty",
            typeof(ListBox),
            typeof(OMListBox));

        public ListBox ListBox
        {
            get
            {
                return (ListBox)GetValue(ListBoxProperty);
            }
            set
            {
                SetValue(ListBoxProperty, value);
            }
        }


        /// <summary>
        /// Written only from ListBox_SelectionChanged. Selecting a disabled settings item leaves it
        /// at its previous value.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty
        = DependencyProperty.Register(
            nameof(SelectedItem),
            typeof(object),
            typeof(OMListBox));

        public object SelectedItem
        {
            get
            {
                return GetValue(SelectedItemProperty);
            }
            set
            {
                SetValue(SelectedItemProperty, value);
            }
        }


        /// <summary>
        /// In both places it runs, the parameter passed is the inner ListBox. CanExecute is not
        /// checked before Execute.
        /// </summary>
        public static DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command),
            typeof(ICommand),
            typeof(OMListBox));

        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                SetValue(CommandProperty, value);
            }
        }


        /// <summary>
        /// Only Wlan changes behaviour, in AddSortDescription. Every other value leaves the view
        /// unsorted by this control.
        /// </summary>
        public enum SortDescriptionTypes
        {
            none = 0,
            Menu = 1,
            Wlan = 2,
            NetwokDevices = 3
        }

        /// <summary>
        /// Null until the template lookup succeeds, and reset to null on Unloaded so the next
        /// Loaded looks it up again.
        /// </summary>
        private ListBox ctrListBox = null;

        /// <summary>
        /// The last enabled settings item whose isSelected flag was set to true. It is remembered
        /// so the flag can be cleared when the selection moves or is cleared.
        /// </summary>
        private OM2BaseListItem LastValidSelection { get; set; }

        /// <summary>
        /// Both preview right-button events go to the same handler, which marks them handled, so
        /// right clicks never reach the inner list.
        /// </summary>
        public OMListBox() : base()
        {
            Loaded += OMListBox_Loaded;
            Unloaded += OMListBox_Unloaded;
            IsTakeningInput = false;
            PreviewMouseRightButtonDown += OMListBox_PreviewMouseRightButtonDown;
            PreviewMouseRightButtonUp += OMListBox_PreviewMouseRightButtonDown;
            Focusable = false;
        }

      

        /// <summary>
        /// Detaches the four inner-list handlers that RegisterEventsFroChildListBox attached.
        /// LastValidSelection is kept across an unload and reload.
        /// </summary>
        private void OMListBox_Unloaded(object sender, RoutedEventArgs e)
        {
            if (ctrListBox != null)
            {
                ctrListBox.SelectionChanged -= ListBox_SelectionChanged;
                ctrListBox.PreviewMouseLeftButtonUp -= ctrListBox_PreviewMouseLeftButtonUp;
                ctrListBox.PreviewKeyDown -= CtrListBox_PreviewKeyDown;
                ctrListBox.PreviewMouseWheel -= CtrListBox_PreviewMouseWheel;
            }
            this.ctrListBox = null;
        }

        private void OMListBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

        }

        /// <summary>
        /// Marking the event handled stops the tunnelling right-button event before it reaches any
        /// child.
        /// </summary>
        private void OMListBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// If the template does not yet contain the list, it subscribes to LayoutUpdated and forces
        /// a layout pass so the lookup is retried.
        /// </summary>
        private void OMListBox_Loaded(object sender, RoutedEventArgs e)
        {
            this.ctrListBox = (ListBox)Template.FindName("ctr_listbox", this);
            ListBox = this.ctrListBox;
            if (this.ctrListBox != null)
            {
                RegisterEventsFroChildListBox();
            }
            else
            {
                this.LayoutUpdated += OMListBox_LayoutUpdated;
                this.UpdateLayout();
            }
        }

        /// <summary>
        /// Runs after every layout pass while subscribed. It unsubscribes on the first pass after
        /// the list has been found, not on the pass that finds it.
        /// </summary>
        private void OMListBox_LayoutUpdated(object sender, System.EventArgs e)
        {
            if (this.ctrListBox != null)
            {
                this.LayoutUpdated -= OMListBox_LayoutUpdated;
                return;
            }
            this.ctrListBox = (ListBox)Template.FindName("ctr_listbox", this);
            ListBox = this.ctrListBox;
            if (this.ctrListBox != null)
            {
                RegisterEventsFroChildListBox();
            }
        }

        /// <summary>
        /// Each handler is removed before it is added, so repeated calls, such as Loaded followed
        /// by LayoutUpdated or a reload, never subscribe twice.
        /// </summary>
        private void RegisterEventsFroChildListBox()
        {
            AddSortDescription(this.ctrListBox);
            this.ctrListBox.SelectionChanged -= ListBox_SelectionChanged;
            this.ctrListBox.SelectionChanged += ListBox_SelectionChanged;
            this.ctrListBox.PreviewMouseLeftButtonUp -= ctrListBox_PreviewMouseLeftButtonUp;
            this.ctrListBox.PreviewMouseLeftButtonUp += ctrListBox_PreviewMouseLeftButtonUp;
            this.ctrListBox.PreviewKeyDown -= CtrListBox_PreviewKeyDown;
            this.ctrListBox.PreviewKeyDown += CtrListBox_PreviewKeyDown;
            this.ctrListBox.PreviewMouseWheel -= CtrListBox_PreviewMouseWheel;
            this.ctrListBox.PreviewMouseWheel += CtrListBox_PreviewMouseWheel;
        }

        /// <summary>
        /// The ScrollViewer is found once and cached in the list's Tag. Each wheel event scrolls
        /// exactly one line, whatever its size: a delta of -120 or -360 both give one LineDown.
        /// Marking the event handled stops the default wheel scrolling. If Tag already holds
        /// something other than a ScrollViewer, the event passes through untouched.
        /// </summary>
        private void CtrListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ListBox lb = sender as ListBox;
            if (lb != null)
            {
                if (lb.Tag == null)
                {
                    lb.Tag = GetDescendantByType(lb, typeof(ScrollViewer)) as ScrollViewer;
                }
                ScrollViewer sv = lb.Tag as ScrollViewer;
                if (sv != null)
                {
                    if (e.Delta < 0)
                    {
                        sv.LineDown();
                    }
                    else
                    {
                        sv.LineUp();
                    }
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Depth-first search that returns the first element whose runtime type equals the given
        /// type exactly; subclasses do not match. ApplyTemplate is called so template children
        /// exist before they are counted.
        /// </summary>
        public static Visual GetDescendantByType(Visual element, System.Type type)
        {
            if (element == null) return null;
            if (element.GetType() == type) return element;
            Visual foundElement = null;
            if (element is FrameworkElement)
                (element as FrameworkElement).ApplyTemplate();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
                foundElement = GetDescendantByType(visual, type);
                if (foundElement != null)
                    break;
            }
            return foundElement;
        }

        /// <summary>
        /// If nothing is selected and the key came from an item container, that item is selected
        /// first. This raises SelectionChanged synchronously before the command step runs. The key
        /// event itself is not marked handled.
        /// </summary>
        private void CtrListBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.Return)
            {
                ListBox lb = sender as ListBox;
                ListBoxItem lbi = e.OriginalSource as ListBoxItem;
                if (lb != null && lb.SelectedItem == null && lbi != null)
                {
                    int index = lb.ItemContainerGenerator.IndexFromContainer(lbi);
                    lb.SelectedIndex = index;
                }
                ExecuteCommandForSelectedItemInListBox(lb);
            }
        }

        /// <summary>
        /// Maintains isSelected on the wrapped items and mirrors the selection into SelectedItem.
        /// It runs Command only for enabled settings items.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox;
            MViewType<OM2ListItemSettings> lastSelectedItem = null;
            // A negative index means the selection was cleared, so the remembered item loses its
            // flag.
            if (lb != null && lb.SelectedIndex < 0)
            {
                if (this.LastValidSelection != null)
                {
                    this.LastValidSelection.isSelected = false;
                }
            }
            if (lb != null && lb.SelectedItem != null)
            {
                MViewType<OM2ListItemSettings> item = lb.SelectedItem as MViewType<OM2ListItemSettings>;
                if (e.RemovedItems.Count > 0)
                {
                    // RemovedItems[0] is the item the list had selected before this change, if
                    // there was one.
                    lastSelectedItem = e.RemovedItems[0] as MViewType<OM2ListItemSettings>;
                }
                else
                {
                    lastSelectedItem = null;
                }

                if (item != null)
                {
                    OM2BaseListItem obj = item.Value;
                    if (obj != null)
                    {
                        // A disabled item stays selected in the inner list but gets no flag, no
                        // SelectedItem update and no command.
                        if (obj.isEnabled)
                        {
                            obj.isSelected = true;
                            SetValue(SelectedItemProperty, lb.SelectedItem);
                            if (lastSelectedItem != null)
                            {
                                OM2BaseListItem lastval = lastSelectedItem.Value;
                                if (lastval != null)
                                {
                                    lastval.isSelected = false;
                                    // Also clears LastValidSelection when it differs from both the
                                    // removed item and the new one, so at most one item keeps the
                                    // flag.
                                    if (this.LastValidSelection != null && this.LastValidSelection != obj)
                                    {
                                        this.LastValidSelection.isSelected = false;
                                    }

                                }
                                this.LastValidSelection = obj;
                            }
                            else
                            {
                                this.LastValidSelection = obj;
                            }
                            if (Command != null)
                            {
                                // Selecting an enabled settings item runs Command immediately,
                                // which is why the click and key path skips these items.
                                Command.Execute(sender);
                            }
                        }
                    }
                }
                else
                {
                    // Items that are not settings wrappers are mirrored into SelectedItem without
                    // running Command.
                    SetValue(SelectedItemProperty, lb.SelectedItem);
                }
            }
        }

        /// <summary>
        /// Walks up the visual tree from the given object. It returns the nearest ancestor, or the
        /// object itself, of type T, or null if there is none.
        /// </summary>
        private T GetVisualParent<T>(object childObject) where T : Visual
        {
            DependencyObject child = childObject as DependencyObject;
            while ((child != null) && !(child is T))
            {
                child = VisualTreeHelper.GetParent(child);
            }
            return child as T;
        }

        /// <summary>
        /// Returns true when Command exists and something is selected, even if a disabled item
        /// meant Command was not executed. Settings items return false early, because their command
        /// already runs from ListBox_SelectionChanged; that early return also skips resetting
        /// IsTakeningInput. The settings check compares exact types, so a subclass would not return
        /// early.
        /// </summary>
        private bool ExecuteCommandForSelectedItemInListBox(ListBox lb)
        {
            MViewType<OM2ListItem> selectedItem = null;
            IOM2ListItem itemVal = null;
            bool itemFound = false;
            if (lb != null && lb.SelectedItem != null)
            {
                selectedItem = lb.SelectedItem as MViewType<OM2ListItem>;
                if (lb.SelectedItem.GetType() == typeof(MViewType<OM2ListItemSettings>))
                {
                    return itemFound;
                }
            }
            if (selectedItem != null)
            {
                itemVal = selectedItem.Value;
            }
            if (Command != null && lb.SelectedItem != null)
            {
                // Items that are not MViewType<OM2ListItem> have no value to check, so Command
                // runs for them whatever their state.
                if (itemVal == null)
                {
                    Command.Execute(lb);
                }
                else
                {
                    if (itemVal.isEnabled)
                    {
                        Command.Execute(lb);
                    }
                }
                itemFound = true;
            }
            IsTakeningInput = false;
            return itemFound;
        }

        private void ctrListBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ListBox lb = sender as ListBox;
            // Clicks outside any item container, such as on the scrollbar or empty space, run
            // nothing.
            DependencyObject source = e.OriginalSource as DependencyObject;
            if (lb != null && (source == null || ItemsControl.ContainerFromElement(lb, source) == null))
            {
                return;
            }
            // A true result marks the click handled, so the left-button-up goes no further.
            if (ExecuteCommandForSelectedItemInListBox(lb))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sorting is applied only when the list already has an ItemsSource at the moment its
        /// events are hooked.
        /// </summary>
        private void AddSortDescription(ListBox lb)
        {
            if (lb.ItemsSource != null)
            {
                SortDescriptionTypes tmpSortDesc = this.SortDescriptionType;
                if (tmpSortDesc == SortDescriptionTypes.Wlan)
                {
                    AddSortDescriptionForWlan(lb);
                }
            }
        }

        private void AddSortDescriptionForWlan(ListBox lb)
        {
            if (lb != null)
            {
                // GetDefaultView returns one shared view per collection, so these sort keys also
                // affect any other control bound to the same default view.
                CollectionView dataView = (CollectionView)CollectionViewSource.GetDefaultView(lb.ItemsSource);
                if (dataView != null && dataView.SortDescriptions != null)
                {
                    // Adding keys only when none exist keeps a reload from duplicating them. It
                    // also means any sort already set by others is left as is.
                    if (dataView.SortDescriptions.Count == 0)
                    {
                        // DeferRefresh delays re-sorting until all seven keys are added, giving
                        // one refresh instead of seven.
                        using (dataView.DeferRefresh())
                        {
                            // The first key is the primary sort and each later key breaks ties.
                            // Two entries with equal ConnState and orderPrio are ordered by
                            // IsWlanProfile_no_HotSpot, with true before false because the order
                            // is descending.
                            dataView.SortDescriptions.Add(new SortDescription("Value.Connection.ConnState", ListSortDirection.Ascending));
                            dataView.SortDescriptions.Add(new SortDescription("Value.orderPrio", ListSortDirection.Descending));
                            dataView.SortDescriptions.Add(new SortDescription("Value.Connection.IsWlanProfile_no_HotSpot", ListSortDirection.Descending));
                            dataView.SortDescriptions.Add(new SortDescription("Value.Connection.IsBrirenixFree", ListSortDirection.Descending));
                            dataView.SortDescriptions.Add(new SortDescription("Value.Connection.IsHotSpot", ListSortDirection.Descending));
                            dataView.SortDescriptions.Add(new SortDescription("Value.Connection.HotSpotType", ListSortDirection.Ascending));
                            dataView.SortDescriptions.Add(new SortDescription("Value.Connection.RssiPercent", ListSortDirection.Descending));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the handlers attached in the constructor. The inner list's handlers are
        /// removed by OMListBox_Unloaded.
        /// </summary>
        public void Dispose()
        {
            this.Loaded -= OMListBox_Loaded;
            this.Unloaded -= OMListBox_Unloaded;
            this.PreviewMouseRightButtonDown -= OMListBox_PreviewMouseRightButtonDown;
            this.PreviewMouseRightButtonUp -= OMListBox_PreviewMouseRightButtonDown;
        }
    }
}
