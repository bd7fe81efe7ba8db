/*
 * Holds the bindable values of the WPS result page. The placeholder description and empty profile
 * name are replaced by the page logic's SetDialogValues, and auto-connect starts enabled.
 */
using System.ComponentModel;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS.Pages.PageCnfWLANWPSResult
{
    public class VMPageCnfWLANWPSResult : VMPageBaseEx<VMLPageCnfWLANWPSResult, WizConnectionParameter>
    {
        #region Deklare variables

        #region MView related

        public MViewType<string> Description { get; set; }
        /// <summary>
        /// Nullable to suit a checkbox binding; the save step treats null the same as false.
        /// </summary>
        public MViewType<bool?> AutoConnectWhenAvailable { get; set; }
        public MViewType<string> ProfileName { get; set; }

        #endregion

        #endregion

        #region Constructor
        public VMPageCnfWLANWPSResult()
        {
            Description = new MViewType<string>("Ihr eingerichtetes Funknetzwerk hat den Netzwerknamen (SSID): <Bezeichnung Netzwerk>.");
            AutoConnectWhenAvailable = new MViewType<bool?>(true);
            ProfileName = new MViewType<string>("");
        }
        #endregion



    }
}
