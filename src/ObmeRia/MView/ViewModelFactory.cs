namespace ObmeRia.MView
{
    /// <summary>
    /// View models shared by all windows, for bindings through x:Static.
    /// </summary>
    public static class ViewModelFactory
    {
        private static readonly ViewModelManage _viewModelManage = new ViewModelManage();

        public static ViewModelManage ViewModelManageFactory
        {
            get { return _viewModelManage; }
        }
    }
}
