/*
 * Wraps the Windows Forms open-file dialog so it can be shown from WPF. Show sets up the dialog to
 * require an existing file and path, restore the working directory, and start from the given
 * folder and file name. It returns true only for OK. ShowWithOwner creates a tiny invisible WPF
 * window owned by the caller's window and shows it modally. It runs Show from that window's Loaded
 * handler, so the file dialog opens while the owner is blocked, and the result is copied out once
 * the proxy closes.
 */
using System.Windows;

namespace MWindowsFormsHlp
{
  using System.Windows.Forms;

  /// <summary>
  /// https://msdn.microsoft.com/en-us/library/system.windows.forms.openfiledialog(v=vs.110).aspx
  /// http://www.codeproject.com/Articles/8873/A-WPF-Dialog-Library
  /// </summary>
  public static class OpenFileDialog
  {
    public static bool Show(string title, string Directory, ref string filename, string Filter)
    {
      bool ret = false;
      System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
      dlg.Title = title;
      dlg.Filter = Filter;
      dlg.CheckFileExists = true;
      dlg.CheckPathExists = true;
      dlg.RestoreDirectory = true;
      dlg.ShowReadOnly = false;
      // A null or empty directory leaves InitialDirectory at the dialog's default.
      if (!string.IsNullOrEmpty(Directory))
      {
        dlg.InitialDirectory = Directory;
      }
      dlg.FileName = filename;
      DialogResult result = dlg.ShowDialog();
      // The ref argument is overwritten even when the user cancels, with whatever name the dialog
      // held at that moment.
      filename = dlg.FileName;
      if (result == System.Windows.Forms.DialogResult.OK)
      {
        ret = true;
      }

      return ret;
    }

    /// <summary>
    /// The OpenFileDialog with an owner
    /// </summary>
    /// <param name="owner">The dialog is attached to this window, usually the main window</param>
    /// <param name="title">caption</param>
    /// <param name="Directory">initial directory</param>
    /// <param name="filename">Initial output file name</param>
    /// <param name="Filter">Filter shown in dialog</param>
    public static bool ShowWithOwner(System.Windows.Window owner, string title, string Directory, ref string filename, string Filter)
    { 
      bool ret = false;
      // A ref parameter cannot be captured by a lambda, so the handler works on these locals and
      // the values are copied back after the dialog closes.
      string inFilename = filename;
      string outFilename = null;

      var proxyWindow = GetProxyWindow(owner);

      RoutedEventHandler onLoaded = (sender, e) =>
      {
        ret = Show(title, Directory, ref inFilename, Filter);
        outFilename = inFilename;
        // Closing the proxy is what makes the blocking proxyWindow.ShowDialog below return.
        proxyWindow.Close();
      };

      proxyWindow.Loaded += onLoaded;

      // this will block
      proxyWindow.ShowDialog();

      // If Loaded never ran, filename becomes null and the method returns false.
      filename = outFilename;
      proxyWindow.Owner = null;
      proxyWindow.Loaded -= onLoaded;

      return ret;
    }

    /// <summary>
    /// The proxy is a 1x1 transparent, borderless window centred on the owner and kept out of the
    /// taskbar. WPF allows transparency only with WindowStyle.None.
    /// </summary>
    private static System.Windows.Window GetProxyWindow(System.Windows.Window owner)
    {
      var proxyWindow = new System.Windows.Window
      {
        Owner = owner,
        ShowInTaskbar = false,
        WindowStyle = System.Windows.WindowStyle.None,
        AllowsTransparency = true,
        Background = System.Windows.Media.Brushes.Transparent,
        Width = 1,
        Height = 1,
        WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner
      };

      return proxyWindow;
    }
  }
}
