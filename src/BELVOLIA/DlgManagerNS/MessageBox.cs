/*
 * Provides a modal message box drawn by the dialog manager instead of the WPF one, and returns a
 * standard MessageBoxResult. The constructors are private, so only the static Show methods create
 * instances. Each Show builds a MessageBoxParameter and a DlgManager for the owner and stores
 * title, text, buttons and icon through SetErrorMessage. If Init succeeds, it shows the dialog
 * across the owner's client area and reads MsgBoxResult from the shared parameter, then calls
 * Cleanup.
 */
using System.Windows;
using DlgManagerNS.Main;
using DlgManagerNS.Pages.PageDlgErrorMessage;
using DlgManagerNS.Shared.Model;

namespace DlgManagerNS
{
  /// <remarks>
  /// In Wpf gibt es zwei MessageBoxs.
  /// Die erste ist die *.Forms.MessageBox, die zweite *.Presentation.MessageBox.
  /// </remarks>
  public class MessageBox : DlgStarterBase
  {
    
    // ============================================================
    #region Singleton ============================================

    #region protected Construnctors =============================

    private MessageBoxParameter _parameter;

    /// <summary>
    /// Constructor
    /// </summary>
    private MessageBox():base() 
    {
    }
		
    private MessageBox(Window owner)
    {
        _parameter = new MessageBoxParameter(owner);

        _dlgManager = new DlgManager(owner, _parameter);

    }
    #endregion
    

    public bool Init()
    {
        return _dlgManager.Init();
    }

    protected MessageBoxResult ShowDialog()
    {
        // Always fills the owner's client area; the result is read from the parameter that the
        // dialog updated.
        _dlgManager.ShowDialogFillingClientAreaOfOwner();
        return _parameter.MsgBoxResult;
    }

    // --------------------------------------------------------------------------

    public void SetErrorMessage(string title, string message)
    {
        _parameter.ErrorMessage = message;
        _parameter._windowTitle = title;
    }

    // --------------------------------------------------------------------------
    public void SetErrorMessage(string title, string message, OM2MessageBoxButton msgBoxButton, MessageBoxImage msgBoxImage)
    {
        SetErrorMessage(title, message);
        _parameter.MsgBoxButton = msgBoxButton;
        _parameter.MsgBoxImage = msgBoxImage;
    }


    // --------------------------------------------------------------------------
    public static MessageBoxResult Show(Window owner, string title, string message, System.Windows.MessageBoxButton msgBoxButton, System.Windows.MessageBoxImage msgBoxImage)
    {
        MessageBoxResult rc = System.Windows.MessageBoxResult.None;

        MessageBox msgBox = new MessageBox(owner);
        // The cast keeps the numeric value of the WPF button enum, so which OM2MessageBoxButton
        // member is used depends on how that enum numbers its members.
        msgBox.SetErrorMessage(title, message, (OM2MessageBoxButton)msgBoxButton, msgBoxImage);
        // The dialog is shown only when Init succeeds; otherwise None is returned.
        if (msgBox.Init())
            rc = msgBox.ShowDialog(); // show error message to the user
        // Called on both paths, whether or not the dialog was shown.
        msgBox.Cleanup();

        return rc;
    }
    public static MessageBoxResult Show(System.Windows.Window owner, string title, string message, OM2MessageBoxButton msgBoxButton, System.Windows.MessageBoxImage msgBoxImage)
    {
        MessageBoxResult rc = System.Windows.MessageBoxResult.None;

        MessageBox msgBox = new MessageBox(owner);
        msgBox.SetErrorMessage(title, message, msgBoxButton, msgBoxImage);
        if (msgBox.Init())
            rc = msgBox.ShowDialog(); // show error message to the user
        msgBox.Cleanup();

        return rc;
    }
    #endregion
  }
}
