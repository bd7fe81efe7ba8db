/*
 * Holds the logic of a settings page that shows one child card at a time in a central frame,
 * switched through a VMLSettingsManageApp that is created once in OnInitPage. OnSetActive resets
 * the view model's resources, title and selection and passes activation on to the active card.
 * OnKillActive does the reverse, but refuses while the hotspot card reports that closing is
 * blocked. On load, navigate2PageState picks the starting card from the deep-link target in
 * AppParam. Each switch updates the menu highlight and refills the frame only when the card
 * actually changes.
 */
using System;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

using MCommon.Helper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;

using ObmeRia.MView.BaseClasses;

using BELVOLIA.Main;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;
using BELVOLIA.OM2bPages.Card_Settings_Hotspot;

namespace BELVOLIA.Pages.PageOM2b_Settings
{
    internal class VMLPageOM2b_Settings : VML_OM2b_FullPageBase<VMLPageOM2b_Settings,VMPageOM2b_Settings>
    {
        private VMLSettingsManageApp _vmlSettingsManageApp = null;       
        public VMLPageOM2b_Settings() : base( PageIDApp.PageOM2b_Settings ) { }
              

        #region Locical

        public override void OnInitPage()
        {
            base.OnInitPage();  //! es wird natürlich als erstes die anderseitige Logik aufgerufen

            // Created after base.OnInitPage. OnSetActive, OnKillActive and CleanUp use this field
            // directly, so they require OnInitPage to have run first.
            _vmlSettingsManageApp = new VMLSettingsManageApp( this );
            _vmlSettingsManageApp.Create(); 
                       
            // das darf nur im OnInitPage, welches nur einmalig im Programmleben aufgerufen wird, sonst verlierst du dein Programmstatus hier!
            _appxWindowHandling.RegisterQueryCancelTarget( this );           
        }

        public override void OnCleanupPage()
        {
            // Undoes the registration made in OnInitPage, before the cards and the base class
            // clean up.
            bool unregistered = _appxWindowHandling.UnregisterQueryCancelTarget( this );

            CleanUp();

            base.OnCleanupPage();
        }

       
        public override bool OnSetActive()
        {

            vm.Init_VM_Resources();
            // Index 0 is the general card's menu position, the same value SetMenueSelection uses
            // for it.
            vm.selectionIndex.Value = 0;
            vm.pageTitel.Value = R.B(20027);


            var activePage = _vmlSettingsManageApp.GetActivePage(); // reagiert der Page auf onsetactive
            if( activePage != null )
                activePage.OnSetActive();


            return base.OnSetActive();
        }
      
        public override void OnShowPage()
        {
            base.OnShowPage();
        }
        public override bool OnKillActive()
        {
            int? activePageID = _vmlSettingsManageApp.GetActivePageID();

            // Only the hotspot card can veto. Returning false skips the card's OnKillActive, the
            // resource release and the base call, so the page stays active.
            if( activePageID == (int)PageIDApp.Card_Settings_Hotspot )
                if( ((VMLCard_Settings_Hotspot)_vmlSettingsManageApp.GetActivePage()).IsClosingBlocked() )
                    return false;

            var activePage = _vmlSettingsManageApp.GetActivePage(); 
            if( activePage != null )
                activePage.OnKillActive();

            vm.Free_VM_Resources();

            return base.OnKillActive();
        }

        
       

        private bool CleanUp()
        {
            bool result = true;            
            if( _vmlSettingsManageApp.Cleanup(false) == false )
            {
                result = false;
            }
            return result;
        }



        #region Menu-Navg

        /// <summary>
        /// Maps a card ID to its menu text and selection index. An ID outside the three handled
        /// ones leaves text null, so neither the index nor the highlight changes. The highlight is
        /// matched by comparing localized text, so an entry is marked only if MenuEntryList holds
        /// an item with exactly that text.
        /// </summary>
        private void SetMenueSelection( int? id )
        {
            string text = null;

            if( id == (int)PageIDApp.Card_Settings_General )
            {
                text = R.B( 63832 );
                vm.selectionIndex.Value = 0;
            }

            else if( id == (int)PageIDApp.Card_Settings_Hotspot )
            {
                text = R.B( 2612 );
                vm.selectionIndex.Value = 1;
            }

            else if( id == (int)PageIDApp.Card_Settings_Messages )
            {
                text = R.B( 63851 );
                vm.selectionIndex.Value = 2;
            }

            if( !String.IsNullOrEmpty( text ) )
            {
                foreach( OM2MenuItem menuitem in vm.MenuEntryList.Value )
                {
                    if( menuitem.MenuText != text )
                        continue;

                    vm.SetMenuSelection( menuitem );
                    break;
                }
            }

        }
        #endregion


        /// <summary>
        /// Reads the previous ID before switching, so the frame is refilled only when SetActivePage
        /// succeeds and the ID differs. For example, going from general to hotspot fills the frame,
        /// while choosing general again only updates the menu. A null frame returns false and does
        /// nothing.
        /// </summary>
        private bool SetUpdateCardTo( PageIDApp id, VMLSettingsManageApp manag, Frame frame )
        {
            bool b = false;
            if( frame != null )
            {
                int? pi = manag.GetActivePageID();

                b = manag.SetActivePage( (int)id );
                SetMenueSelection( (int)id );

                if( ( b ) && ( pi != (int)id ) )
                    FillPageFrame( id, frame );
            
            }
            return b;
        }


        private bool setCenterCardTo( PageIDApp id )
        {
            return SetUpdateCardTo( id, _vmlSettingsManageApp, vm.frameCardCenter );
        }

      


        public void navigate2PageState()
        {
            // With a parameter, the deep link decides the card. Hotspot opens that card and clears
            // the link. General opens the general card and keeps the link only when the tag
            // contains "iptv", compared in lower case. Anything else falls back to general.
            if (_param != null) //Wenn Anwendung über ein Advise_..WindowDIT2...geöffnet wird!!!!
            {
                if (AppParam._OM2b_PageSwitch_deeplink == PageIDApp.Card_Settings_Hotspot)
                {
                    navigateToHotSpotPage();
                    AppParam._OM2b_PageSwitch_deeplink = PageIDApp.nothing;
                }
                else if (AppParam._OM2b_PageSwitch_deeplink == PageIDApp.Card_Settings_General)
                {
                    navigateToGeneral();
                    if (!(AppParam._OM2b_PageSwitch_deeplinkTag as string).ToLower().Contains("iptv"))
                    { //Einstellungwurde nicht entdeckt
                        AppParam._OM2b_PageSwitch_deeplink = PageIDApp.nothing;
                    }


                }
                else
                {
                    navigateToGeneral();
                }
            }
            else  //Anwendung wurde normal von LORRAVEX4D aus geöffnet -> ...001 egal welche Seite, diese soll geöffnet werden
            {
                navigateToGeneral();
            }


        }

        /// <summary>
        /// Reached from the view model's PageLoaded handler, which runs when the view raises
        /// Loaded.
        /// </summary>
        public void Pageloaded( )
        {
            navigate2PageState();
        }


        internal void navigateToHotSpotPage()
        {

            bool navigated = setCenterCardTo(PageIDApp.Card_Settings_Hotspot);
     




        }

        internal void navigateToGeneral()
        {
            setCenterCardTo( PageIDApp.Card_Settings_General );


        }



        #endregion



    }

}
