using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ServiceProcess;
using System.Threading;
using System.Xml;
using Fendavel.MSystemHlp;
using NMAppAdmin;

namespace OnlineManager.Uninstall
{
  /// <summary>
  /// The uninstall tasks, each run with the settings above; every step is written to the log.
  /// </summary>
  internal static partial class UninstallSettings
  {
    /// <summary>
    /// Process name of the main program that /forceshutdown asks to close.
    /// </summary>
    private const string MainProgramProcessName = "BELVOLIA";

    internal static UninstallStatus Run (OMAppAdminTasks task)
    {
      UninstallStatus status;
      try
      {
        switch (task)
        {
          case OMAppAdminTasks.Init: status = Init (); break;
          case OMAppAdminTasks.Register: status = RegisterDriver (DriverServiceOfThisSystem (), DriverPathOfThisSystem ()); break;
          case OMAppAdminTasks.Unregister: status = UnregisterDriver (DriverServiceOfThisSystem ()); break;
          case OMAppAdminTasks.UnregisterAll: status = UnregisterAll (); break;
          case OMAppAdminTasks.Cleanup: status = ResetLastActivePages (); break;
          case OMAppAdminTasks.CleanupAll: status = DeleteConfigurations (); break;
          case OMAppAdminTasks.ForceShutdown: status = ForceShutdown (); break;
          default: status = UninstallStatus.Aborted; break;
        }
      }
      catch (Exception e)
      {
        Log ("{0}: {1}", task, e.Message);
        status = UninstallStatus.UnknownFailure;
      }
      Log ("{0} -> {1} ({2})", task, status, (int)status);
      return status;
    }

    internal static void Log (string format, params object[] args)
    {
      try
      {
        File.AppendAllText (Path.Combine (Path.GetTempPath (), LogFileName), DateTime.Now.ToString ("s") + " " + string.Format (format, args) + Environment.NewLine);
      }
      catch (Exception)
      {
        // the log is best effort; the exit code carries the result
      }
    }

    private static UninstallStatus Init ()
    {
      Log ("{0} {1} uninstall ({2}); see {3}", ProductName, AppVersionInfo.ProductVersion, PlatformDependentName, UninstallInfoUrl);
      using (WindowsIdentity identity = WindowsIdentity.GetCurrent ())
      {
        if (!new WindowsPrincipal (identity).IsInRole (WindowsBuiltInRole.Administrator))
          return UninstallStatus.PermissionDenied;
      }
      return UninstallStatus.Success;
    }

    /// <summary>
    /// The 6 driver is the one for Windows Vista and later (NT 6), the 3 driver the one for older systems.
    /// </summary>
    private static string DriverServiceOfThisSystem ()
    {
      return Environment.OSVersion.Version.Major >= 6 ? FilterDriverService6 : FilterDriverService3;
    }

    private static string DriverPathOfThisSystem ()
    {
      return Environment.OSVersion.Version.Major >= 6 ? FilterDriverPath6 : FilterDriverPath3;
    }

    private static string InstallFolder
    {
      get { return AppDomain.CurrentDomain.BaseDirectory; }
    }

    /// <summary>
    /// The program's storage keeps each user's configuration, "user_&lt;name&gt;.config", in the data folder itself.
    /// </summary>
    private static string ConfigFolder
    {
      get { return Config.AppDataBaseFolder; }
    }

    /// <summary>
    /// The page stack as the program (ConfigUser) saves it; LastActivePageXPath is the older form.
    /// </summary>
    private const string SavedPageStackXPath = "/LastUsedPages/LastActivePageIDAppStack/String";

    private static UninstallStatus RegisterDriver (string service, string relativePath)
    {
      string binary = Path.Combine (InstallFolder, relativePath);
      for (int attempt = 0; attempt < DriverRetryCount; attempt++)
      {
        IntPtr scm = OpenSCManager (null, null, ScManagerAllAccess);
        if (scm == IntPtr.Zero)
          return UninstallStatus.PermissionDenied;
        try
        {
          IntPtr handle = CreateService (scm, service, FilterDriverDisplayName, ServiceAllAccess, ServiceKernelDriver, ServiceSystemStart,
                                         ServiceErrorNormal, binary, PnpTdiGroup, IntPtr.Zero, null, null, null);
          if (handle != IntPtr.Zero)
          {
            CloseServiceHandle (handle);
            return UninstallStatus.Success;
          }
          int error = Marshal.GetLastWin32Error ();
          if (error == ErrorServiceExists)
            return UninstallStatus.Skipped;
          if (error != ErrorServiceMarkedForDelete)
            return UninstallStatus.RegistryFailed;
        }
        finally
        {
          CloseServiceHandle (scm);
        }
        Thread.Sleep (1000);
      }
      return UninstallStatus.TimeoutFailed;
    }

    private static UninstallStatus UnregisterDriver (string service)
    {
      if (!StopService (service))
        return UninstallStatus.StopServicesFailed;
      IntPtr scm = OpenSCManager (null, null, ScManagerAllAccess);
      if (scm == IntPtr.Zero)
        return UninstallStatus.PermissionDenied;
      try
      {
        IntPtr handle = OpenService (scm, service, ServiceAllAccess);
        if (handle == IntPtr.Zero)
          return UninstallStatus.Skipped;
        try
        {
          return DeleteService (handle) ? UninstallStatus.Success : UninstallStatus.RemoveDriverFailed;
        }
        finally
        {
          CloseServiceHandle (handle);
        }
      }
      finally
      {
        CloseServiceHandle (scm);
      }
    }

    /// <summary>
    /// Waits ServiceStopTimeout for each try; a service that is not installed counts as stopped.
    /// </summary>
    private static bool StopService (string service)
    {
      // the filter drivers are kernel driver services, listed among the devices
      if (!Array.Exists (ServiceController.GetDevices (), d => d.ServiceName == service))
        return true;
      for (int attempt = 0; attempt < WaitRetryCount; attempt++)
      {
        try
        {
          using (ServiceController controller = new ServiceController (service))
          {
            if (controller.Status != ServiceControllerStatus.Stopped && controller.Status != ServiceControllerStatus.StopPending)
              controller.Stop ();
            controller.WaitForStatus (ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds (ServiceStopTimeout));
            return true;
          }
        }
        catch (InvalidOperationException)
        {
        }
        catch (System.ServiceProcess.TimeoutException)
        {
        }
      }
      return false;
    }

    private static UninstallStatus UnregisterAll ()
    {
      UninstallStatus status = UninstallStatus.Success;
      foreach (string service in new[] { FilterDriverService3, FilterDriverService6 })
      {
        UninstallStatus one = UnregisterDriver (service);
        if (one >= UninstallStatus.StopServicesFailed)
          status = one;
      }
      foreach (string file in new[] { FilterDriverPath3, FilterDriverPath6 })
      {
        string path = Path.Combine (InstallFolder, file);
        try
        {
          if (File.Exists (path))
            File.Delete (path);
        }
        catch (IOException)
        {
          status = UninstallStatus.RebootRequired;
        }
        catch (UnauthorizedAccessException)
        {
          status = UninstallStatus.DeleteFilesFailed;
        }
      }
      return status;
    }

    /// <summary>
    /// Sets the saved page stack of each configuration back to the default page, so that the next start
    /// does not open a page of the removed version.
    /// </summary>
    private static UninstallStatus ResetLastActivePages ()
    {
      if (!Directory.Exists (ConfigFolder))
        return UninstallStatus.Skipped;
      UninstallStatus status = UninstallStatus.Success;
      foreach (string file in Directory.GetFiles (ConfigFolder, "*" + ConfigExtension))
      {
        try
        {
          XmlDocument document = new XmlDocument ();
          document.Load (file);
          XmlNodeList pages = document.SelectNodes (LastActivePageXPath + " | " + SavedPageStackXPath);
          if (pages.Count == 0)
            continue;
          pages[0].InnerText = DefaultPageId;
          for (int i = 1; i < pages.Count; i++)
            pages[i].ParentNode.RemoveChild (pages[i]);
          document.Save (file);
        }
        catch (Exception e)
        {
          Log ("{0}: {1}", file, e.Message);
          status = UninstallStatus.ConfigFailed;
        }
      }
      return status;
    }

    private static UninstallStatus DeleteConfigurations ()
    {
      if (!Directory.Exists (ConfigFolder))
        return UninstallStatus.Skipped;
      UninstallStatus status = UninstallStatus.Success;
      foreach (string file in Directory.GetFiles (ConfigFolder, "*" + ConfigExtension))
      {
        try
        {
          File.Delete (file);
        }
        catch (Exception e)
        {
          Log ("{0}: {1}", file, e.Message);
          status = UninstallStatus.ConfigFailed;
        }
      }
      return status;
    }

    /// <summary>
    /// Signals the event the main program waits on, then gives it ShutdownTimeout to close.
    /// </summary>
    private static UninstallStatus ForceShutdown ()
    {
      EventWaitHandle shutdown;
      if (!EventWaitHandle.TryOpenExisting (ShutdownMutexName, out shutdown))
        return UninstallStatus.Skipped;
      using (shutdown)
        shutdown.Set ();
      for (int attempt = 0; attempt < ShutdownRetryCount; attempt++)
      {
        if (Process.GetProcessesByName (MainProgramProcessName).Length == 0)
          return UninstallStatus.Success;
        Thread.Sleep (ShutdownTimeout / ShutdownRetryCount);
      }
      return UninstallStatus.TimeoutFailed;
    }

    private const uint ScManagerAllAccess = 0xF003F;
    private const uint ServiceAllAccess = 0xF01FF;
    private const uint ServiceKernelDriver = 0x1;
    private const uint ServiceSystemStart = 0x1;
    private const uint ServiceErrorNormal = 0x1;
    private const int ErrorServiceExists = 1073;
    private const int ErrorServiceMarkedForDelete = 1072;

    [DllImport ("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern IntPtr OpenSCManager (string machineName, string databaseName, uint desiredAccess);

    [DllImport ("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern IntPtr CreateService (IntPtr scm, string serviceName, string displayName, uint desiredAccess, uint serviceType, uint startType,
                                                uint errorControl, string binaryPath, string loadOrderGroup, IntPtr tagId, string dependencies, string startName, string password);

    [DllImport ("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern IntPtr OpenService (IntPtr scm, string serviceName, uint desiredAccess);

    [DllImport ("advapi32.dll", SetLastError = true)]
    private static extern bool DeleteService (IntPtr service);

    [DllImport ("advapi32.dll", SetLastError = true)]
    private static extern bool CloseServiceHandle (IntPtr handle);
  }
}
