/*
 * Collects the uninstall's fixed settings: driver service names, display name and paths, retry
 * counts, timeouts in milliseconds, configuration lookup names, a log file name and a global mutex
 * name. It also holds two AutoResetEvents. Two properties pick a string id by pointer size and
 * return the text that AssemblyResourceData.GetString gives for that id.
 */
using System;
using System.Security.Principal;
using System.IO.Compression;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Fendavel.MSystemHlp;

namespace OnlineManager.Uninstall
{
  internal static partial class UninstallSettings
  {

    /// <summary>
    /// 5000 milliseconds, so five seconds.
    /// </summary>
    private const uint ServiceStopTimeout = 5000u;

    private const string FilterDriverService3 = "BrirenixNM3";

    private const string FilterDriverService6 = "BrirenixNM6";

    private const string FilterDriverDisplayName = "Brirenix Online Manager Packet Filter Driver";

    private const string FilterDriverPath3 = "NMInfraIS2\\Driver\\BrirenixNM3.sys";

    private const string FilterDriverPath6 = "NMInfraIS2\\Driver\\BrirenixNM6.sys";

    private const int DriverRetryCount = 30;

    private const string PnpTdiGroup = "PNP_TDI";

    private const string UninstallInfoUrl = "http://redirect.example/access-software/om/om2_00_deinstall.htm";

    private const int WaitRetryCount = 30;

    private const string DefaultPageId = "PageConnOverview";

    private const string LastActivePageXPath = "/Configuration/LastActivePageIDAppStack/PageID";

    private const string ConfigFolderName = "config";

    private const string ConfigExtension = ".config";

    private const string LogFileName = "OnlineManager_Uninstall.log";
    /// <summary>
    /// Both events start unsignaled and reset after releasing one waiter, so each Set wakes at most
    /// one WaitOne.
    /// </summary>
    private static AutoResetEvent shutdownEvent = new AutoResetEvent (false);
    private static AutoResetEvent exitEvent = new AutoResetEvent (false);
    private const int ShutdownRetryCount = 30;

    /// <summary>
    /// 22000 milliseconds, so 22 seconds.
    /// </summary>
    private const int ShutdownTimeout = 22000;

    private const string ProductName = "Online Manager";

    /// <summary>
    /// The Global\ prefix places the mutex in the global kernel namespace, so processes in every
    /// session see the same mutex.
    /// </summary>
    private const string ShutdownMutexName = "Global\\OnlineManagerShutdownMtx";

    private static string PlatformDependentName
    {
      get
      {
        // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, so a 32-bit process gets id
        // 2105 and a 64-bit process gets 2126.
        if (IntPtr.Size < 8)
          return AssemblyResourceData.GetString (2105);
        return AssemblyResourceData.GetString (2126);
      }
    }

    private static string PlatformDependentPath
    {
      get
      {
        // Same pointer-size test as above: id 2147 for a 32-bit process and 2212 for a 64-bit one.
        if (IntPtr.Size < 8)
          return AssemblyResourceData.GetString (2147);
        return AssemblyResourceData.GetString (2212);
      }
    }
  }
}
