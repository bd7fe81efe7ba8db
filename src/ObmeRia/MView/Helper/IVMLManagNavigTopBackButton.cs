namespace ObmeRia.MView.Helper
{
    /// <summary>
    /// A page manager that switches the back button of the top navigation.
    /// </summary>
    public interface IVMLManagNavigTopBackButton
    {
        void SetBackButtonEnable(bool enable);
    }
}
