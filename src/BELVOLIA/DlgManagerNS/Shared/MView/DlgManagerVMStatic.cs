using System;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Shared.MView
{
    /// <summary>
    /// Holds the one shared view-model factory for the dialog manager; creation is lazy and guarded
    /// by a lock.
    /// </summary>
    internal class DlgManagerVMStatic
    {
        private static DlgManagerVMFactory _viewModelFactory = null;

        private static readonly object padlock = new object();

        /// <summary>
        /// DlgManagerVMFactory Singleton
        /// </summary>
        public static DlgManagerVMFactory ViewModelFactory
        {
            get
            {
                // The whole check-and-create runs under the lock, so concurrent first callers get
                // one instance and never see it before ReadResourceDLL has run.
                lock (padlock)
                {
                    if (_viewModelFactory == null)
                    {
                        _viewModelFactory = new DlgManagerVMFactory();
                        // Runs once per process, right after construction and before the instance
                        // is published to any caller.
                        _viewModelFactory.ReadResourceDLL();
                    }
                    return _viewModelFactory;
                }
            }
        }
    }

    // only used for designer => bindings do not work for root window in a dll :-(
    // => bind to the referenced local root view model directly
    internal class DlgManagerVMFactoryExt : System.Windows.Markup.MarkupExtension
    {
        /// <summary>
        /// PageID for the view model to be returned (e.g. PageID.WinMain)
        /// </summary>
        public PageIDDlgManager? PageID { get; set; }

        /// <summary>
        /// Returns a view model only inside the designer; at run time the result is always null, so
        /// run-time bindings must get their data elsewhere.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if(ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime)
            {
                // With no PageID set, the factory itself is the binding source.
                if (!PageID.HasValue)
                {
                    return DlgManagerVMStatic.ViewModelFactory;
                }
                else
                {
                    return DlgManagerVMStatic.ViewModelFactory.GetVMInstance(PageID.Value);
                }
            }
            else
            {
                return null;
            }

        }
    }

}
