/*
 * Holds how one network connection is identified, for RAS, WLAN or MBN. Each constructor fills
 * only its own kind's fields, sets Type and stamps Established with local time, so other fields
 * keep their defaults (empty Guid, null strings). CompareToCMIOB_Connection matches a
 * CMIOB_Connection only on the same kind and that kind's key. Equals compares all identifying
 * fields whatever the kind. ToString gives the RAS entry name or the SSID.
 */
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Container;
using System;

namespace MCommon.Container
{
  public enum MConnectionType
  {
    None,
    RAS,
    WLAN,
    MBN
  }

  public class MConnection
  {
    /// <summary>
    /// Set by every constructor and decides which fields below mean anything and which key
    /// CompareToCMIOB_Connection uses.
    /// </summary>
    public MConnectionType Type { get; set; }

    /// <summary>
    /// Private setter, so only the constructors set it: local time at creation, not at dial time.
    /// </summary>
    public DateTime Established { get; private set; }

    #region connection identification parameters
    public string RASEntryName { get; set; }

    public Guid AdapterGUID { get; set; }

    public string WLANSSID { get; set; }

    public MACAddress WLANBSSID { get; set; }

    public string MBNInterfaceID { get; set; }

    public string MBNProfileName { get; set; }

    /// <summary>
    /// Only the first WLAN constructor lets the caller choose this; every other constructor sets it
    /// to true.
    /// </summary>
    public bool IsOnlineWithoutWISPr { get; set; }
    #endregion

    /// <summary>
    /// WLAN connection where the caller says whether it is online without WISPr.
    /// </summary>
    public MConnection(Guid adapterGUID, string wlanssid, MACAddress wlanbssid, bool isOnlineWithoutWISPr)
    {
      this.AdapterGUID = adapterGUID;
      this.WLANSSID = wlanssid;
      this.Type = MConnectionType.WLAN;
      this.WLANBSSID = wlanbssid;
      this.IsOnlineWithoutWISPr = isOnlineWithoutWISPr;

      this.Established = DateTime.Now;
    }

    /// <summary>
    /// Same as the constructor above, but the connection counts as online without WISPr.
    /// </summary>
    public MConnection(Guid adapterGUID, string wlanssid, MACAddress wlanbssid)
    {
      this.AdapterGUID = adapterGUID;
      this.WLANSSID = wlanssid;
      this.Type = MConnectionType.WLAN;
      this.WLANBSSID = wlanbssid;
      this.IsOnlineWithoutWISPr = true;

      this.Established = DateTime.Now;
      this.IsOnlineWithoutWISPr = true;

    }

    public MConnection(string rasEntryName)
    {
      this.RASEntryName = rasEntryName;
      this.Type = MConnectionType.RAS;
      this.Established = DateTime.Now;
      this.IsOnlineWithoutWISPr = true;

    }

    /// <summary>
    /// MBN connection; the interface ID is kept as a string but must be in GUID form for
    /// CompareToCMIOB_Connection.
    /// </summary>
    public MConnection(string InterfaceID, string ProfileName)
    {
      this.MBNInterfaceID = InterfaceID;
      this.MBNProfileName = ProfileName;
      this.Type = MConnectionType.MBN;
      this.Established = DateTime.Now;
      this.IsOnlineWithoutWISPr = true;

    }

    /// <summary>
    /// True only when both sides are the same kind and its key matches; null or differing kinds
    /// give false, e.g. a WLAN instance against a RAS conn passes no branch. In the MBN branch the
    /// type checks run first, so new Guid parses the interface ID only when both are MBN, and it
    /// throws if the ID is null or not a GUID.
    /// </summary>
    public Boolean CompareToCMIOB_Connection(CMIOB_Connection conn)
    {
      Boolean retVal = false;

      if (conn == null)
        return retVal;

      if ((this.Type == MConnectionType.RAS) &&
          (conn.eConnectionType == ConnectionType.RAS))
      {
        if (String.Equals(this.RASEntryName, conn.RASEntryName))
        {
          retVal = true;
        }
      }
      else if ((this.Type == MConnectionType.WLAN) &&
                (conn.eConnectionType == ConnectionType.WLAN))
      {
        // SSID is not compared, so the same SSID on another adapter or access point does not
        // match.
        if (Object.Equals(this.AdapterGUID, conn.AdapterGUID) &&
            Object.Equals(this.WLANBSSID, conn.WLANBSSID_Key))
        {
          retVal = true;
        }
      }
      else if ((this.Type == MConnectionType.MBN) &&
              (conn.eConnectionType == ConnectionType.MBN) &&
              (Object.Equals(new Guid(this.MBNInterfaceID), conn.AdapterGUID)))
        retVal = true;

      return retVal;
    }

    /// <summary>
    /// The hash is just the kind's number, e.g. WLAN gives 2.
    /// </summary>
    public override int GetHashCode()
    {
      return (Int32)this.Type;
    }

    /// <summary>
    /// Compares adapter GUID, BSSID, RAS entry name and MBN interface ID and profile name; Type
    /// and SSID are not compared.
    /// </summary>
    public override Boolean Equals(Object obj)
    {
      if (obj == null)
        return false;

      MConnection conn = obj as MConnection;
      if (conn == null)
        return false;

      // Object.Equals is true for two nulls, so fields left unset on both sides never cause a
      // mismatch.
      if (!Object.Equals(this.AdapterGUID, conn.AdapterGUID))
        return false;

      if (!Object.Equals(this.WLANBSSID, conn.WLANBSSID))
        return false;

      if (!String.Equals(this.RASEntryName, conn.RASEntryName))
        return false;

      if (!String.Equals(this.MBNInterfaceID, conn.MBNInterfaceID))
        return false;

      if (!String.Equals(this.MBNProfileName, conn.MBNProfileName))
        return false;

      return true;
    }

    /// <summary>
    /// MBN and None fall through to the base type name.
    /// </summary>
    public override String ToString()
    {

      switch (this.Type)
      {
        case MConnectionType.RAS:
          return this.RASEntryName;
        case MConnectionType.WLAN:
          return this.WLANSSID;
        default:
          break;
      }

      return base.ToString();
    }

  } // MConnection
}
