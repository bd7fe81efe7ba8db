/*
 * Markup extension that lets XAML in the designer obtain the shared factory, or one of its view
 * models when PageID is set; at run time it yields null. It goes through GetVMInstance, so it
 * returns only view models that already exist, such as the two navigation models.
 */
using ObmeRia.MView.Helper;
using System;
using BELVOLIA.Shared.View.Helper;
using System.Windows.Markup;

namespace BELVOLIA.Shared.MView
{
    //DISP-Nr.
    internal class TAHMVMFactoryExt : MarkupExtension
    {
        public TAHMVMFactoryExt()
        {
        }
        public PageIDApp? PageID { get; set; }
        /// <summary>
        /// Liefert im Designer das ViewModel zur PageID bzw. die Factory
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (HelperDesignTime.IsInDesignTime)
            {
                if (PageID != null)
                    return TAHMVMStatic.ViewModelFactory.GetVMInstance((PageIDApp)PageID);
                else
                    return TAHMVMStatic.ViewModelFactory;
            }
            //Sonst
            return null;
        }
    }
}
