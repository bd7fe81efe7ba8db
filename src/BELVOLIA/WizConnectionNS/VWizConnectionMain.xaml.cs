/*
 * Main wizard window. It wires three frames to their page factories, applies a glass effect to the
 * top border and switches that border between its original background and a transparent one.
 * Window-state requests are answered with ErrorCode 1. A close request permits closing and closes
 * the window unless a close is already under way. DPI is read from the window handle through
 * System.Drawing.
 */
using System.Windows;
using System.Windows.Controls;
using ObmeRia.View.Interfaces;
using ObmeRia.View.BaseClasses;
using ObmeRia.View.Helper;
using WizConnectionNS.Shared.View.Helper;
using ObmeRia.View.Controls;
using System.Windows.Interop;
using MWindowsFormsHlp;
using System.Windows.Media;
using ObmeRia.MView;
using System.Windows.Automation.Peers;
using ObmeRia;

namespace WizConnectionNS
{
  /// <summary>
  /// Interaction logic for VWizConnectionMain.xaml
  /// </summary>
  public partial class VWizConnectionMain : VMainBase
  {
    #region Field

    private VPages _vPages;
    private VNavigBottomFact _vNavigBottom;
    private VNavigTopFact _vNaviTop;
    /// <summary>
    /// Holds the brush the top border had after InitializeComponent, so RestoreNormalBackground can
    /// put it back after RestoreTransparentBackground.
    /// </summary>
    private Brush _backgroundFrmTop;

    public bool IsDialog = true;

    #endregion


    #region Ctor

    public VWizConnectionMain()
    {
      InitializeComponent();
      _backgroundFrmTop = this.borderFrmTop.Background;
    }

    #endregion

    #region Methods

    public override bool Init()
    {
      this._vPages = new VPages();
      this._vNavigBottom = new VNavigBottomFact();
      this._vNaviTop = new VNavigTopFact();

      // The content, bottom and top frames are registered before base.Init is called, so anything
      // base.Init does with this map sees all three.
      this._framePageFactoryDict.Add(this.frmContent, this._vPages);
      this._framePageFactoryDict.Add(this.frmNaviBottom, this._vNavigBottom);
      this._framePageFactoryDict.Add(this.frmTop, this._vNaviTop);

      bool hr = base.Init();
      this.SetGlasControl(this.borderFrmTop);

      return hr;
    }

    protected override void OnBaseChangeViewContent(object sender, ChangeContentEventArgs e)
    {
      base.OnBaseChangeViewContent(sender, e);
    }
    

    protected override void OnBaseChangeWindowState(object sender, CustomEventArgs<WindowControlID> e)
    {
      // ErrorCode is set to 1 before the switch, so every ID returns 1, including IDs that have no
      // case.
      e.ErrorCode = 1;
      switch (e.ID)
      {
        case WindowControlID.Close:
          this._allowWindowClose = true;
          // Calling Close only while _isWindowClosing is not set keeps a close request made during
          // closing from calling Close again.
          if (!this._isWindowClosing)
          {
            this.Close();
          }
          break;
        case WindowControlID.Activate:
        case WindowControlID.Minimize:
        case WindowControlID.Move:
        case WindowControlID.Focus:
          break;

        default:
          break;
      }
    }

    protected override void OnClosingBase(object sender, System.ComponentModel.CancelEventArgs e)
    {
      base.OnClosingBase(sender, e);
    }
    
    public override float GetDpiX()
    {
      // Set up access to the Wizard's window.
      System.Drawing.Graphics graphics =
          System.Drawing.Graphics.FromHwnd(this._hwnd.Handle);

      // Return the graphics object's horizontal resolution.
      return graphics.DpiX;
    }

    public override float GetDpiY()
    {
      // Set up access to the Wizard's window.
      System.Drawing.Graphics graphics =
          System.Drawing.Graphics.FromHwnd(this._hwnd.Handle);

      // Return the graphics object's vertical resolution.
      return graphics.DpiY;
    }

    public override void RestoreNormalBackground()
    {
      this.borderFrmTop.Background = this._backgroundFrmTop;
      HwndSource source = HwndSource.FromHwnd(this._hwnd.Handle);
      // Also resets the window's composition background to the system active-border color.
      source.CompositionTarget.BackgroundColor = System.Windows.SystemColors.ActiveBorderColor;
    }

    public override void RestoreTransparentBackground()
    {
      this.borderFrmTop.Background = Brushes.Transparent;
    }

    #endregion

  }

}
