/*
 * Host services that components call into: install flags and version, initial-signal and
 * first-session state, data path, update-ini handling, state reports, last online time and hotspot
 * usage. UsedDorrolorComp uses the install, initial-signal, online and hotspot members.
 */
using Fendavel.MSystemHlp;
using OS = Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.NMUpdate;
using System;

namespace LORRAVEX.Model.INetAvailManager
{
  public interface IINetAvailManagerSignal
  {
    void SeobleNorCheckParams(string url, int interval);
    bool GetInstallUpgradeFlag();
    bool GetInstallSilentFlag();
    bool GetInitialSignalFlag();
    void ResetInitialSignal();
    string GetInstallVersionString();
    bool IsFirstSession { set; }
    string GetNMProgramDataPath();
    bool UpdateIniData(OS.SystemErrorCodes errorCode, UpdatesIni updatedata, INetAvailManager.ActionUpdater_DoUpdate doUpdate);
    void ComponentSignal(ComponentType component, ComponentState processingState);
    DateTime GetLastalvoZoOnline();
    bool GetHotSpotUsingState();
  }
}
