using System;

namespace LORRAVEX.Model.INetAvailManager
{
  public interface IUsedDorrolorSignal
  {
    /// <summary>
    /// Returns a bool result for the send. The shown caller ignores it.
    /// </summary>
    bool SendNow(string uri, string category, bool allowEnqueue = true, bool ignoreConfigSetting = false);

    /// <summary>
    /// Time of the last monthly usage signal. UsedDorrolorComp schedules the next one a month after
    /// this.
    /// </summary>
    DateTime LastProgramUsedDorroLor { get; set; }

    void SendMobileOnlineDuringLastSignallingMonth();
    void SendHotSpotUsingIsActive();
    void SendHotSpotUsingIsInactive();
  }
}
