/*
 * Presents one ProxyHolder both as the object database for eleven CMIOB record types and as the
 * sender of their change signals. Each explicit IManagMIOBDatabase member forwards unchanged to
 * that holder. The public TA_ methods hand a caller callback, plus a key where the operation takes
 * one, to a generic create, find or list-walk routine. In TA_IPMac4IPIterateListWriteData, a
 * callback that returns true leads to an overloaded WriteTrace that raises the matching
 * Info...Change signal on the same holder. Private dispatchers map a generic type argument to its
 * enum value, list getter or signal by comparing it with cached Type objects, and GetCMIOBKey
 * builds a two-part key string from a record's key fields. DEBUG_OUT is defined here so that the
 * conditional string trace calls in this file are compiled in.
 */
#define DEBUG_OUT

using System;

using App.Infrastructure;

namespace MInfraIS2Agents
{
  //----------------------------------------------------------------------------

  public sealed partial class DBCMIOBWorker : Fendavel.MInfraIS2.IManagMIOBDatabase
  {
    //------------------------------------------------------------------------
    private readonly Fendavel.MInfraIS2.IManagMIOBDatabase objIManagMIOBDatabase;
    /// <summary>
    /// The constructor assigns both interface fields from defCMIOBWorker. C# allows no user-defined
    /// conversion to an interface, so these are plain references to that one ProxyHolder, and
    /// database calls and change signals reach the same object.
    /// </summary>
    private readonly Fendavel.MInfraIS2.IManagMIOBSignals objIManagMIOBSignals;
    /// <summary>
    /// Used as the prefix of every debug trace text. Only SetLabel sets it; StartManagMIOBs does
    /// not. It stays null until SetLabel runs, and string concatenation treats null as empty.
    /// </summary>
    private string m_label;
    /// <summary>
    /// Created with the instance and never replaced, because it is readonly. Start, Stop, IsInited
    /// and GetStatistics call it directly; every other member reaches it through the two interface
    /// fields.
    /// </summary>
    private readonly ProxyHolder defCMIOBWorker = new ProxyHolder();

    public DBCMIOBWorker ()
    {
      objIManagMIOBDatabase = this.defCMIOBWorker;
      objIManagMIOBSignals  = this.defCMIOBWorker;
    }

    //------------------------------------------------------------------------

    #region System.Type
    private readonly static System.Type typeCMIOB_Adapter = typeof(Fendavel.MInfraIS2.Info.CMIOB_Adapter);
    /// <summary>
    /// Cached Type objects that the generic dispatchers below compare with typeof(T0). The test is
    /// exact equality, so a subclass of one of these types matches none of them.
    /// </summary>
    private readonly static System.Type typeCMIOB_IPMac = typeof(Fendavel.MInfraIS2.Info.CMIOB_IPMac);

    private readonly static System.Type typeCMIOB_ComputerExtended = typeof(Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended);

    private readonly static System.Type typeCMIOB_WLanBssid = typeof(Fendavel.MInfraIS2.Info.CMIOB_WLanBssid);
    private readonly static System.Type typeCMIOB_TR64Router = typeof(Fendavel.MInfraIS2.Info.CMIOB_TR64Router);
    private readonly static System.Type typeCMIOB_Connection = typeof(Fendavel.MInfraIS2.Info.CMIOB_Connection);
    private readonly static System.Type typeCMIOB_RASEntry = typeof(Fendavel.MInfraIS2.Info.CMIOB_RASEntry);
    private readonly static System.Type typeCMIOB_WLanProfile = typeof(Fendavel.MInfraIS2.Info.CMIOB_WLanProfile);

    private readonly static System.Type typeCMIOB_UPnPDevice = typeof(Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice);

    private readonly static System.Type typeCMIOB_MedienCenter = typeof(Fendavel.MInfraIS2.Info.CMIOB_MedienCenter);

    private readonly static System.Type typeCMIOB_MBDevice = typeof(Fendavel.MInfraIS2.Info.CMIOB_MBDevice);
    #endregion


    //------------------------------------------------------------------------
    #region flags to control Signalling to Agents way
    public void StartManagMIOBs (string label)
    {
      // The label passed here goes only to the holder; the trace prefix m_label is left as it is.
      this.defCMIOBWorker.Start(label);
    }
    public void StopManagMIOBs ()
    {
      this.defCMIOBWorker.Stop();
    }
    public void SetLabel (string label)
    {
      // The new value takes effect for the next trace text; WriteTrace(string) uses it only as a
      // prefix.
      m_label = label;
    }
    #endregion


    //------------------------------------------------------------------------
    #region output functions

    [System.Diagnostics.Conditional("DEBUG_OUT")]
    private void WriteTrace (string text)
    {
      // Calls to this method are kept only where DEBUG_OUT is defined at the call site. This file
      // defines it on its first line, so its string traces stay compiled in.
      MTraceBase.Trace(m_label + text);
    }
    #endregion


    //------------------------------------------------------------------------
    // Signalling Wrapper Functions
    public bool IsInited()
    {
      // Asks the holder directly rather than through an interface field; both paths reach the same
      // object.
      return defCMIOBWorker.IsDatabaseInited();
    }

    //------------------------------------------------------------------------
    // MIOBObjectDatabase Wrapper Functions
    public string GetStatistics()
    {
      return defCMIOBWorker.GetStatistics();
    }

    /// <summary>
    /// This is an explicit interface implementation, like every member written in this form, so it
    /// can be called only through an IManagMIOBDatabase reference. Code in this class therefore
    /// casts this to the interface before calling such members.
    /// </summary>
    void Fendavel.MInfraIS2.IManagMIOBDatabase.SaveAllCMIOBs()
    {
      objIManagMIOBDatabase.SaveAllCMIOBs();
    }

    //------------------------------------------------------------------------
    //IPMac
    Fendavel.MInfraIS2.Info.CMIOB_IPMac Fendavel.MInfraIS2.IManagMIOBDatabase.GetOrCreateCMIOB_IPMac(
      Fendavel.MSystemHlp.Container.MACAddress MacAddress, Fendavel.MSystemHlp.Container.MACAddress MACAddressNBUnitID)
    {
      // Get-or-create and find differ only in which holder method they call. This class adds no
      // checks of its own, so null keys and missing records are left entirely to the holder.
      return objIManagMIOBDatabase.GetOrCreateCMIOB_IPMac(MacAddress, MACAddressNBUnitID);
    }

    Fendavel.MInfraIS2.Info.CMIOB_IPMac Fendavel.MInfraIS2.IManagMIOBDatabase.FindCMIOB_IPMac(
      Fendavel.MSystemHlp.Container.MACAddress MacAddress, Fendavel.MSystemHlp.Container.MACAddress MACAddressNBUnitID)
    {
      return objIManagMIOBDatabase.FindCMIOB_IPMac(MacAddress, MACAddressNBUnitID);
    }

    Fendavel.MInfraIS2.Info.CMIOB_IPMac[] Fendavel.MInfraIS2.IManagMIOBDatabase.GetCMIOB_IPMacList()
    {
      return objIManagMIOBDatabase.GetCMIOB_IPMacList();
    }

    Fendavel.MInfraIS2.Info.CMIOB_IPMac[] Fendavel.MInfraIS2.IManagMIOBDatabase.FindCMIOB_IPMac4IP(string Ip)
    {
      // Returns an array because one IP can belong to several MAC records.
      // TA_IPMac4IPIterateListWriteData walks this array and treats a null result as no match.
      return objIManagMIOBDatabase.FindCMIOB_IPMac4IP(Ip);
    }

    //Adapter
    Fendavel.MInfraIS2.Info.CMIOB_Adapter Fendavel.MInfraIS2.IManagMIOBDatabase.GetOrCreateCMIOB_Adapter(string Name)
    {
      return objIManagMIOBDatabase.GetOrCreateCMIOB_Adapter(Name);
    }

    Fendavel.MInfraIS2.Info.CMIOB_Adapter Fendavel.MInfraIS2.IManagMIOBDatabase.FindCMIOB_Adapter(string Name)
    {
      return objIManagMIOBDatabase.FindCMIOB_Adapter(Name);
    }

    Fendavel.MInfraIS2.Info.CMIOB_Adapter Fendavel.MInfraIS2.IManagMIOBDatabase.FindCMIOB_Adapter2Guid(Guid Guid)
    {
      // A second way to reach an adapter, by Guid instead of by name; both lookups forward
      // unchanged.
      return objIManagMIOBDatabase.FindCMIOB_Adapter2Guid(Guid);
    }

    Fendavel.MInfraIS2.Info.CMIOB_Adapter[] Fendavel.MInfraIS2.IManagMIOBDatabase.GetCMIOB_AdapterList()
    {
      return objIManagMIOBDatabase.GetCMIOB_AdapterList();
    }

    //ComputerExtended
    Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended Fendavel.MInfraIS2.IManagMIOBDatabase.GetOrCreateCMIOB_ComputerExtended(Guid Guid)
    {
      return objIManagMIOBDatabase.GetOrCreateCMIOB_ComputerExtended(Guid);
    }

    Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended Fendavel.MInfraIS2.IManagMIOBDatabase.FindCMIOB_ComputerExtended(Guid Guid)
    {
      return objIManagMIOBDatabase.FindCMIOB_ComputerExtended(Guid);
    }

    Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended[] Fendavel.MInfraIS2.IManagMIOBDatabase.GetCMIOB_ComputerExtendedList()
    {
      return objIManagMIOBDatabase.GetCMIOB_ComputerExtendedList();
    }

    //TR64Router
    Fendavel.MInfraIS2.Info.CMIOB_TR64Router Fendavel.MInfraIS2.IManagMIOBDatabase.GetOrCreateCMIOB_TR64Router(string Serialnumber)
    {
      return objIManagMIOBDatabase.GetOrCreateCMIOB_TR64Router(Serialnumber);
    }

    Fendavel.MInfraIS2.Info.CMIOB_TR64Router Fendavel.MInfraIS2.IManagMIOBDatabase.FindCMIOB_TR64Router(string Serialnumber)
    {
      return objIManagMIOBDatabase.FindCMIOB_TR64Router(Serialnumber);
    }

    Fendavel.MInfraIS2.Info.CMIOB_TR64Router[] Fendavel.MInfraIS2.IManagMIOBDatabase.GetCMIOB_TR64RouterList()
    {
      return objIManagMIOBDatabase.GetCMIOB_TR64RouterList();
    }

    //Connection
    Fendavel.MInfraIS2.Info.CMIOB_Connection Fendavel.MInfraIS2.IManagMIOBDatabase.GetOrCreateCMIOB_Connection(Fendavel.MInfraIS2.Info.ConnectionType eConnectionType, string SerialnumberOrBSSIDOrMACOrGuid)
    {
      // The connection type and the string travel together as the identity. GetCMIOBKey likewise
      // combines the type with a field that depends on it.
      return objIManagMIOBDatabase.GetOrCreateCMIOB_Connection(eConnectionType, SerialnumberOrBSSIDOrMACOrGuid);
    }

    Fendavel.MInfraIS2.Info.CMIOB_Connection Fendavel.MInfraIS2.IManagMIOBDatabase.FindCMIOB_Connection(Fendavel.MInfraIS2.Info.ConnectionType eConnectionType, string SerialnumberOrBSSIDOrMACOrGuid)
    {
      return objIManagMIOBDatabase.FindCMIOB_Connection(eConnectionType, SerialnumberOrBSSIDOrMACOrGuid);
    }

    Fendavel.MInfraIS2.Info.CMIOB_Connection[] Fendavel.MInfraIS2.IManagMIOBDatabase.GetCMIOB_ConnectionList()
    {
      return objIManagMIOBDatabase.GetCMIOB_ConnectionList();
    }

    //RASEntry
    Fendavel.MInfraIS2.Info.CMIOB_RASEntry Fendavel.MInfraIS2.IManagMIOBDatabase.GetOrCreateCMIOB_RASEntry(Guid Guid)
    {
      // TA_RASEntryCreateWriteData calls the matching Find member first, to decide bIsNewEntry,
      // and only then creates.
      return objIManagMIOBDatabase.GetOrCreateCMIOB_RASEntry(Guid);
    }

    Fendavel.MInfraIS2.Info.CMIOB_RASEntry Fendavel.MInfraIS2.IManagMIOBDatabase.FindCMIOB_RASEntry(Guid Guid)
    {
      return objIManagMIOBDatabase.FindCMIOB_RASEntry(Guid);
    }

    Fendavel.MInfraIS2.Info.CMIOB_RASEntry[] Fendavel.MInfraIS2.IManagMIOBDatabase.GetCMIOB_RASEntryList()
    {
      return objIManagMIOBDatabase.GetCMIOB_RASEntryList();
    }

    //WLanBssid
    Fendavel.MInfraIS2.Info.CMIOB_WLanBssid Fendavel.MInfraIS2.IManagMIOBDatabase.GetOrCreateCMIOB_WLanBssid(Fendavel.MSystemHlp.Container.MACAddress Bssid, string AdapterDeviceID)
    {
      // The BSSID and adapter device ID form the pair handed on; they correspond to the Bssid and
      // DeviceID fields that GetCMIOBKey reads for this type.
      return objIManagMIOBDatabase.GetOrCreateCMIOB_WLanBssid(Bssid, AdapterDeviceID);
    }

    Fendavel.MInfraIS2.Info.CMIOB_WLanBssid Fendavel.MInfraIS2.IManagMIOBDatabase.FindCMIOB_WLanBssid(Fendavel.MSystemHlp.Container.MACAddress Bssid, string AdapterDeviceID)
    {
      return objIManagMIOBDatabase.FindCMIOB_WLanBssid(Bssid, AdapterDeviceID);
    }

    Fendavel.MInfraIS2.Info.CMIOB_WLanBssid[] Fendavel.MInfraIS2.IManagMIOBDatabase.GetCMIOB_WLanBssidList()
    {
      return objIManagMIOBDatabase.GetCMIOB_WLanBssidList();
    }

    //WLanProfile
    Fendavel.MInfraIS2.Info.CMIOB_WLanProfile Fendavel.MInfraIS2.IManagMIOBDatabase.GetOrCreateCMIOB_WLanProfile(string ProfileName, string AdapterDeviceID)
    {
      return objIManagMIOBDatabase.GetOrCreateCMIOB_WLanProfile(ProfileName, AdapterDeviceID);
    }

    Fendavel.MInfraIS2.Info.CMIOB_WLanProfile Fendavel.MInfraIS2.IManagMIOBDatabase.FindCMIOB_WLanProfile(string ProfileName, string AdapterDeviceID)
    {
      return objIManagMIOBDatabase.FindCMIOB_WLanProfile(ProfileName, AdapterDeviceID);
    }

    Fendavel.MInfraIS2.Info.CMIOB_WLanProfile[] Fendavel.MInfraIS2.IManagMIOBDatabase.GetCMIOB_WLanProfileList()
    {
      return objIManagMIOBDatabase.GetCMIOB_WLanProfileList();
    }

    //UPnPDevice
    Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice Fendavel.MInfraIS2.IManagMIOBDatabase.GetOrCreateCMIOB_UPnPDevice(string UDN)
    {
      // UDN is also the only key field that GetCMIOBKey reads for UPnP devices.
      return objIManagMIOBDatabase.GetOrCreateCMIOB_UPnPDevice(UDN);
    }

    Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice Fendavel.MInfraIS2.IManagMIOBDatabase.FindCMIOB_UPnPDevice(string UDN)
    {
      return objIManagMIOBDatabase.FindCMIOB_UPnPDevice(UDN);
    }

    Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice[] Fendavel.MInfraIS2.IManagMIOBDatabase.GetCMIOB_UPnPDeviceList()
    {
      return objIManagMIOBDatabase.GetCMIOB_UPnPDeviceList();
    }

    //MedienCenter
    Fendavel.MInfraIS2.Info.CMIOB_MedienCenter Fendavel.MInfraIS2.IManagMIOBDatabase.GetOrCreateCMIOB_MedienCenter(string userName)
    {
      return objIManagMIOBDatabase.GetOrCreateCMIOB_MedienCenter(userName);
    }

    Fendavel.MInfraIS2.Info.CMIOB_MedienCenter Fendavel.MInfraIS2.IManagMIOBDatabase.FindCMIOB_MedienCenter(string userName)
    {
      return objIManagMIOBDatabase.FindCMIOB_MedienCenter(userName);
    }

    Fendavel.MInfraIS2.Info.CMIOB_MedienCenter[] Fendavel.MInfraIS2.IManagMIOBDatabase.GetCMIOB_MedienCenterList()
    {
      return objIManagMIOBDatabase.GetCMIOB_MedienCenterList();
    }

    //MBDevice
    Fendavel.MInfraIS2.Info.CMIOB_MBDevice Fendavel.MInfraIS2.IManagMIOBDatabase.GetOrCreateCMIOB_MBDevice(string ID)
    {
      return objIManagMIOBDatabase.GetOrCreateCMIOB_MBDevice(ID);
    }

    Fendavel.MInfraIS2.Info.CMIOB_MBDevice Fendavel.MInfraIS2.IManagMIOBDatabase.FindCMIOB_MBDevice(string ID)
    {
      return objIManagMIOBDatabase.FindCMIOB_MBDevice(ID);
    }

    Fendavel.MInfraIS2.Info.CMIOB_MBDevice[] Fendavel.MInfraIS2.IManagMIOBDatabase.GetCMIOB_MBDeviceList()
    {
      return objIManagMIOBDatabase.GetCMIOB_MBDeviceList();
    }

    //------------------------------------------------------------------------
    // IPMac
    public void TA_IPMacCreateWriteData(Fendavel.MSystemHlp.Container.MACAddress MacAddress, Fendavel.MSystemHlp.Container.MACAddress MACAddressNBUnitID
      , string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_IPMac> p)
    {
      // The two MAC addresses fill the key and key2 slots of the generic path. Types with a single
      // key pass null for key2 instead.
      TA_CMIOBCreateWriteData<Fendavel.MInfraIS2.Info.CMIOB_IPMac>(MacAddress, MACAddressNBUnitID, Label, p);
    }

    public void TA_IPMacFindWriteData(Fendavel.MSystemHlp.Container.MACAddress MacAddress, Fendavel.MSystemHlp.Container.MACAddress MACAddressNBUnitID
      , string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_IPMac> p)
    {
      TA_CMIOBFindWriteData<Fendavel.MInfraIS2.Info.CMIOB_IPMac>(MacAddress, MACAddressNBUnitID, Label, p);
    }

    public void TA_IPMacIterateListWriteData(string Label, RefCMIOBListChanged<Fendavel.MInfraIS2.Info.CMIOB_IPMac> p)
    {
      TA_CMIOBIterateListWriteData<Fendavel.MInfraIS2.Info.CMIOB_IPMac>(Label, p);
    }

    public void TA_IPMac4IPIterateListWriteData(string Ip, string Label, RefCMIOBListChanged<Fendavel.MInfraIS2.Info.CMIOB_IPMac> p)
    {
      Fendavel.MInfraIS2.Info.CMIOB_IPMac[] arrIpMac;
      // The cast is required because FindCMIOB_IPMac4IP is implemented explicitly; the call still
      // ends in the holder.
      arrIpMac = ((Fendavel.MInfraIS2.IManagMIOBDatabase) this).FindCMIOB_IPMac4IP(Ip);
      // A null array means no match. Nothing is locked, the callback is not called, and only a
      // debug trace with the label and IP is written.
      if (arrIpMac != null)
      {
        foreach (var objIpMac in arrIpMac)
        {
          bool toContinue = true;
          // Uses the same format resource and the same two fields that GetCMIOBKey uses for an
          // IPMac. For a record with MAC values M and N, both therefore yield the format filled
          // with M.ToString() and N.ToString().
          string key = string.Format(ResourceBytes.bf(1301), objIpMac.MacAddress.ToString(), objIpMac.MACAddressNBUnitID.ToString());
          // The lock covers only the callback and the signal for this one record. The lock object
          // is disposed at the end of the block, also when the callback throws.
          using (DBCMIOBTransactions2<Fendavel.MInfraIS2.Info.CMIOB_IPMac>.LockTable(key, Label))
          {
            // A foreach iteration variable cannot be passed by ref, so the record is copied to a
            // local first. If the callback assigns a replacement, the replacement is what gets
            // signalled; the array element is left unchanged.
            Fendavel.MInfraIS2.Info.CMIOB_IPMac objIpMacEx = objIpMac;
            // A true result means the record changed, so its signal is raised. A false result
            // skips the signal but does not end the loop.
            if (p(ref objIpMacEx, out toContinue))
            {
              // Resolves to the non-generic WriteTrace(CMIOB_IPMac) overload, which sends
              // InfoCMIOB_IPMacChange. Unlike the string trace, this call is not conditional.
              this.WriteTrace(objIpMacEx);
            }
          }
          // The callback must assign this out value, and it is read only after the lock object has
          // been disposed. Records after the current one are not visited once it is false.
          if (!toContinue)
          {
            break;
          }
        }
      }
      else
      {
        // Label and Ip are filled into the trace text, and WriteTrace puts m_label in front of it.
        this.WriteTrace(string.Format(ResourceBytes.bf(1316), Label, Ip));
      }
    }
    //------------------------------------------------------------------------
    // Adapter

    public void TA_AdapterCreateWriteData(string DeviceID, string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_Adapter> p)
    {
      // Adapters have a single key, so key2 is null. The value passed is a device ID, the same
      // field that GetCMIOBKey reads for adapters.
      TA_CMIOBCreateWriteData<Fendavel.MInfraIS2.Info.CMIOB_Adapter>(DeviceID, null, Label, p);
    }

    public void TA_AdapterFindWriteData(string DeviceID, string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_Adapter> p)
    {
      TA_CMIOBFindWriteData<Fendavel.MInfraIS2.Info.CMIOB_Adapter>(DeviceID, null, Label, p);
    }

    public void TA_AdapterIterateListWriteData(string Label, RefCMIOBListChanged<Fendavel.MInfraIS2.Info.CMIOB_Adapter> p)
    {
      TA_CMIOBIterateListWriteData<Fendavel.MInfraIS2.Info.CMIOB_Adapter>(Label, p);
    }
    //------------------------------------------------------------------------
    // ComputerExtended

    public void TA_ComputerExtendedCreateWriteData(Guid Guid, string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended> p)
    {
      // The Guid is boxed into the object key slot; there is no second key.
      TA_CMIOBCreateWriteData<Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended>(Guid, null, Label, p);
    }

    public void TA_ComputerExtendedFindWriteData(Guid Guid, string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended> p)
    {
      TA_CMIOBFindWriteData<Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended>(Guid, null, Label, p);
    }

    public void TA_ComputerExtendedIterateListWriteData(string Label, RefCMIOBListChanged<Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended> p)
    {
      TA_CMIOBIterateListWriteData<Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended>(Label, p);
    }
    //------------------------------------------------------------------------
    // TR64Router

    public void TA_TR64RouterCreateWriteData(string Serialnumber, string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_TR64Router> p)
    {
      TA_CMIOBCreateWriteData<Fendavel.MInfraIS2.Info.CMIOB_TR64Router>(Serialnumber, null, Label, p);
    }

    public void TA_TR64RouterFindWriteData(string Serialnumber, string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_TR64Router> p)
    {
      TA_CMIOBFindWriteData<Fendavel.MInfraIS2.Info.CMIOB_TR64Router>(Serialnumber, null, Label, p);
    }

    public void TA_TR64RouterIterateListWriteData(string Label, RefCMIOBListChanged<Fendavel.MInfraIS2.Info.CMIOB_TR64Router> p)
    {
      TA_CMIOBIterateListWriteData<Fendavel.MInfraIS2.Info.CMIOB_TR64Router>(Label, p);
    }
    //------------------------------------------------------------------------
    //Connection

    public void TA_ConnectionCreateWriteData(Fendavel.MInfraIS2.Info.ConnectionType eConnectionType, string SerialnumberOrBSSIDOrMACOrGuid
      , string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_Connection> p)
    {
      // Both the enum and the string go through the generic key slots, with the enum boxed into
      // object.
      TA_CMIOBCreateWriteData<Fendavel.MInfraIS2.Info.CMIOB_Connection>(eConnectionType, SerialnumberOrBSSIDOrMACOrGuid, Label, p);
    }

    public void TA_ConnectionFindWriteData(Fendavel.MInfraIS2.Info.ConnectionType eConnectionType, string SerialnumberOrBSSIDOrMACOrGuid
      , string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_Connection> p)
    {
      TA_CMIOBFindWriteData<Fendavel.MInfraIS2.Info.CMIOB_Connection>(eConnectionType, SerialnumberOrBSSIDOrMACOrGuid, Label, p);
    }

    public void TA_ConnectionIterateListWriteData(string Label, RefCMIOBListChanged<Fendavel.MInfraIS2.Info.CMIOB_Connection> p)
    {
      TA_CMIOBIterateListWriteData<Fendavel.MInfraIS2.Info.CMIOB_Connection>(Label, p);
    }


    //------------------------------------------------------------------------
    //RASEntry

    public void TA_RASEntryCreateWriteData(Guid Guid, out bool bIsNewEntry, string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_RASEntry> p)
    {
      // Starts as false; only a failed lookup below turns it to true.
      bIsNewEntry = false;

      Fendavel.MInfraIS2.Info.CMIOB_RASEntry eEx = null;
      // This lookup runs before, and separately from, the create-and-write call. The flag
      // therefore tells whether the entry existed at the moment of this lookup, not what the later
      // call did.
      eEx = ((Fendavel.MInfraIS2.IManagMIOBDatabase)this).FindCMIOB_RASEntry(Guid);
      if (eEx == null)
      {
        bIsNewEntry = true;
      }

      // The create call runs whether or not the entry existed; the flag only reports the
      // difference to the caller.
      TA_CMIOBCreateWriteData<Fendavel.MInfraIS2.Info.CMIOB_RASEntry>(Guid, null, Label, p);
    }

    public void TA_RASEntryFindWriteData(Guid Guid, string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_RASEntry> p)
    {
      TA_CMIOBFindWriteData<Fendavel.MInfraIS2.Info.CMIOB_RASEntry>(Guid, null, Label, p);
    }

    public void TA_RASEntryIterateListWriteData(string Label, RefCMIOBListChanged<Fendavel.MInfraIS2.Info.CMIOB_RASEntry> p)
    {
      TA_CMIOBIterateListWriteData<Fendavel.MInfraIS2.Info.CMIOB_RASEntry>(Label, p);
    }


    //------------------------------------------------------------------------
    // WLanBssid

    public void TA_WLanBssidCreateWriteData(Fendavel.MSystemHlp.Container.MACAddress Bssid, string AdapterDeviceID
      , string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_WLanBssid> p)
    {
      TA_CMIOBCreateWriteData<Fendavel.MInfraIS2.Info.CMIOB_WLanBssid>(Bssid, AdapterDeviceID, Label, p);
    }

    public void TA_WLanBssidFindWriteData(Fendavel.MSystemHlp.Container.MACAddress Bssid, string AdapterDeviceID
      , string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_WLanBssid> p)
    {
      TA_CMIOBFindWriteData<Fendavel.MInfraIS2.Info.CMIOB_WLanBssid>(Bssid, AdapterDeviceID, Label, p);
    }

    public void TA_WLanBssidIterateListWriteData(string Label, RefCMIOBListChanged<Fendavel.MInfraIS2.Info.CMIOB_WLanBssid> p)
    {
      TA_CMIOBIterateListWriteData<Fendavel.MInfraIS2.Info.CMIOB_WLanBssid>(Label, p);
    }
    //------------------------------------------------------------------------
    // WLanProfile

    public void TA_WLanProfileCreateWriteData(string ProfileName, string AdapterDeviceID
      , string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_WLanProfile> p)
    {
      TA_CMIOBCreateWriteData<Fendavel.MInfraIS2.Info.CMIOB_WLanProfile>(ProfileName, AdapterDeviceID, Label, p);
    }

    public void TA_WLanProfileFindWriteData(string ProfileName, string AdapterDeviceID
      , string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_WLanProfile> p)
    {
      TA_CMIOBFindWriteData<Fendavel.MInfraIS2.Info.CMIOB_WLanProfile>(ProfileName, AdapterDeviceID, Label, p);
    }

    public void TA_WLanProfileIterateListWriteData(string Label, RefCMIOBListChanged<Fendavel.MInfraIS2.Info.CMIOB_WLanProfile> p)
    {
      TA_CMIOBIterateListWriteData<Fendavel.MInfraIS2.Info.CMIOB_WLanProfile>(Label, p);
    }

    //------------------------------------------------------------------------
    // UPnPDevice

    public void TA_UPnPDeviceCreateWriteData(string UDN, string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice> p)
    {
      TA_CMIOBCreateWriteData<Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice>(UDN, null, Label, p);
    }

    public void TA_UPnPDeviceFindWriteData(string UDN, string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice> p)
    {
      TA_CMIOBFindWriteData<Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice>(UDN, null, Label, p);
    }

    public void TA_UPnPDeviceIterateListWriteData(string Label, RefCMIOBListChanged<Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice> p)
    {
      TA_CMIOBIterateListWriteData<Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice>(Label, p);
    }
    //------------------------------------------------------------------------
    // MedienCenter

    public void TA_MedienCenterCreateWriteData(string userName, string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_MedienCenter> p)
    {
      TA_CMIOBCreateWriteData<Fendavel.MInfraIS2.Info.CMIOB_MedienCenter>(userName, null, Label, p);
    }

    public void TA_MedienCenterFindWriteData(string userName, string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_MedienCenter> p)
    {
      TA_CMIOBFindWriteData<Fendavel.MInfraIS2.Info.CMIOB_MedienCenter>(userName, null, Label, p);
    }

    public void TA_MedienCenterIterateListWriteData(string Label, RefCMIOBListChanged<Fendavel.MInfraIS2.Info.CMIOB_MedienCenter> p)
    {
      TA_CMIOBIterateListWriteData<Fendavel.MInfraIS2.Info.CMIOB_MedienCenter>(Label, p);
    }
    //------------------------------------------------------------------------
    // MBDevice

    public void TA_MBDeviceCreateWriteData(string ID, out bool bIsNewEntry, string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_MBDevice> p)
    {
      bIsNewEntry = false;

      Fendavel.MInfraIS2.Info.CMIOB_MBDevice obj = null;
      // Same pattern as TA_RASEntryCreateWriteData: look up by ID, set bIsNewEntry when the result
      // is null, then create and write in either case.
      obj = ((Fendavel.MInfraIS2.IManagMIOBDatabase)this).FindCMIOB_MBDevice(ID);
      if (obj == null)
      {
        bIsNewEntry = true;
      }
      TA_CMIOBCreateWriteData<Fendavel.MInfraIS2.Info.CMIOB_MBDevice>(ID, null, Label, p);
    }

    /// <summary>
    /// Overload without the new-entry flag, so it skips the extra lookup. Its parameter is named
    /// userName but is passed on as the MBDevice key, just like ID above.
    /// </summary>
    public void TA_MBDeviceCreateWriteData(string userName, string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_MBDevice> p)
    {
      TA_CMIOBCreateWriteData<Fendavel.MInfraIS2.Info.CMIOB_MBDevice>(userName, null, Label, p);
    }

    public void TA_MBDeviceFindWriteData(string userName, string Label, RefCMIOBChanged<Fendavel.MInfraIS2.Info.CMIOB_MBDevice> p)
    {
      TA_CMIOBFindWriteData<Fendavel.MInfraIS2.Info.CMIOB_MBDevice>(userName, null, Label, p);
    }

    public void TA_MBDeviceIterateListWriteData(string Label, RefCMIOBListChanged<Fendavel.MInfraIS2.Info.CMIOB_MBDevice> p)
    {
      TA_CMIOBIterateListWriteData<Fendavel.MInfraIS2.Info.CMIOB_MBDevice>(Label, p);
    }

    //------------------------------------------------------------------------
    // call-back signature
    public delegate bool RefCMIOBChanged<T>(ref T obj);
    /// <summary>
    /// RefCMIOBChanged takes only the record, by ref, so a callback may swap in another instance.
    /// This list variant adds toContinue: in TA_IPMac4IPIterateListWriteData, the bool result
    /// decides whether to signal, and a false toContinue stops the walk after the current record.
    /// </summary>
    public delegate bool RefCMIOBListChanged<T>(ref T obj, out bool toContinue);

    /// <summary>
    /// Reads one or two key fields from the record according to eCMIOBObjectType and formats them
    /// into one string. An IPMac with MacAddress M and NBUnitID N yields the format filled with M
    /// and N as text. A one-key type such as UPnPDevice with UDN U passes null as the second
    /// argument, which string.Format renders as empty. The as casts assume the record really is of
    /// the named type; otherwise the cast gives null and reading the property throws
    /// NullReferenceException.
    /// </summary>
    private string GetCMIOBKey<T0>(Fendavel.MInfraIS2.CMIOBObjectType eCMIOBObjectType, T0 _CMIOBObject)
      where T0 : Fendavel.MInfraIS2.Info.CMIOB_BaseOb, new()
    {
      // Every handled case sets key0. key1 stays null for single-key types and for connection
      // types that have no case in the inner switch.
      object key0 = null;
      object key1 = null;

      switch (eCMIOBObjectType)
      {
      //Adapter: One Primary Key, DeviceID
      case Fendavel.MInfraIS2.CMIOBObjectType.Adapter:
        key0 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_Adapter).DeviceID;
        if (key0 == null)
        {
          // A missing first key raises ArgumentException with one message resource, a missing
          // second key with another. Both messages carry the object type name.
          throw new ArgumentException(string.Format(ResourceBytes.bf(1423), eCMIOBObjectType.ToString()));
        }
        break;
      //IPMac: Two Primary Keys, MacAddress, MACAddressNBUnitID
      case Fendavel.MInfraIS2.CMIOBObjectType.IPMac:
        key0 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_IPMac).MacAddress;
        key1 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_IPMac).MACAddressNBUnitID;
        if (key0 == null)
        {
          throw new ArgumentException(string.Format(ResourceBytes.bf(1423), eCMIOBObjectType.ToString()));
        }
        if (key1 == null)
        {
          throw new ArgumentException(string.Format(ResourceBytes.bf(1480), eCMIOBObjectType.ToString()));
        }
        break;
      //ComputerExtended: One Primary Key, Guid
      case Fendavel.MInfraIS2.CMIOBObjectType.ComputerExtended:
        key0 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended).Guid;
        if (key0 == null)
        {
          throw new ArgumentException(string.Format(ResourceBytes.bf(1423), eCMIOBObjectType.ToString()));
        }
        break;
      //TR64Router: One Primary Key, Serialnumber
      case Fendavel.MInfraIS2.CMIOBObjectType.TR64Router:
        key0 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_TR64Router).Serialnumber;
        if (key0 == null)
        {
          throw new ArgumentException(string.Format(ResourceBytes.bf(1423), eCMIOBObjectType.ToString()));
        }
        break;
      //Connection: Two Anonymous Secondary Keys (dependend on eConnectionType), eConnectionType, SerialnumberOrBSSIDOrMACOrGuid
      case Fendavel.MInfraIS2.CMIOBObjectType.Connection:
        // The connection type itself is the first key part; it is turned into text by ToString
        // when the result is built.
        key0 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_Connection).eConnectionType;
        if (key0 == null)
        {
          throw new ArgumentException(string.Format(ResourceBytes.bf(1423), eCMIOBObjectType.ToString()));
        }

        // Chooses the second key part by connection type. RAS uses the RAS entry GUID as text,
        // SimpleRouter a MAC hash, and WLAN a formatted pair of BSSID and device ID. Router, LAN,
        // WAN and MBN all use the router serial number, and any other type leaves key1 null.
        switch ((_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_Connection).eConnectionType)
        {
        //Connection With Adapter
        case Fendavel.MInfraIS2.Info.ConnectionType.RAS:
          key1 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_Connection).RASGuidEntry_Key.ToString();
          if (key1 == null)
          {
            throw new ArgumentException(string.Format(ResourceBytes.bf(1480), eCMIOBObjectType.ToString()));
          }
          break;
          //Connection With IPMac
      case Fendavel.MInfraIS2.Info.ConnectionType.SimpleRouter:
          key1 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_Connection).SimpleRtrMacHash_Key;
          if (key1 == null)
          {
            throw new ArgumentException(string.Format(ResourceBytes.bf(1480), eCMIOBObjectType.ToString()));
          }
          break;
          //Connection With TR64Router
      case Fendavel.MInfraIS2.Info.ConnectionType.Router:
          key1 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_Connection).RtrSerialnumber_Key;
          if (key1 == null)
          {
            throw new ArgumentException(string.Format(ResourceBytes.bf(1480), eCMIOBObjectType.ToString()));
          }
          break;
          //Connection With WLanBssid
      case Fendavel.MInfraIS2.Info.ConnectionType.WLAN:
          // Builds this part with its own format resource, so a WLAN key nests one formatted
          // string inside the outer key format.
          key1 = string.Format(ResourceBytes.bf(1539), (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_Connection).WLANBSSID_Key.ToString(), (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_Connection).WLANorRtrDeviceID);
          if (key1 == null)
          {
            throw new ArgumentException(string.Format(ResourceBytes.bf(1480), eCMIOBObjectType.ToString()));
          }
          break;
          //Connection With UPnPDevice
      case Fendavel.MInfraIS2.Info.ConnectionType.LAN:
          key1 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_Connection).RtrSerialnumber_Key;
          if (key1 == null)
          {
            throw new ArgumentException(string.Format(ResourceBytes.bf(1480), eCMIOBObjectType.ToString()));
          }
          break;
          //Connection With MedienCenter
      case Fendavel.MInfraIS2.Info.ConnectionType.WAN:
          key1 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_Connection).RtrSerialnumber_Key;
          if (key1 == null)
          {
            throw new ArgumentException(string.Format(ResourceBytes.bf(1480), eCMIOBObjectType.ToString()));
          }
          break;
          //Connection With MBDevice 
      case Fendavel.MInfraIS2.Info.ConnectionType.MBN:
          key1 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_Connection).RtrSerialnumber_Key;
          if (key1 == null)
          {
            throw new ArgumentException(string.Format(ResourceBytes.bf(1480), eCMIOBObjectType.ToString()));
          }
          break;
        }
        break;
      //RASEntry: One Primary Key, Guid
      case Fendavel.MInfraIS2.CMIOBObjectType.RASEntry:
        key0 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_RASEntry).Guid;
        if (key0 == null)
        {
          throw new ArgumentException(string.Format(ResourceBytes.bf(1423), eCMIOBObjectType.ToString()));
        }
        break;
      //WLanBssid: Two Primary Keys, Bssid, DeviceID
      case Fendavel.MInfraIS2.CMIOBObjectType.WlanBssid:
        key0 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_WLanBssid).Bssid;
        if (key0 == null)
        {
          throw new ArgumentException(string.Format(ResourceBytes.bf(1423), eCMIOBObjectType.ToString()));
        }
        key1 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_WLanBssid).DeviceID;
        if (key1 == null)
        {
          throw new ArgumentException(string.Format(ResourceBytes.bf(1480), eCMIOBObjectType.ToString()));
        }
        break;
      //WLanProfile: Two Primary Keys, Name, DeviceID
      case Fendavel.MInfraIS2.CMIOBObjectType.WLANProfile:
        key0 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_WLanProfile).Name;
        if (key0 == null)
        {
          throw new ArgumentException(string.Format(ResourceBytes.bf(1423), eCMIOBObjectType.ToString()));
        }
        key1 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_WLanProfile).DeviceID;
        if (key1 == null)
        {
          throw new ArgumentException(string.Format(ResourceBytes.bf(1480), eCMIOBObjectType.ToString()));
        }
        break;

      //UPnPDevice: One Primary Key, UDN
      case Fendavel.MInfraIS2.CMIOBObjectType.UPnPDevice:
        key0 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice).UDN;
        if (key0 == null)
        {
          throw new ArgumentException(string.Format(ResourceBytes.bf(1423), eCMIOBObjectType.ToString()));
        }
        break;
      //MedienCenter: One Primary Key, userName
      case Fendavel.MInfraIS2.CMIOBObjectType.MedienCenter:
        key0 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_MedienCenter).userName;
        if (key0 == null)
        {
          throw new ArgumentException(string.Format(ResourceBytes.bf(1423), eCMIOBObjectType.ToString()));
        }
        break;
      //MBDevice: One Primary Key, InterfaceID
      case Fendavel.MInfraIS2.CMIOBObjectType.MBDevice:
        key0 = (_CMIOBObject as Fendavel.MInfraIS2.Info.CMIOB_MBDevice).InterfaceID;
        if (key0 == null)
        {
          throw new ArgumentException(string.Format(ResourceBytes.bf(1423), eCMIOBObjectType.ToString()));
        }
        break;
      default:
        // Any object type that has no case is first written to the debug trace and then rejected
        // with InvalidOperationException rather than ArgumentException.
        string message = string.Format(ResourceBytes.bf(1552), eCMIOBObjectType.ToString());
        WriteTrace(message);
        throw new System.InvalidOperationException(message);
      }
      // The conditional has type object, so a null key1 is passed to string.Format as a null
      // argument rather than as the string "null".
      return string.Format(ResourceBytes.bf(1301), key0.ToString(), key1 != null ? key1.ToString() : key1);
    }

    public void TA_CMIOBCreateWriteData<T_CMIOB>(object key, object key2, string Label
      , RefCMIOBChanged<T_CMIOB> p)
      where T_CMIOB : Fendavel.MInfraIS2.Info.CMIOB_BaseOb, new()
    {
      // Create and find share WriteCMIOBTR and differ only in its last argument: true here, false
      // in TA_CMIOBFindWriteData.
      WriteCMIOBTR<T_CMIOB>(key, key2, Label, p, true);
    }

    public void TA_CMIOBFindWriteData<T_CMIOB>(object key, object key2, string Label
      , RefCMIOBChanged<T_CMIOB> p)
      where T_CMIOB : Fendavel.MInfraIS2.Info.CMIOB_BaseOb, new()
    {
      WriteCMIOBTR<T_CMIOB>(key, key2, Label, p, false);
    }
    //------------------------------------------------------------------------
    #region System.Type
    private Fendavel.MInfraIS2.CMIOBObjectType GetCMIOBTypeFromMInfraCMIOBType<T0>()
      where T0 : Fendavel.MInfraIS2.Info.CMIOB_BaseOb, new()
    {
      Fendavel.MInfraIS2.CMIOBObjectType eCMIOBObjectType = (Fendavel.MInfraIS2.CMIOBObjectType)(-1); // not set: no CMIOB type

      // A chain of exact Type comparisons in which the first match wins; each listed type matches
      // only itself.
      if (typeof(T0) == typeCMIOB_Adapter)
      {
        eCMIOBObjectType = Fendavel.MInfraIS2.CMIOBObjectType.Adapter;
      }
      else if (typeof(T0) == typeCMIOB_IPMac)
      {
        eCMIOBObjectType = Fendavel.MInfraIS2.CMIOBObjectType.IPMac;
      }
      //ComputerExtended
      else if (typeof(T0) == typeCMIOB_ComputerExtended)
      {
        eCMIOBObjectType = Fendavel.MInfraIS2.CMIOBObjectType.ComputerExtended;
      }
      //WLanBssid
      else if (typeof(T0) == typeCMIOB_WLanBssid)
      {
        eCMIOBObjectType = Fendavel.MInfraIS2.CMIOBObjectType.WlanBssid;
      }
      //TR64Router
      else if (typeof(T0) == typeCMIOB_TR64Router)
      {
        eCMIOBObjectType = Fendavel.MInfraIS2.CMIOBObjectType.TR64Router;
      }
      //Connection
      else if (typeof(T0) == typeCMIOB_Connection)
      {
        eCMIOBObjectType = Fendavel.MInfraIS2.CMIOBObjectType.Connection;
      }
      //RASEntry
      else if (typeof(T0) == typeCMIOB_RASEntry)
      {
        eCMIOBObjectType = Fendavel.MInfraIS2.CMIOBObjectType.RASEntry;
      }
      //WLanProfile
      else if (typeof(T0) == typeCMIOB_WLanProfile)
      {
        eCMIOBObjectType = Fendavel.MInfraIS2.CMIOBObjectType.WLANProfile;
      }
      //UPnPDevice
      else if (typeof(T0) == typeCMIOB_UPnPDevice)
      {
        eCMIOBObjectType = Fendavel.MInfraIS2.CMIOBObjectType.UPnPDevice;
      }
      //MedienCenter
      else if (typeof(T0) == typeCMIOB_MedienCenter)
      {
        eCMIOBObjectType = Fendavel.MInfraIS2.CMIOBObjectType.MedienCenter;
      }
      //MBDevice
      else if (typeof(T0) == typeCMIOB_MBDevice)
      {
        eCMIOBObjectType = Fendavel.MInfraIS2.CMIOBObjectType.MBDevice;
      }
      // For any type outside the eleven listed, the result is the -1 value set at the start. Code
      // that switches on the result, such as GetCMIOBKey, sees no case for it unless a member has
      // that value.
      return eCMIOBObjectType;
    }
    private T0[] GetCMIOBListOfType<T0>()
      where T0 : Fendavel.MInfraIS2.Info.CMIOB_BaseOb, new()
    {
      // x stays null for unlisted types, so the method then returns null rather than throwing.
      object x = null;

      if (typeof(T0) == typeCMIOB_Adapter)
      {
        // The getter goes through the explicit interface member and so reaches the holder. The as
        // T0[] cast succeeds here because T0 is exactly the element type just compared; a null
        // list stays null.
        x = ((Fendavel.MInfraIS2.IManagMIOBDatabase)this).GetCMIOB_AdapterList() as T0[];
      }
      //IPMac
      else if (typeof(T0) == typeCMIOB_IPMac)
      {
        x = ((Fendavel.MInfraIS2.IManagMIOBDatabase)this).GetCMIOB_IPMacList() as T0[];
      }
      //ComputerExtended
      else if (typeof(T0) == typeCMIOB_ComputerExtended)
      {
        x = ((Fendavel.MInfraIS2.IManagMIOBDatabase)this).GetCMIOB_ComputerExtendedList() as T0[];
      }
      //WLanBssid
      else if (typeof(T0) == typeCMIOB_WLanBssid)
      {
        x = ((Fendavel.MInfraIS2.IManagMIOBDatabase)this).GetCMIOB_WLanBssidList() as T0[];
      }
      //TR64Router
      else if (typeof(T0) == typeCMIOB_TR64Router)
      {
        x = ((Fendavel.MInfraIS2.IManagMIOBDatabase)this).GetCMIOB_TR64RouterList() as T0[];
      }
      //Connection
      else if (typeof(T0) == typeCMIOB_Connection)
      {
        x = ((Fendavel.MInfraIS2.IManagMIOBDatabase)this).GetCMIOB_ConnectionList() as T0[];
      }
      //RASEntry
      else if (typeof(T0) == typeCMIOB_RASEntry)
      {
        x = ((Fendavel.MInfraIS2.IManagMIOBDatabase)this).GetCMIOB_RASEntryList() as T0[];
      }
      //WLanProfile
      else if (typeof(T0) == typeCMIOB_WLanProfile)
      {
        x = ((Fendavel.MInfraIS2.IManagMIOBDatabase)this).GetCMIOB_WLanProfileList() as T0[];
      }
      //UPnPDevice
      else if (typeof(T0) == typeCMIOB_UPnPDevice)
      {
        x = ((Fendavel.MInfraIS2.IManagMIOBDatabase)this).GetCMIOB_UPnPDeviceList() as T0[];
      }
      //MedienCenter
      else if (typeof(T0) == typeCMIOB_MedienCenter)
      {
        x = ((Fendavel.MInfraIS2.IManagMIOBDatabase)this).GetCMIOB_MedienCenterList() as T0[];
      }
      //MBDevice
      else if (typeof(T0) == typeCMIOB_MBDevice)
      {
        x = ((Fendavel.MInfraIS2.IManagMIOBDatabase)this).GetCMIOB_MBDeviceList() as T0[];
      }
      // Casting a null object to T0[] gives null without an exception.
      return (T0[]) x;
    }
    /// <summary>
    /// Turns a generic record into a change signal by testing typeof(T0) and calling the matching
    /// typed overload. Unlisted types send nothing.
    /// </summary>
    private void WriteTrace<T0>(T0 objCMIOB)
      where T0 : Fendavel.MInfraIS2.Info.CMIOB_BaseOb, new()
    {
      if (typeof(T0) == typeCMIOB_Adapter)
      {
        // C# prefers the non-generic overload when both it and this generic method match exactly,
        // so this calls WriteTrace(CMIOB_Adapter) and does not recurse.
        WriteTrace(objCMIOB as Fendavel.MInfraIS2.Info.CMIOB_Adapter);
      }
      //IPMac
      else if (typeof(T0) == typeCMIOB_IPMac)
      {
        WriteTrace(objCMIOB as Fendavel.MInfraIS2.Info.CMIOB_IPMac);
      }
      //ComputerExtended
      else if (typeof(T0) == typeCMIOB_ComputerExtended)
      {
        WriteTrace(objCMIOB as Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended);
      }
      //WLanBssid
      else if (typeof(T0) == typeCMIOB_WLanBssid)
      {
        WriteTrace(objCMIOB as Fendavel.MInfraIS2.Info.CMIOB_WLanBssid);
      }
      //TR64Router
      else if (typeof(T0) == typeCMIOB_TR64Router)
      {
        WriteTrace(objCMIOB as Fendavel.MInfraIS2.Info.CMIOB_TR64Router);
      }
      //Connection
      else if (typeof(T0) == typeCMIOB_Connection)
      {
        WriteTrace(objCMIOB as Fendavel.MInfraIS2.Info.CMIOB_Connection);
      }
      //RASEntry
      else if (typeof(T0) == typeCMIOB_RASEntry)
      {
        WriteTrace(objCMIOB as Fendavel.MInfraIS2.Info.CMIOB_RASEntry);
      }
      //WLanProfile
      else if (typeof(T0) == typeCMIOB_WLanProfile)
      {
        WriteTrace(objCMIOB as Fendavel.MInfraIS2.Info.CMIOB_WLanProfile);
      }
      //UPnPDevice
      else if (typeof(T0) == typeCMIOB_UPnPDevice)
      {
        WriteTrace(objCMIOB as Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice);
      }
      //MedienCenter
      else if (typeof(T0) == typeCMIOB_MedienCenter)
      {
        WriteTrace(objCMIOB as Fendavel.MInfraIS2.Info.CMIOB_MedienCenter);
      }
      //MBDevice
      else if (typeof(T0) == typeCMIOB_MBDevice)
      {
        WriteTrace(objCMIOB as Fendavel.MInfraIS2.Info.CMIOB_MBDevice);
      }
    }
    void Fendavel.MInfraIS2.IManagMIOBDatabase.CleanUp()
    {
      objIManagMIOBDatabase.CleanUp();
    }

    Fendavel.MInfraIS2.ManagerState Fendavel.MInfraIS2.IManagMIOBDatabase.GetAlive(bool bSendSignalEvTrcFlushAndOpenNewFiles)
    {
    // The flag is passed through unchanged; this class neither reads nor changes the returned
    // ManagerState.
    return objIManagMIOBDatabase.GetAlive(bSendSignalEvTrcFlushAndOpenNewFiles);
    }
    
    Fendavel.MInfraIS2.ManagerState Fendavel.MInfraIS2.IManagMIOBDatabase.GetState()
    {
      return objIManagMIOBDatabase.GetState();
    }

    /// <summary>
    /// These typed overloads carry no Conditional attribute. Each one sends the record to its
    /// Info...Change method on the signals interface in every build, whether or not DEBUG_OUT is
    /// defined.
    /// </summary>
    private void WriteTrace(Fendavel.MInfraIS2.Info.CMIOB_Adapter objCMIOB)
    {
      objIManagMIOBSignals.InfoCMIOB_AdapterChange(objCMIOB);
    }

    private void WriteTrace(Fendavel.MInfraIS2.Info.CMIOB_IPMac objCMIOB)
    {
      objIManagMIOBSignals.InfoCMIOB_IPMacChange(objCMIOB);
    }
    private void WriteTrace(Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended objCMIOB)
    {
      objIManagMIOBSignals.InfoCMIOB_ComputerExtendedChange(objCMIOB);
    }

    private void WriteTrace(Fendavel.MInfraIS2.Info.CMIOB_Connection objCMIOB)
    {
      objIManagMIOBSignals.InfoCMIOB_ConnectionChange(objCMIOB);
    }
    private void WriteTrace(Fendavel.MInfraIS2.Info.CMIOB_TR64Router objCMIOB)
    {
      objIManagMIOBSignals.InfoCMIOB_TR64RouterChange(objCMIOB);
    }
    private void WriteTrace(Fendavel.MInfraIS2.Info.CMIOB_RASEntry objCMIOB)
    {
      objIManagMIOBSignals.InfoCMIOB_RASEntryChange(objCMIOB);
    }
    private void WriteTrace(Fendavel.MInfraIS2.Info.CMIOB_WLanBssid objCMIOB)
    {
      objIManagMIOBSignals.InfoCMIOB_WLanBssidChange(objCMIOB);
    }
    private void WriteTrace(Fendavel.MInfraIS2.Info.CMIOB_WLanProfile objCMIOB)
    {
      objIManagMIOBSignals.InfoCMIOB_WLanProfileChange(objCMIOB);
    }
    private void WriteTrace(Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice objCMIOB)
    {
      objIManagMIOBSignals.InfoCMIOB_UPnPDeviceChange(objCMIOB);
    }
    private void WriteTrace(Fendavel.MInfraIS2.Info.CMIOB_MedienCenter objCMIOB)
    {
      objIManagMIOBSignals.InfoCMIOB_MedienCenterChange(objCMIOB);
    }
    /// <summary>
    /// The record is handed on exactly as received. The exact type test in the generic WriteTrace
    /// rules out a failed as cast, so it passes null only when the record itself is null.
    /// </summary>
    private void WriteTrace(Fendavel.MInfraIS2.Info.CMIOB_MBDevice objCMIOB)
    {
      objIManagMIOBSignals.InfoCMIOB_MBDeviceChange(objCMIOB);
    }


    #endregion
  }

}
