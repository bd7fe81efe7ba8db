/*
 * View model for the message box page, exposing the title, message text and icon as bindable
 * values that the page logic fills on activation.
 */
using ObmeRia.View.Helper;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.MView;
using DlgManagerNS;

namespace DlgManagerNS.Pages.PageDlgErrorMessage
{
    public class VMPageDlgErrorMessage : VMPageBase
    {
        #region Helper

        /// <summary>
        /// nur aus Bequemlichkeit Zugriff auf V-Manager hier rein gesetzt
        /// </summary>
        public VMLPageDlgErrorMessage vml
        {
            get
            {
                // Resolves the page logic through the base class; param goes through this lookup,
                // so param depends on it.
                return GetVML<VMLPageDlgErrorMessage>();
            }
        }
        /// <summary>
        /// nur aus Bequemlichkeit Zugriff auf V-Manager hier rein gesetzt
        /// </summary>
        public MessageBoxParameter param
        {
            get
            {
                return vml.GetParam<MessageBoxParameter>();
            }

        }
        #endregion


        #region view elements
        // ----------------------------------------------------------------------
		public MViewType<string> PageTitle { get; set; }
        public MViewType<string> ErrorMessage { get; set; }
        public MViewType<System.Windows.MessageBoxImage> Icon { get; set; }

		#endregion

		// ======================================================================================
		// simple constructor
		//
		#region Constructor
        public VMPageDlgErrorMessage()
        {
            // All three start empty or None, so bindings have a value before the page logic copies
            // the parameter in.
            ErrorMessage = new MViewType<string>("");
            PageTitle = new MViewType<string>("");
            Icon = new MViewType<System.Windows.MessageBoxImage>(System.Windows.MessageBoxImage.None);
			
			// -------------------------------------------------------
			// for design time demonstration
			if( HelperDesignTime.IsInDesignTime )
			{
                Icon.Value = System.Windows.MessageBoxImage.Hand;
                ErrorMessage.Value = "Dies ist der Messageboxtext. Er ist mal laenger, mal kuerzer\nhat eine Zeilenumbruch\n\noder auch zwei.\n\nund auch eine lange lange lange lange lange lange lange lange lange lange lange Zeile.";
			}
        }
        #endregion



    }
}
