namespace ObmeRia.MView.DatabindingHelper
{
    /// <summary>
    /// The argument of one call through a DataBindingFunctionInvoker; a new instance per call, so
    /// that each call changes the bound value.
    /// </summary>
    public class DataBindingFunctionInvokerParameter
    {
        public object Parameter { get; private set; }

        public DataBindingFunctionInvokerParameter(object parameter)
        {
            Parameter = parameter;
        }
    }
}
