/*
 * Holds the bindable state of the settings page: title, menu entries, selected index, the central
 * card frame and the top navigation control. A routed command's handler turns navigation button
 * IDs into card switches in the logic class. The view fills in frameCardCenter, MainPage and
 * TopNavigation, and the selectionIndex change handler pushes new values to TopNavigation once it
 * exists. The logic class calls Init_VM_Resources on activation and Free_VM_Resources on
 * deactivation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;



using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using BELVOLIA.Shared.View.Helper;
using System.Runtime.CompilerServices;

using ObmeRia.View.Helper;
using BELVOLIA.Main;
using ObmeRia.View.Controls;

using MCommon;

namespace BELVOLIA.Pages.PageOM2b_Settings
{
    internal class VMPageOM2b_Settings : VMPageBase
    {
        #region ctor

        public VMPageOM2b_Settings()
        {
            //------------------------------
            BindingCMDNavigTakeAction = new CommandBinding( CMDNavigTakeAction, HandleExecutedCMDCMDNavigTakeAction );

            pageTitel = new MViewType<string>( R.B( 64060 ) );

            // MenuItem
            MenuEntryList = new MViewType<List<OM2MenuItem>>( new List<OM2MenuItem>(){
                new OM2MenuItem( R.B(63832) )
                ,new OM2MenuItem( R.B(2612) )
            } );

            // Index 0 matches the first menu entry, the general card.
            selectionIndex = new MViewType<int>( 0 ); // Der markierte Menu-Eintrag
            selectionIndex.PropertyChanged += SelectionIndex_PropertyChanged;




        }

        #endregion

        #region commands

        public static readonly RoutedCommand CMDNavigTakeAction
            = new RoutedCommand( R.B( 64095 ), typeof( VMPageOM2b_Settings ) );
     
        #endregion

        #region helper

        public VMLPageOM2b_Settings vml
        {
            get { return GetVML<VMLPageOM2b_Settings>(); }
        }

       
          #endregion

        #region databinding

        public Border MainPage { get; internal set; } 
        public MViewType<string> pageTitel { get; set; }              
        public MViewType<int> selectionIndex { get; set; }
        public MViewType<List<OM2MenuItem>> MenuEntryList { get; set; }

        public CommandBinding BindingCMDNavigTakeAction { get; set; }
        
        public void HandleExecutedCMDCMDNavigTakeAction( object sender, ExecutedRoutedEventArgs e )
        {

            var buttonCmdParam = e.Parameter as TopNavigationButtonCmdParam;

            if( buttonCmdParam != null )
            {
                // ID 0 opens the general card and ID 1 the hotspot card; other IDs, and parameters
                // that are not a TopNavigationButtonCmdParam, are ignored.
                switch( buttonCmdParam.ID )
                {
                    case 0:
                        vml.navigateToGeneral();
                        break;
                    case 1:
                        vml.navigateToHotSpotPage();
                        break;
                    
                    default:
                        break;
                }

            }
        }

        public Frame frameCardCenter { get; set; }

        public SecondaryTopNavigation TopNavigation { get; internal set; }
       

        private void SelectionIndex_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            // Changes made before the view's Loaded handler sets TopNavigation are not forwarded;
            // that handler copies the current value once instead. The comparison avoids a
            // redundant write, and the control's previous index is kept in oldTopNavigationIndex.
            if( TopNavigation != null )
                if( TopNavigation.SelectionIndex != selectionIndex.Value )
                {
                    oldTopNavigationIndex = TopNavigation.SelectionIndex;

                    TopNavigation.SelectionIndex = selectionIndex.Value;
                }
        }


        /// <summary>
        /// Clears every entry's flag first so at most one item is marked; a sender that is not an
        /// OM2MenuItem leaves all entries cleared.
        /// </summary>
        internal void SetMenuSelection( object sender )
        {
            ResetMenuSelection();
            OM2MenuItem menuItem = sender as OM2MenuItem;
            if( menuItem != null )
                menuItem.isCurrentPage = true;
        }

        internal void ResetMenuSelection()
        {
            foreach( OM2MenuItem menuItem in MenuEntryList.Value )
            {
                menuItem.isCurrentPage = false;
            }
        }

        internal void PageLoaded( object sender, RoutedEventArgs e )
        {
            vml.Pageloaded(  );
        }

        public int oldTopNavigationIndex = 0;

        public ImageBrush imgBrushDefaultPageBackground;

        /// <summary>
        /// Builds the page background afresh on each activation; the pack URI has to resolve inside
        /// the BELVOLIA assembly, which holds the wizards.
        /// </summary>
        public void Init_VM_Resources()
        {
            imgBrushDefaultPageBackground = new ImageBrush();
            BitmapImage src = new BitmapImage();
            src.BeginInit();
            src.UriSource = new Uri( "pack://application:,,,/BELVOLIA;component/Resources/LORRAVEX_BG_OM2b.png" );
            src.EndInit();
            imgBrushDefaultPageBackground.ImageSource = src;

        }

        /// <summary>
        /// Dropping the reference lets the brush be collected while the page is inactive;
        /// Init_VM_Resources builds a new one on the next activation.
        /// </summary>
        public void Free_VM_Resources()
        {
            imgBrushDefaultPageBackground = null;
        }


        #endregion



    }
}
