/*
 * Holds the message box's text, buttons, icon and result, and sizes the dialog from the owner
 * window.
 */
using ObmeRia;
using System.Windows;
using ObmeRia.View.Helper;
using ObmeRia.View.Controls;
using DlgManagerNS;
using DlgManagerNS.Shared.MView;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS
{
  public class MessageBoxParameter : DlgManagerParameter
  {
    public string ErrorMessage { get; set; }
    public OM2MessageBoxButton MsgBoxButton { get; set; }
    public MessageBoxImage MsgBoxImage { get; set; }
    public MessageBoxResult MsgBoxResult { get; set; }

    public MessageBoxParameter(Window owner)
        : base()
    {
        _startMode = DlgManagerStartMode.DlgErrorMessage;
        _windowTitle = "Error";
        _buttonBarVisibility = System.Windows.Visibility.Visible;

        MsgBoxResult = System.Windows.MessageBoxResult.None;

        SizeToContent = System.Windows.SizeToContent.Height;
        // Width follows the owner, and height grows with the content but not below the owner's
        // height; owner must not be null, since its sizes are read here.
        Width = owner.ActualWidth;
        MinHeight = owner.ActualHeight;
    }
  }
}
