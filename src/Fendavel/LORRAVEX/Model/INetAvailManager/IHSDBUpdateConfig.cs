/*
 * Settings a hotspot database update reads and writes: check timestamps, reload interval,
 * auto-update switch.
 */
using System;

namespace LORRAVEX.Model.INetAvailManager
{
  public interface IHSDBUpdateConfig
  {
    DateTime HotSpotSettingsLastUpdateCheck { get; set; }
    DateTime LasobleNorUpdateCheck { get; set; }
    uint HSDBUpdateNextLoadInterval { get; set; }
    bool HotSpotSettingsAutoUpdate { get; set; }
  }
}
