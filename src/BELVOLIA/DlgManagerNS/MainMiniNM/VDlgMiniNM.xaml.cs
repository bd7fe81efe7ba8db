/*
 * Runs a small draggable WPF window. Init maps its content frame to a page factory and fetches the
 * application configuration. Before the window first appears, its saved placement is restored from
 * that configuration, and when it closes the placement is written back. Init must run first,
 * because closing saves the placement only through the configuration that Init stored. A minimize
 * request is the only window-control request that closes the window. Closing also reports to the
 * application model unless IsBeingClosedFromAppX is set.
 */
using DlgManagerNS.Shared.MView;
using DlgManagerNS.Shared.View.Helper;
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.View.BaseClasses;
using ObmeRia.View.Helper;
using ObmeRia.View.Interfaces;
using System;
using System.Windows;
using System.Windows.Input;

namespace DlgManagerNS.MainMiniNM
{
    public partial class VDlgMiniNM : VMainBase, IWindowOwnableWithStartupLocation
    {
        VPages _vPages;
        ObmeRia.Model.IConfiguration _config;

        /// <summary>
        /// When this is true, OnClosingBase does not call MiniNMCloseClicked. Set it before closing
        /// the window if the close should not be reported.
        /// </summary>
        public bool IsBeingClosedFromAppX { get; set; }

        /// <summary>
        /// These offsets are passed to SetInitialPlacementForMiniNM when the configuration holds no
        /// saved placement.
        /// </summary>
        double _initialPositionXOffset = 30;
        double _initialPositionYOffset = 30;

        public VDlgMiniNM() 
        {
            Closed += VDlgMiniNM_Closed;

            InitializeComponent();
        }     

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove lets a press of the left button anywhere on the window drag the whole
            // window.
            DragMove();
        }

        void VDlgMiniNM_Closed(object sender, EventArgs e)
        {
            this.Closed -= VDlgMiniNM_Closed;
        }



        /// <summary>
        /// Called once before Window is shown => create all needed pages
        /// (NEEDS TO BE CALLED IN INHERITED WINDOWS BEFORE CALLING OTHER METHODS!)
        /// </summary>
        public override Boolean Init()
        {
            _vPages = new VPages(); 

            // The frame is mapped to its page factory before base.Init runs, so the entry already
            // exists during base initialization.
            _framePageFactoryDict.Add(frmContent, _vPages);
        
            Boolean fRet = base.Init();

            ITAHMAppModelMain appModelMain = Application.Current as ITAHMAppModelMain;
            if (appModelMain != null)
            {
                // This is kept for OnClosingBase, which stores the placement here. It stays null
                // when the application does not implement ITAHMAppModelMain, and then no placement
                // is saved.
                _config = appModelMain.GetIConfiguration();
            }

            return fRet;
        }

        protected override void OnBaseChangeWindowState(Object sender, CustomEventArgs<WindowControlID> e)
        {
            e.ErrorCode = 1;

            switch (e.ID)
            {
                // Minimize is the only ID that reaches the closing code. Maximize, Restore, Close
                // and any other ID return at once, after ErrorCode has already been set.
                case WindowControlID.Minimize:
                    break;
                case WindowControlID.Maximize:
                case WindowControlID.Restore:
                case WindowControlID.Close:
                default:
                    return;
            }

            _allowWindowClose = true;
            // Close is called only while _isWindowClosing is false, so a request that arrives
            // during closing does not start a second close.
            if (!_isWindowClosing)
            {
                this.Close();
            }
        }

        protected override void OnClosingBase(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ObmeRia.View.Helper.WINDOWPLACEMENT wndplacement;
            if (_config != null && WindowPlacementHelper.GetWindowPlacement(this, out wndplacement) && _config != null)
            {
                // The placement is saved once and _config is then cleared. A repeated closing pass
                // therefore skips this block and does not overwrite the stored value.
                _config.MiniNMWndPlacement = new WINDOWPLACEMENTWrapper(wndplacement);

                _config = null;
            }
            ITAHMAppModelMain appModelMain = Application.Current as ITAHMAppModelMain;
            // The application model is cast to IAppXWindowHandling to report the close.
            if (appModelMain != null && !IsBeingClosedFromAppX)
            {
                ((IAppXWindowHandling)appModelMain).MiniNMCloseClicked();
            }

            base.OnClosingBase(sender, e);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // place window according settings saved and ensure that window is on visible screen
            ITAHMAppModelMain appModelMain = Application.Current as ITAHMAppModelMain;
            if (appModelMain != null)
            {
                IConfiguration config = appModelMain.GetIConfiguration();
                if (config != null)
                {
                    WINDOWPLACEMENTWrapper wndPlacement = null;
                    if (config != null)
                    {
                        wndPlacement = config.MiniNMWndPlacement;
                    }

                    // Without a saved placement, the helper places the window using the 30/30
                    // offsets. Otherwise the saved placement is restored, and the helper adjusts
                    // the position.
                    if (wndPlacement == null)
                    {
                        WindowPlacementHelper.SetInitialPlacementForMiniNM(this, _initialPositionXOffset, _initialPositionYOffset);
                    }
                    else
                    {
                        // The size from before the restore is reapplied as two real changes. For
                        // example, a Width of 300 becomes 301 and then 300, so the size is set
                        // again after the placement was applied and ends where it started.
                        Double actWidth = Width;
                        Double actHeight = Height;
                        
                        WindowPlacementHelper.RestoreWindowPlacementAndAdjustPosition(this, wndPlacement);
                        
                        Width = actWidth + 1;
                        Height = actHeight + 1;
                        Width = Width - 1;
                        Height = Height - 1;
                    }
                } 
            }

            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// Implements IWindowOwnableWithStartupLocation
        /// </summary>
        /// <returns>(startup location)</returns>
        public WindowStartupLocation GetStartupLocation()
        {
            return WindowStartupLocation.CenterScreen;
        }
        
    }
}
