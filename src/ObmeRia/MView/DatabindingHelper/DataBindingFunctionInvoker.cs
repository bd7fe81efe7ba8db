/*
 * Lets a binding call a method indirectly. Invoke wraps its argument in a new
 * DataBindingFunctionInvokerParameter, stores it in Value and raises PropertyChanged for "Value",
 * so anything listening on that property reacts to each call.
 */
using System.Linq;
using System.ComponentModel;

namespace ObmeRia.MView.DatabindingHelper
{
    /// <summary>
    /// Helper class that makes it possible to call a method from an xml binding.
    /// To trigger the function call one could change the Value respectively the DataBindingFunctionInvokerParameter.
    /// Just use the method Invoke(object parameter) to trigger a function call.
    /// </summary>
    public class DataBindingFunctionInvoker : INotifyPropertyChanged
    {
        #region Members

        public DataBindingFunctionInvokerParameter Value { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Members

        #region Methods
        protected void OnPropertyChanged(string propname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propname));
            }
        }

        /// <summary>
        /// An existing registered Function will be invoked.
        /// </summary>
        public void Invoke(object parameter)
        {
            // A new wrapper is created on every call, so even an identical argument gives
            // listeners a different Value reference.
            this.Value = new DataBindingFunctionInvokerParameter(parameter);
            this.OnPropertyChanged("Value");
        }
        #endregion Methods
    }
}
