/*
 * Wraps a single value of type T so that bindings can observe it. Setting Value stores the new
 * value and raises PropertyChanged for both "Value" and "StringValue". StringValue and ToString
 * render the value as text, showing null as an empty string. Exceptions thrown by listeners are
 * caught and written out instead of reaching the setter's caller. Through IMViewTypeValueAccessor
 * the wrapped value can be read directly, or, when it is itself an accessor, by descending to the
 * innermost value.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using Fendavel.MSystemHlp;

namespace ObmeRia.MView.DatabindingHelper
{
    public class MViewType<T> : INotifyPropertyChanged, IMViewTypeValueAccessor
    {
        #region Member

        public event PropertyChangedEventHandler PropertyChanged;
        private T _valueField;
        #endregion Member

        #region Methods

        /// <summary>
        /// Trigger a PropertyChanged Event for (bindable) Property name
        /// </summary>
        /// <param name="propname">Name of the Property to be changed</param>
        protected void OnPropertyChanged(string propname)
        {
            if (PropertyChanged != null)
            {
                // A failing handler is only logged, so the assignment still completes and the
                // second event in the setter still fires, though later handlers of the same event
                // are skipped.
                try
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propname));
                }
                catch (Exception e)
                {
                    OutputHelper.WriteLine("PropertyChanged exception: {0}", e.ToString());
                }
            }
        }

        [DebuggerNonUserCode()]
        public MViewType(T value)
        {
            _valueField = value;
        }

        /// <summary>
        /// Updates the internal representation of the values for: 
        /// - Value
        /// - StringValue
        /// </summary>
        [DebuggerNonUserCode()]
        public T Value
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._valueField;
            }
            [DebuggerNonUserCode()]
            set
            {
                // Equals can only be called on a non-null stored value. When the stored value is
                // null, every assignment, even another null, raises both events.
                if (this._valueField != null)
                {
                    if (!this._valueField.Equals(value))
                    {
                        this._valueField = value;
                        this.OnPropertyChanged("Value");
                        this.OnPropertyChanged("StringValue");
                    }
                }
                else
                {
                    this._valueField = value;
                    this.OnPropertyChanged("Value");
                    this.OnPropertyChanged("StringValue");
                }
            }
        }

        public string StringValue
        {
            get
            {
                return (this._valueField != null) ? this._valueField.ToString() : "";
            }
        }

        [DebuggerNonUserCode()]
        public override string ToString()
        {
            return (Value != null) ? Value.ToString() : "";
        }

        /// <summary>
        /// Triggers the Update of the Bindings which obtains this ViewType by providing
        /// them via the PropertyChanged-Property with "Value"
        /// </summary>
        [DebuggerNonUserCode()]
        public void ForcePropertyUpdate()
        {
            OnPropertyChanged("Value");
        }

        public Object GetFirstInnerValueAsObject()
        {
            return _valueField;
        }

        public Object GetLastInnerValueAsObject()
        {       
            // Recurses through nested accessors. For an MViewType wrapping an MViewType that wraps
            // 5, this returns 5, whereas GetFirstInnerValueAsObject returns the inner wrapper.
            if (_valueField as IMViewTypeValueAccessor != null) return ((IMViewTypeValueAccessor)_valueField).GetLastInnerValueAsObject();
            return _valueField; 
        }
        #endregion Methods
    }
}
