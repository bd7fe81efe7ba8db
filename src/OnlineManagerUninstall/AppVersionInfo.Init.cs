using System;
using System.IO;
using Fendavel.MSystemHlp;

namespace OnlineManager.Uninstall
{
  internal static partial class AppVersionInfo
  {
    /// <summary>
    /// Loads the setup data once, from AppBaseData.ini beside this program.
    /// </summary>
    private static void EnsureInitialized ()
    {
      if (AppBaseIniData.IsInit)
        return;
      try
      {
        AppBaseIniData.Load (Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "AppBaseData.ini"));
      }
      catch (Exception)
      {
        // no setup data: the version stays unknown
      }
    }

    private static string FormatVersion (string version)
    {
      if (cachedVersion == null && !string.IsNullOrEmpty (version))
        cachedVersion = version.Trim ();
      return cachedVersion ?? "?";
    }
  }
}
