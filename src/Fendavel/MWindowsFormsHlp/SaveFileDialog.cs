namespace MWindowsFormsHlp
{
  using System.Windows.Forms;

  /// <summary>
  /// http://msdn.microsoft.com/en-us/library/microsoft.win32.savefiledialog.aspx
  /// For a normal SaveFileDialog, see:
  /// http://msdn.microsoft.com/en-us/library/system.windows.forms.savefiledialog.aspx
  /// http://www.codeproject.com/Articles/8873/A-WPF-Dialog-Library
  /// </summary>
  public static class SaveFileDialog
  {
    /// <summary>
    /// Same contract as OpenFileDialog.Show: filename goes in and comes back, on cancel too.
    /// </summary>
    public static bool Show(string title, string Directory, ref string filename, string Filter)
    {
      bool ret = false;
      System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
      dlg.Title = title;
      dlg.Filter = Filter;

      // We check the file existance ourselves, since we will probably want to save:
      dlg.CheckFileExists = false;
      // The path may not exist yet either, so the caller has to verify or create it.
      dlg.CheckPathExists = false;
      dlg.RestoreDirectory = true;
      if (!string.IsNullOrEmpty(Directory))
      {
        dlg.InitialDirectory = Directory;
      }
      // Set after InitialDirectory; a path inside FileName can override the starting folder.
      dlg.FileName = filename;
      DialogResult result = dlg.ShowDialog();
      filename = dlg.FileName;
      if (result == System.Windows.Forms.DialogResult.OK)
      {
        ret = true;
      }

      return ret;
    }
  }
}
