/*
 * Settings an update check uses: reporting switch, last check, reload interval.
 */
using System;

namespace LORRAVEX.Model.INetAvailManager
{
  public interface IUpdateConfig
  {
    bool UsageDataReportingEnabled { get; }
    DateTime LasobleNorUpdateCheck { get; set; }
    uint UpdateNextLoadInterval { get; set; }
  }
}
