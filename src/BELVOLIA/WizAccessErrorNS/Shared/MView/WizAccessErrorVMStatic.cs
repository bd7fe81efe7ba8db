/*
 * Supplies the single shared factory instance, created on first access. A XAML markup extension
 * hands that factory, or one of its page view-models, to the designer; at run time the extension
 * returns null.
 */
using System;
using System.Windows;
using ObmeRia.MView.BaseClasses;
using System.Windows.Markup;
using System.Windows.Threading;

using ObmeRia.MView;
using MCommon;
using ObmeRia.MView.Helper;
using WizAccessErrorNS.Shared.MView;
using WizAccessErrorNS.Shared.View.Helper;

namespace WizAccessErrorNS.Shared.MView
{
    /// <summary>
    /// VMFactory - return a VM for all pages.
    /// </summary>
    internal class WizAccessErrorVMStatic
    {
        private static WizAccessErrorVMFactory _viewModelFactory = null;
        private static readonly object padlock = new object();

        public static WizAccessErrorVMFactory ViewModelFactory
        {
            get
            {
                // The lock makes concurrent first reads create only one factory. ReadResourceDLL
                // also runs inside the lock, so no caller receives a factory whose
                // LanguageResourceManager is still unset.
                lock (padlock)
                {
                    if (_viewModelFactory == null)
                    {
                        _viewModelFactory = new WizAccessErrorVMFactory();
                        _viewModelFactory.ReadResourceDLL();
                    }
                    return _viewModelFactory;
                }
            }
        }
    }

    [MarkupExtensionReturnType(typeof(WizAccessErrorVMFactory))]
    internal class WizAccessErrorVMFactoryExt : MarkupExtension
    {
        public PageIDWizAccessError? PageID { get; set; }

        /// <summary>
        /// Outside design time this returns null. In the designer it returns the factory when
        /// PageID is unset and otherwise that page's view-model through the non-creating lookup.
        /// That lookup finds instances because the factory constructor fills them at design time.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (HelperDesignTime.IsInDesignTime)
            {
                if (PageID.HasValue == false)
                {
                    return WizAccessErrorVMStatic.ViewModelFactory;
                }
                else
                {
                    return WizAccessErrorVMStatic.ViewModelFactory.GetVMInstance(PageID.Value);
                }
            }
            return null;
        }
    }
}
