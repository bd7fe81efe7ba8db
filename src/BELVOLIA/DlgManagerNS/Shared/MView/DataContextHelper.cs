using System.ComponentModel;

namespace DlgManagerNS.Shared.MView
{
    /// <summary>
    /// Holds the view model of the compact mode page for bindings that cannot reach the DataContext
    /// of its root element, such as the triggers of the control templates in VPageDlgMiniNM.xaml
    /// (Source={x:Static DataContextHelper.Instance}, Path=DataContext...).
    /// </summary>
    public class DataContextHelper : INotifyPropertyChanged
    {
        private static readonly DataContextHelper _instance = new DataContextHelper();
        private object _dataContext;

        public static DataContextHelper Instance
        {
            get { return _instance; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public object DataContext
        {
            get { return _dataContext; }
            set
            {
                _dataContext = value;
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                    handler(this, new PropertyChangedEventArgs("DataContext"));
            }
        }
    }
}
