/*
 * Shared help-viewer command codes and callback contracts. Through these a service watcher hears
 * of alive requests, service state, power modes and new service connections, a scan mode can be
 * forced, optionally with an immediate scan, and router credentials are supplied as a dictionary
 * keyed by string.
 */
using System;
using System.Collections.Generic;
using MCommon;

namespace MCommon
{
  public enum HTMLHelpCommand
  {
    HH_DISPLAY_TOPIC = 0,
    HH_DISPLAY_TOC = 1,
    HH_DISPLAY_INDEX = 2,
    HH_DISPLAY_SEARCH = 3,
    HH_HELP_CONTEXT = 0x0F,
    HH_CLOSE_ALL = 18,
  }

  internal interface IMInfraISSerivceWatcher
    {
        void SignalRequestAlive();

        void InfoServiceState(Fendavel.MInfraIS2.ServiceState ServiceState);

        void SignalPowerEvent(Microsoft.Win32.PowerModes Mode);

        void SignalConnected2NewService();
    }

  public interface IClientInfoMainForceScanMode
  {
    void ForceScanningMode(Fendavel.MInfraIS2.ServiceScanModeParams scanMode, Boolean TriggerScanNow);
  }

  public interface IStartScanParamsCallback
  {
    Dictionary<string, Fendavel.MInfraIS2.RouterCredentials> GetRouterCredentials();
  }

}
