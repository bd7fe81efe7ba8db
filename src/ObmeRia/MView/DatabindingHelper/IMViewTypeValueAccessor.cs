namespace ObmeRia.MView.DatabindingHelper
{
    /// <summary>
    /// Reads the innermost value of nested MViewType wrappers.
    /// </summary>
    public interface IMViewTypeValueAccessor
    {
        object GetLastInnerValueAsObject();
    }
}
