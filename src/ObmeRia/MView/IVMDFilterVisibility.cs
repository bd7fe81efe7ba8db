namespace ObmeRia.MView
{
    /// <summary>
    /// A list entry that decides whether the list filter shows it.
    /// </summary>
    public interface IVMDFilterVisibility
    {
        bool GetFilterVisibility();
    }
}
