using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using System;
using WizFWUpdateNS.Shared.View.Helper;

namespace WizFWUpdateNS.Shared.MView
{
	/// <summary>
	/// [Markup(WizFWUpdateVMFactoryExt(pageid))] delivers the associated ViewModel for the pageid 
	/// in Designtime otherwise it delivers null.
	/// </summary>
	internal class WizFWUpdateVMFactoryExt : System.Windows.Markup.MarkupExtension
	{
		/// <summary>
		/// Null asks for the factory itself, not a page view model.
		/// </summary>
		public PageIDWizFWUpdate? PageID { get; set; }
		
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// At run time this returns null, so the real view model has to be set in code.
			if (HelperDesignTime.IsInDesignTime)
			{
				if (PageID == null)
				{
					return WizFWUpdateVMStatic.ViewModelFactory;
				}
				else
				{
					// GetVMInstance does not create, so this depends on the constructor having
					// made all page view models in design time.
					return WizFWUpdateVMStatic.ViewModelFactory.GetVMInstance((PageIDWizFWUpdate)PageID);
				}
			}
			else
				return null;
			
		}
	}
}
