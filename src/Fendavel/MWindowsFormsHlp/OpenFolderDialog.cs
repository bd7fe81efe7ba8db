namespace MWindowsFormsHlp
{
  using System.Windows.Forms;

  /// <summary>
  /// http://www.codeproject.com/Tips/180218/WPF-s-OpenFolderDialog
  /// This is basically just a wrapper around FolderBrowserDialog so that it can be used in WPF
  /// </summary>
  public class OpenFolderDialog
  {
    /// <summary>
    /// path receives SelectedPath even on cancel; only the return value says whether it was chosen.
    /// </summary>
    public static bool Show(out string path)
    {
      bool ret = false;
      var fbd = new FolderBrowserDialog();
      DialogResult result = fbd.ShowDialog();
      path = fbd.SelectedPath;
      if (result == System.Windows.Forms.DialogResult.OK)
      {
        ret = true;
      }

      return ret;
    }
  
  }
}
