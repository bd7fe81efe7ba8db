/*
 * Extends a grid view column with sort settings held as dependency properties, and forwards two
 * kinds of events to the owning SortableListView through RefToGridView. A change to IsVisible
 * calls that list's UpdateColumnVisibility. A new InvokeSort value calls its SortByColumn with the
 * direction carried in the parameter. Both paths do nothing while RefToGridView is null, so it
 * must be assigned before these properties change. The static constructor also hooks Width changes
 * so the column is pushed back up to a 25-unit minimum.
 */
using ObmeRia.MView.DatabindingHelper;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ObmeRia.View.Controls
{
    public class SortableGridViewColumn : GridViewColumn
    {
        /// <summary>
        /// SortProperty through SortProperty4 and SortPropertyStaticGroup are registered without
        /// metadata, so each string defaults to null until set.
        /// </summary>
        public static readonly DependencyProperty SortPropertyProperty =
            DependencyProperty.Register("SortProperty", typeof(string),
                                        typeof(SortableGridViewColumn));
        public static readonly DependencyProperty SortPropertyProperty2 =
            DependencyProperty.Register("SortProperty2", typeof(string),
                                        typeof(SortableGridViewColumn));
        public static readonly DependencyProperty SortPropertyProperty3 =
            DependencyProperty.Register("SortProperty3", typeof(string),
                                        typeof(SortableGridViewColumn));
        public static readonly DependencyProperty SortPropertyProperty4 =
            DependencyProperty.Register("SortProperty4", typeof(string),
                                        typeof(SortableGridViewColumn));
        public static readonly DependencyProperty SortPropertyStaticGroupProperty =
            DependencyProperty.Register("SortPropertyStaticGroup", typeof(string),
                                        typeof(SortableGridViewColumn));
        /// <summary>
        /// The bool properties registered without metadata default to false.
        /// </summary>
        public static readonly DependencyProperty IsSortPropertyStaticGroupOrderReversedProperty =
            DependencyProperty.Register("IsSortPropertyStaticGroupOrderReversed", typeof(bool),
                                        typeof(SortableGridViewColumn));
        public static readonly DependencyProperty IsDefaultSortColumnProperty =
            DependencyProperty.Register("IsDefaultSortColumn", typeof(bool),
                                        typeof(SortableGridViewColumn));
        public static readonly DependencyProperty IsDefaultSortColumnOrderReversedProperty =
            DependencyProperty.Register("IsDefaultSortColumnOrderReversed", typeof(bool),
                                        typeof(SortableGridViewColumn));
        public static readonly DependencyProperty SortProperty2UsesSameDirectionAs1Property =
            DependencyProperty.Register("SortProperty2UsesSameDirectionAs1", typeof(bool),
                                        typeof(SortableGridViewColumn));
        /// <summary>
        /// Unlike the other bool properties, IsVisible defaults to true, and every change is routed
        /// to OnIsVisibleChanged.
        /// </summary>
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register("IsVisible", typeof(bool),
                                        typeof(SortableGridViewColumn), new FrameworkPropertyMetadata(true, OnIsVisibleChanged));
        /// <summary>
        /// The callback runs only when the stored value changes, so assigning the same parameter
        /// instance again does not trigger another sort; a new instance is needed each time.
        /// </summary>
        public static readonly DependencyProperty InvokeSortProperty =
            DependencyProperty.Register("InvokeSort", typeof(DataBindingFunctionInvokerParameter),
                                        typeof(SortableGridViewColumn), new PropertyMetadata(InvokeSort_Changed));

        /// <summary>
        /// The metadata override applies only to SortableGridViewColumn, so other GridViewColumn
        /// types keep the base Width behaviour without the minimum-width check.
        /// </summary>
        static SortableGridViewColumn()
        {
            WidthProperty.OverrideMetadata(typeof(SortableGridViewColumn),
                                           new FrameworkPropertyMetadata(WidthPropertyChanged));
        }

        /// <summary>
        /// A plain property rather than a dependency property, so binding cannot supply it and it
        /// has to be assigned in code; until it is, visibility and sort signals are dropped.
        /// </summary>
        public SortableListView RefToGridView { get; set; }

        public string SortProperty
        {
            get { return (string)GetValue(SortPropertyProperty); }
            set { SetValue(SortPropertyProperty, value); }
        }
        public string SortProperty2
        {
            get { return (string)GetValue(SortPropertyProperty2); }
            set { SetValue(SortPropertyProperty2, value); }
        }
        public string SortProperty3
        {
            get { return (string)GetValue(SortPropertyProperty3); }
            set { SetValue(SortPropertyProperty3, value); }
        }
        public string SortProperty4
        {
            get { return (string)GetValue(SortPropertyProperty4); }
            set { SetValue(SortPropertyProperty4, value); }
        }
        public string SortPropertyStaticGroup
        {
            get { return (string)GetValue(SortPropertyStaticGroupProperty); }
            set { SetValue(SortPropertyStaticGroupProperty, value); }
        }
        public bool IsSortPropertyStaticGroupOrderReversed
        {
            get { return (bool)GetValue(IsSortPropertyStaticGroupOrderReversedProperty); }
            set { SetValue(IsSortPropertyStaticGroupOrderReversedProperty, value); }
        }
        public bool IsDefaultSortColumn
        {
            get { return (bool)GetValue(IsDefaultSortColumnProperty); }
            set { SetValue(IsDefaultSortColumnProperty, value); }
        }
        public bool IsDefaultSortColumnOrderReversed
        {
            get { return (bool)GetValue(IsDefaultSortColumnOrderReversedProperty); }
            set { SetValue(IsDefaultSortColumnOrderReversedProperty, value); }
        }
        public bool SortProperty2UsesSameDirectionAs1
        {
            get { return (bool)GetValue(SortProperty2UsesSameDirectionAs1Property); }
            set { SetValue(SortProperty2UsesSameDirectionAs1Property, value); }
        }
        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        /// <summary>
        /// A static callback, so the sender must be cast back to the column before the owning list
        /// can be notified.
        /// </summary>
        static void OnIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sgvColumn = d as SortableGridViewColumn;
            if (sgvColumn != null)
            {
                sgvColumn.SignalGridViewThatVisibilityChanged();
            }
        }

        private void SignalGridViewThatVisibilityChanged()
        {
            if (RefToGridView != null)
            {
                RefToGridView.UpdateColumnVisibility(this);
            }
        }

        public DataBindingFunctionInvokerParameter InvokeSort
        {
            get { return (DataBindingFunctionInvokerParameter)GetValue(InvokeSortProperty); }
            set { SetValue(InvokeSortProperty, value); }
        }

        /// <summary>
        /// Returns without action when the sender is not this column type, when the value was
        /// cleared to null, or when it is not an invoker parameter.
        /// </summary>
        private static void InvokeSort_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var targetGridViewColumn = d as SortableGridViewColumn;
            if (targetGridViewColumn == null) return;
            if(e.NewValue == null) return;
            var invoker = e.NewValue as DataBindingFunctionInvokerParameter;
            if (invoker == null) return;

            // Parameter is unboxed straight to ListSortDirection, so a parameter holding any other
            // type throws InvalidCastException here.
            targetGridViewColumn.SortGridViewByThisColumn((ListSortDirection)invoker.Parameter);
        }


        /// <summary>
        /// The column passes itself so the list can read this column's sort settings.
        /// </summary>
        private void SortGridViewByThisColumn(ListSortDirection sortDirection)
        {
            if (RefToGridView != null)
            {
                RefToGridView.SortByColumn(this, sortDirection);
            }
        }

        #region Width Handling

        /// <summary>
        /// Minimum width in device-independent units, applied whenever Width changes.
        /// </summary>
        private double _minWidth = 25;

        /// <summary>
        /// Checks the minimum width after width property has changed.
        /// </summary>
        private static void WidthPropertyChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs args)
        {
            // Runs after every Width change on this column type, including the change made by
            // CheckAndSetMinWidth itself.
            var column = sender as SortableGridViewColumn;
            if (column != null)
                column.CheckAndSetMinWidth();
        }

        /// <summary>
        /// Checks the minimum width.
        /// </summary>
        private void CheckAndSetMinWidth()
        {
            // For example, if ActualWidth is 10, Width becomes 25; that assignment raises the
            // callback again, and repeating 25 is not a change, so the loop ends there.
            if (ActualWidth < _minWidth)
                Width = _minWidth;
        }
        #endregion
    }
}
