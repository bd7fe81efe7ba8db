/*
 * Exposes view models to XAML as a markup extension, but only at design time: it hands back the
 * shared factory, or that factory's instance for PageID when one is set.
 */
using System;
using System.Windows.Markup;
using WizConnectionNS.Shared.View.Helper;
using ObmeRia.MView.Helper;

namespace WizConnectionNS.Shared.MView
{
    //VMInstanz in der Xaml verfügbar machen
    class WizConnectionVMFactoryExt : MarkupExtension
    {
        /// <summary>
        /// Left null, the extension yields the factory itself rather than a page's view model.
        /// </summary>
        public PageIDWizConnection? PageID { get; set; }

        public WizConnectionVMFactoryExt()
        {                
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (HelperDesignTime.IsInDesignTime == true)
            {
                if (!PageID.HasValue)
                {
                    return WizConnectionVMStatic.ViewModelFactory;
                }
                else
                {
                    //Variante 1: für EIN zentrale Instanz
                    return WizConnectionVMStatic.ViewModelFactory.GetVMInstance(PageID.Value);
                }
            }
            // Outside design time the extension supplies null.
            return null;
        }
    }
}
