/*
 * A WPF ListView for GridView layouts that sorts its items' default collection view when a
 * SortableGridViewColumn header is clicked, and shows an up or down header template on the sorted
 * column. On first load it can swap in one of two alternative views, removes columns marked
 * invisible and applies the column flagged as default sort. Header clicks, SortByColumn and the
 * load step all build sort descriptions through SortList and share the current column, previous
 * column and direction fields. Bindable properties let a view model scroll to an item, switch the
 * view alternative or reapply the last sort.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ObmeRia.MView.DatabindingHelper;

namespace ObmeRia.View.Controls
{
    // simple C# sortable listview control
    public class SortableListView : ListView
    {
        /// <summary>
        /// Direction applied to the primary sort property; also picks the up or down header
        /// template in UpdateHeaderTemplate.
        /// </summary>
        private ListSortDirection direction;
        /// <summary>
        /// Column whose header currently shows the sort template; compared against the clicked
        /// column to decide between switching columns and toggling direction.
        /// </summary>
        private SortableGridViewColumn _currentSortColumn;
        /// <summary>
        /// Column whose header template is cleared by the next UpdateHeaderTemplate call; set to
        /// null when the same column is clicked twice.
        /// </summary>
        private SortableGridViewColumn _previousSortColumn;
        /// <summary>
        /// The sort descriptions produced by the most recent SortList call, reapplied by
        /// SortLikeLastSort.
        /// </summary>
        private SortDescriptionCollection _lastSortDescriptions;

        public static readonly DependencyProperty HeaderTemplateUpProperty =
            DependencyProperty.Register("HeaderTemplateUp", typeof(DataTemplate), typeof(SortableGridViewColumn));

        public static readonly DependencyProperty HeaderTemplateDownProperty =
            DependencyProperty.Register("HeaderTemplateDown", typeof(DataTemplate), typeof(SortableGridViewColumn));

        public static readonly DependencyProperty ViewAlternative0Property =
            DependencyProperty.Register("ViewAlternative0", typeof(ViewBase), typeof(SortableListView));

        public static readonly DependencyProperty ViewAlternative1Property =
            DependencyProperty.Register("ViewAlternative1", typeof(ViewBase), typeof(SortableListView));

        public static readonly DependencyProperty UseViewAlternativesProperty =
            DependencyProperty.Register("UseViewAlternatives", typeof(bool), typeof(SortableListView));

        /// <summary>
        /// Changing this value calls ChangeViewAlternative, so the view switches as soon as a
        /// binding updates the selector.
        /// </summary>
        public static readonly DependencyProperty ViewAlternativeSelectorProperty =
            DependencyProperty.Register("ViewAlternativeSelector", typeof(uint), typeof(SortableListView),
            new PropertyMetadata(OnViewAlternativeSelecteor_Changed));

        public DataTemplate HeaderTemplateUp 
        {
            get { return GetValue(HeaderTemplateUpProperty) as DataTemplate; }
            set { SetValue(HeaderTemplateUpProperty, value); }
        }

        public DataTemplate HeaderTemplateDown 
        { 
            get { return GetValue(HeaderTemplateDownProperty) as DataTemplate; }
            set { SetValue(HeaderTemplateDownProperty, value); }
        }

        public ViewBase ViewAlternative0
        {
            get { return (ViewBase)GetValue(ViewAlternative0Property); }
            set { SetValue(ViewAlternative0Property, value); }
        }

        public ViewBase ViewAlternative1
        {
            get { return (ViewBase)GetValue(ViewAlternative1Property); }
            set { SetValue(ViewAlternative1Property, value); }
        }

        public bool UseViewAlternatives
        {
            get { return (bool)GetValue(UseViewAlternativesProperty); }
            set { SetValue(UseViewAlternativesProperty, value); }
        }

        public uint ViewAlternativeSelector
        {
            get { return (uint)GetValue(ViewAlternativeSelectorProperty); }
            set { SetValue(ViewAlternativeSelectorProperty, value); }
        }

        /// <summary>
        /// Static change callback; casts the owner and delegates to the instance method, doing
        /// nothing if the owner is another type.
        /// </summary>
        private static void OnViewAlternativeSelecteor_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SortableListView slv = d as SortableListView;
            if (slv != null)
            {
                slv.ChangeViewAlternative();
            }
        }

        /// <summary>
        /// One-shot request property: setting an item scrolls to it, and the callback then resets
        /// the value to null.
        /// </summary>
        public static readonly DependencyProperty ScrollItemIntoViewProperty =
            DependencyProperty.Register("ScrollItemIntoView", typeof(object), typeof(SortableListView),
            new PropertyMetadata(ScrollItemIntoView_Changed));

        public object ScrollItemIntoView
        {
            get { return GetValue(ScrollItemIntoViewProperty); }
            set { SetValue(ScrollItemIntoViewProperty, value); }
        }

        /// <summary>
        /// Resetting to null lets the same item be requested again later, since setting an
        /// unchanged value raises no change callback; the reset re-enters this callback, which
        /// stops at the null check.
        /// </summary>
        private static void ScrollItemIntoView_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SortableListView slv = d as SortableListView;
            if (slv != null && slv.ScrollItemIntoView != null)
            {
                slv.ScrollIntoView(slv.ScrollItemIntoView);
                slv.ScrollItemIntoView = null;
            }
        }

        /// <summary>
        /// Any new value assigned here triggers SortLikeLastSort; the value itself is not read.
        /// </summary>
        public static readonly DependencyProperty ForceViewRefreshSortProperty =
            DependencyProperty.Register("ForceViewRefreshSort", typeof(DataBindingFunctionInvokerParameter), typeof(SortableListView),
            new PropertyMetadata(ForceViewRefreshSort_Changed));

        public DataBindingFunctionInvokerParameter ForceViewRefreshSort
        {
            get { return (DataBindingFunctionInvokerParameter)GetValue(ForceViewRefreshSortProperty); }
            set { SetValue(ForceViewRefreshSortProperty, value); }
        }

        private static void ForceViewRefreshSort_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SortableListView slv = d as SortableListView;
            if (slv != null)
            {
                slv.SortLikeLastSort();
            }
        }

        /// <summary>
        /// Defaults to true, so selection changes scroll the selected item into view unless turned
        /// off.
        /// </summary>
        public static readonly DependencyProperty IsScrollIntoViewOnSelectionChangedEnabledProperty =
            DependencyProperty.Register("IsScrollIntoViewOnSelectionChangedEnabled", typeof(bool), typeof(SortableListView),
            new PropertyMetadata(true));

        public bool IsScrollIntoViewOnSelectionChangedEnabled
        {
            get { return (bool)GetValue(IsScrollIntoViewOnSelectionChangedEnabledProperty); }
            set { SetValue(IsScrollIntoViewOnSelectionChangedEnabledProperty, value); }
        }

        /// <summary>
        /// Column headers raise the routed ButtonBase click, so one handler on the list catches
        /// every header click; OnHeaderClicked filters out other sources.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnHeaderClicked));

            this.Loaded += new RoutedEventHandler(SortableListView_Loaded);
            
            base.OnInitialized(e);
        }

        /// <summary>
        /// Runs once on first load: picks the view alternative, registers and prunes columns, then
        /// applies the default sort column if one is flagged.
        /// </summary>
        protected virtual void SortableListView_Loaded(object sender, RoutedEventArgs e)
        {
            var itemsSource = this.DataContext; // touch to get rid of warning

            // stop processing this on next load events since we don't want to reset the
            // list of columns/header templats
            this.Loaded -= new RoutedEventHandler(SortableListView_Loaded);

            // Choosing the view first matters, because the GridView read just below is whichever
            // view this call leaves in place.
            ChangeViewAlternative();

            GridView gridView = this.View as GridView;

            if (gridView != null)
            {
                // Do not reference the columns in this.View, since accessing them might initiate
                // a Binding initialization which is NOT POSSIBLE AT THIS TIME, because binding
                // targets MUST be initialized in OnInitialized handler in MVCore (since ComBroker
                // won't be initialized earlier).
                // Because of this, we have to create a reference to the grid view and the invisible
                // grid view columns will be removed and referenced to at the same time
                SetReferenceAndRemoveInvisibleColumns(gridView);

                SortableGridViewColumn defaultSortColumn = null;
                bool reverseDefaultSortColumn = false;

                // Finds the first SortableGridViewColumn whose IsDefaultSortColumn is true;
                // non-default columns reset the variable to null so a later check does not mistake
                // the last sortable column for the default.
                foreach (GridViewColumn gvc in gridView.Columns)
                {
                    defaultSortColumn = gvc as SortableGridViewColumn;

                    if (defaultSortColumn != null)
                    {
                        if (defaultSortColumn.IsDefaultSortColumn == true)
                        {
                            reverseDefaultSortColumn = defaultSortColumn.IsDefaultSortColumnOrderReversed;
                            break;
                        }

                        defaultSortColumn = null;
                    }
                }

                if (defaultSortColumn != null)
                {
                    // Setting the current column and direction before SortList is required,
                    // because SortList reads the direction field for the primary property.
                    this._currentSortColumn = defaultSortColumn;
                    if (reverseDefaultSortColumn)
                    {
                        this.direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        this.direction = ListSortDirection.Ascending;
                    }

                    SortList(defaultSortColumn.SortPropertyStaticGroup,
                             defaultSortColumn.IsSortPropertyStaticGroupOrderReversed,
                             defaultSortColumn.SortProperty,
                             defaultSortColumn.SortProperty2,
                             defaultSortColumn.SortProperty3,
                             defaultSortColumn.SortProperty4,
                             defaultSortColumn.SortProperty2UsesSameDirectionAs1);

                    // The header template follows the reversed flag, matching the direction chosen
                    // above.
                    if (reverseDefaultSortColumn == false)
                    {
                        defaultSortColumn.HeaderTemplate = this.HeaderTemplateUp;
                    }
                    else
                    {
                        defaultSortColumn.HeaderTemplate = this.HeaderTemplateDown;
                    }
                }
            }
        }

        public SortableListView()
        {
        }

        /// <summary>
        /// Gives each sortable column a reference back to this list and removes columns whose
        /// IsVisible is false from the GridView, while keeping every column in _originalGridViews.
        /// </summary>
        protected void SetReferenceAndRemoveInvisibleColumns(GridView gridView)
        {
            if (gridView != null)
            {
                SortableGridViewColumn sortVgc;
                List<SortableGridViewColumn> invisibleColumns = new List<SortableGridViewColumn>();

                foreach (var gridViewColumn in gridView.Columns)
                {
                    // keep a reference for later
                    _originalGridViews.Add(gridViewColumn);

                    sortVgc = gridViewColumn as SortableGridViewColumn;

                    if (sortVgc != null)
                    {
                        sortVgc.RefToGridView = this;

                        if (sortVgc.IsVisible == false)
                        {
                            invisibleColumns.Add(sortVgc);
                        }
                    }
                }

                // Removal happens after the loop, since removing from gridView.Columns while
                // enumerating it would invalidate the enumerator.
                if (invisibleColumns.Count > 0)
                {
                    foreach (var invisible in invisibleColumns)
                    {
                        gridView.Columns.Remove(invisible);
                    }
                }
            }
        }

        /// <summary>
        /// Every column the GridView held when first loaded, including those removed as invisible.
        /// </summary>
        private List<GridViewColumn> _originalGridViews = new List<GridViewColumn>();
      
        /// <summary>
        /// Handles clicks bubbling up from column headers, sorts by the clicked sortable column and
        /// updates header templates.
        /// </summary>
        private void OnHeaderClicked(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader gridViewColumnHeader = e.OriginalSource as GridViewColumnHeader;

            // The padding header fills the space right of the last column and belongs to no
            // column, so its clicks are ignored.
            if (gridViewColumnHeader == null || gridViewColumnHeader.Role == GridViewColumnHeaderRole.Padding)
            {
                return;
            }

            SortableGridViewColumn gridViewColumn = gridViewColumnHeader.Column as SortableGridViewColumn;

            if (gridViewColumn == null)
            {
                return;
            }

            // Clicking a new column sorts it ascending and remembers the old column so its
            // template can be cleared; clicking the same column flips direction. Example: click A
            // gives A ascending, click A again gives A descending, click B gives B ascending with
            // A's header cleared.
            if (this._currentSortColumn != gridViewColumn)
            {
                this._previousSortColumn = this._currentSortColumn;
                this._currentSortColumn = gridViewColumn;
                this.direction = ListSortDirection.Ascending;
            }
            else
            {
                this._previousSortColumn = null;
                this.direction = (this.direction == ListSortDirection.Ascending) ? ListSortDirection.Descending : ListSortDirection.Ascending;
            }

            SortList(gridViewColumn.SortPropertyStaticGroup,
                     gridViewColumn.IsSortPropertyStaticGroupOrderReversed,
                     gridViewColumn.SortProperty,
                     gridViewColumn.SortProperty2,
                     gridViewColumn.SortProperty3,
                     gridViewColumn.SortProperty4,
                     gridViewColumn.SortProperty2UsesSameDirectionAs1);

            UpdateHeaderTemplate();
        }

        /// <summary>
        /// Replaces the default view's sort descriptions in priority order: static group, then
        /// properties one to four. Null names are skipped. Returns false only when no collection
        /// view is available.
        /// </summary>
        private bool SortList(string sortPropStaticGroup,
                              bool isSortPropStaticGroupReversed,
                              string sortProp1,
                              string sortProp2,
                              string sortProp3,
                              string sortProp4,
                              bool sortProp2UsesSameDirectionAs1)
        {
            bool success = false;
            ICollectionView dataView = CollectionViewSource.GetDefaultView(this.ItemsSource);

            if (dataView != null)
            {
                // Clearing first means each call defines the whole sort rather than adding to the
                // previous one.
                dataView.SortDescriptions.Clear();
                // The static group ignores the clicked direction and depends only on its own
                // reversed flag, so grouped items keep their group order whichever way the column
                // is sorted.
                if (sortPropStaticGroup != null)
                {
                    if (isSortPropStaticGroupReversed)
                    {
                        dataView.SortDescriptions.Add(new SortDescription(sortPropStaticGroup, ListSortDirection.Descending));
                    }
                    else
                    {
                        dataView.SortDescriptions.Add(new SortDescription(sortPropStaticGroup, ListSortDirection.Ascending));
                    }
                }

                if (sortProp1 != null)
                {
                    dataView.SortDescriptions.Add(new SortDescription(sortProp1, this.direction));
                }

                // Example: group "G" not reversed, sortProp1 "Name", direction Descending,
                // sortProp2 "Id" with the same-direction flag false gives G ascending, Name
                // descending, Id ascending.
                if (sortProp2 != null)
                {
                    if (sortProp2UsesSameDirectionAs1)
                    {
                        dataView.SortDescriptions.Add(new SortDescription(sortProp2, this.direction));
                    }
                    else
                    {
                        dataView.SortDescriptions.Add(new SortDescription(sortProp2, ListSortDirection.Ascending));
                    }
                }

                // The third and fourth properties are always ascending tie breakers, whatever the
                // column direction.
                if (sortProp3 != null)
                {
                    dataView.SortDescriptions.Add(new SortDescription(sortProp3, ListSortDirection.Ascending));
                }

                if (sortProp4 != null)
                {
                    dataView.SortDescriptions.Add(new SortDescription(sortProp4, ListSortDirection.Ascending));
                }

                this._lastSortDescriptions = dataView.SortDescriptions;
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Reapplies the remembered sort descriptions, but only when the view currently has none,
        /// so an existing sort is left untouched.
        /// </summary>
        public void SortLikeLastSort()
        {
            ICollectionView dataView = CollectionViewSource.GetDefaultView(this.ItemsSource);
            if (dataView == null)
            {
                return;
            }

            try
            {
                if (dataView.SortDescriptions.Count == 0 && this._lastSortDescriptions != null)
                {
                    foreach (var item in this._lastSortDescriptions)
                    {
                        dataView.SortDescriptions.Add(item);
                    }
                }
            }
            catch (Exception)
            {
                // If adding a description throws, the view is left with no sort instead of a
                // partial one.
                dataView.SortDescriptions.Clear();
            }
        }

        /// <summary>
        /// Sorts by a given column in a given direction without toggling; the former current
        /// column's template is cleared before the new column becomes current. A null column leaves
        /// everything unchanged.
        /// </summary>
        public void SortByColumn(SortableGridViewColumn sgvc, ListSortDirection sortDirection)
        {
            if (sgvc == null)
            {
                return;
            }

            this.direction = sortDirection;

            SortList(sgvc.SortPropertyStaticGroup,
                     sgvc.IsSortPropertyStaticGroupOrderReversed,
                     sgvc.SortProperty,
                     sgvc.SortProperty2,
                     sgvc.SortProperty3,
                     sgvc.SortProperty4,
                     sgvc.SortProperty2UsesSameDirectionAs1);

            if (this._currentSortColumn != null)
            {
                this._currentSortColumn.HeaderTemplate = null;
            }

            this._currentSortColumn = sgvc;

            UpdateHeaderTemplate();
        }

        /// <summary>
        /// Shows the arrow template for the current direction on the current column and clears the
        /// template of the previous column.
        /// </summary>
        private void UpdateHeaderTemplate()
        {
            DataTemplate dataTemplate = null;

            if (this.direction == ListSortDirection.Ascending)
            {
                dataTemplate = HeaderTemplateUp;
            }
            else
            {
                dataTemplate = HeaderTemplateDown;
            }

            if (this._previousSortColumn != null)
            {
                this._previousSortColumn.HeaderTemplate = null;
            }


            if (this._currentSortColumn != null)
            {
                this._currentSortColumn.HeaderTemplate = dataTemplate;
            }
        }

        /// <summary>
        /// Sets View to the first or second alternative when alternatives are enabled and the
        /// selector is 0 or 1; any other selector value or disabled alternatives leave View
        /// unchanged.
        /// </summary>
        private bool ChangeViewAlternative()
        {
            bool retVal = false;

            if (UseViewAlternatives == true)
            {
                if (this.ViewAlternativeSelector == 0)
                {
                    this.View = ViewAlternative0;
                    return retVal;
                }
                else if (this.ViewAlternativeSelector == 1)
                {
                    this.View = ViewAlternative1;
                    return retVal;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Adds or removes a column from the live GridView to match its IsVisible flag; nothing
        /// happens if the view is not a GridView or the column is already in the wanted state.
        /// </summary>
        public void UpdateColumnVisibility(SortableGridViewColumn changedColumn)
        {
            GridView gridView = this.View as GridView;
            if (gridView == null)
            {
                return;
            }
         
            if (changedColumn.IsVisible == true)
            {
                if (gridView.Columns.Contains(changedColumn) == false)
                {
                    // A column made visible again is inserted at index 0, so it becomes the first
                    // column rather than returning to its former position.
                    gridView.Columns.Insert(0, changedColumn);
                }
            }
            else
            {
                if (gridView.Columns.Contains(changedColumn) == true)
                {
                    gridView.Columns.Remove(changedColumn);
                }
            }
        }

        /// <summary>
        /// Scrolls the newly selected item into view before base handling raises the selection
        /// event; a cleared selection does not scroll.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (this.IsScrollIntoViewOnSelectionChangedEnabled == true)
            {
                if (this.SelectedItem != null)
                {
                    this.ScrollIntoView(this.SelectedItem);
                }
            }
            
            base.OnSelectionChanged(e);
        }

        /// <summary>
        /// Marks a right-button release as handled when the selected item's container is not under
        /// the mouse, or when no container is found for the selected item, which also covers having
        /// no selection.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            try
            {
                var temp = this.SelectedItem;
                var temp2 = this.ItemContainerGenerator.ContainerFromItem(this.SelectedItem);
                if (temp2 != null)
                {
                    ListViewItem selLi = temp2 as ListViewItem;
                    if (selLi != null && selLi.IsMouseOver == false)
                    {
                        e.Handled = true;
                    }
                }
                else
                {
                    // No generated container means the selected item is absent or not realized, so
                    // the release is treated as handled too.
                    e.Handled = true;
                }
            }
            catch (Exception)
            {
                // ignore any error, generally caused by
                // COM exception in bound data
            }

            base.OnMouseRightButtonUp(e);
        }
    }
}
