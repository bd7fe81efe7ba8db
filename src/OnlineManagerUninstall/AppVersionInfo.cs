/*
 * Exposes the product version as a string: each read of ProductVersion first calls
 * EnsureInitialized, then passes AppBaseIniData.Version through FormatVersion and returns what
 * FormatVersion gives.
 */
using System;
using Fendavel.MSystemHlp;

namespace OnlineManager.Uninstall
{
  internal static partial class AppVersionInfo
  {
    
    private static string cachedVersion;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline"), global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"), global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Performance", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.String")]
    static AppVersionInfo ()
    {
    }
    
    public static string ProductVersion
    {
      get
      {
        // This call must come before AppBaseIniData.Version is read, so the version is formatted
        // only after initialization has run.
        AppVersionInfo.EnsureInitialized ();
        return AppVersionInfo.FormatVersion (AppBaseIniData.Version);
      }
    }
  }
}
