/*
 * Card manager for a settings page that registers the hotspot settings card and then the general
 * settings card. It then activates the start pages from the factory's application parameter, the
 * first without pushing a previous page and the rest with pushing. The loop stops at the first
 * page that fails to activate. The constructor takes the main view-model base from the given
 * page's wrapper and keeps the page itself if it is a VMLPageOM2b_Settings.
 */
using ObmeRia.MView.BaseClasses;
using BELVOLIA.OM2bPages.Card_Settings_General;
using BELVOLIA.OM2bPages.Card_Settings_Hotspot;
using BELVOLIA.Pages.PageOM2b_Settings;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;


namespace BELVOLIA.Main
{
    internal class VMLSettingsManageApp : VML_OM2b_CardManagBase
    {
        public VMLPageOM2b_Settings _pVMLPageOM2b_Settings;

        /// <summary>
        /// The cast to VMLPage2ManagWrapper throws if main is another type. The as-cast leaves the
        /// field null when main is not a VMLPageOM2b_Settings.
        /// </summary>
        public VMLSettingsManageApp(VMLPageBase main) : base(((VMLPage2ManagWrapper)main)._PM.GetVMLMainBase())
        {
            this._pVMLPageOM2b_Settings = (main as VMLPageOM2b_Settings);
        }

        public void SetMain_VMLPage(VMLPageBase main)
        {
            this._pVMLPageOM2b_Settings = (main as VMLPageOM2b_Settings);
        }

        public override bool Create()
        {
            bool flag = false;
            flag = base.Create();
            if (!flag)
            {
                return flag;
            }
            VMLCard_Settings_Hotspot settingsHotspot = new VMLCard_Settings_Hotspot();
            settingsHotspot._PM = this;
            this.AddPage(settingsHotspot, (int)PageIDApp.Card_Settings_Hotspot);
            VMLCard_Settings_General settingsGeneral = new VMLCard_Settings_General();
            settingsGeneral._PM = this;
            this.AddPage(settingsGeneral, (int)PageIDApp.Card_Settings_General);
            PageIDApp[] startPages = null;
            if (this._ivmFactory != null)
            {
                LORRAVEXAppParameter lorravexAppParameter = this._ivmFactory.GetParameter() as LORRAVEXAppParameter;
                if (lorravexAppParameter != null)
                    startPages = lorravexAppParameter.StartPages;
            }
            // Example: StartPages [X, Y] calls SetActivePage(X, false) and then SetActivePage(Y,
            // true); a false result stops the loop. Create still returns the base result.
            if (startPages != null && startPages.Length != 0)
            {
                bool includePrevPage2Stack = false;

                foreach (PageIDApp id in startPages)
                {
                    if (!this.SetActivePage((int)id, includePrevPage2Stack))
                        break;
                    else
                        includePrevPage2Stack = true;
                }
            }
            return flag;
        }
    }
}
