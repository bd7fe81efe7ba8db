namespace MInfraIS2Agents
{
  using System;
  using Fendavel.MInfraIS2;
  using Fendavel.MInfraIS2.Info;
  using Fendavel.MSystemHlp.Container;
  using App.Infrastructure;

  /// <summary>
  /// The write transactions of DBCMIOBWorker: the entry is read from the database (created when
  /// asked to), locked by its key, handed to the callback, and when the callback reports a change
  /// it is sent to the management as a change signal, which merges it into the database.
  /// </summary>
  public sealed partial class DBCMIOBWorker
  {
    private void WriteCMIOBTR<T_CMIOB>(object key, object key2, string Label, RefCMIOBChanged<T_CMIOB> p, bool create)
      where T_CMIOB : CMIOB_BaseOb, new()
    {
      CMIOBObjectType eType = GetCMIOBTypeFromMInfraCMIOBType<T_CMIOB>();
      T_CMIOB obj = ReadCMIOB<T_CMIOB>(eType, key, key2, create);
      if (obj == null)
      {
        WriteTrace(Label + ": no " + eType + " for " + key + " " + key2);
        return;
      }

      using (DBCMIOBTransactions2<T_CMIOB>.LockTable(GetCMIOBKey(eType, obj), Label))
      {
        if (p(ref obj))
        {
          WriteTrace(obj);
        }
      }
    }

    private T_CMIOB ReadCMIOB<T_CMIOB>(CMIOBObjectType eType, object key, object key2, bool create)
      where T_CMIOB : CMIOB_BaseOb, new()
    {
      IManagMIOBDatabase db = this;
      object obj;
      switch (eType)
      {
      case CMIOBObjectType.Adapter:
        obj = create ? db.GetOrCreateCMIOB_Adapter((string)key) : db.FindCMIOB_Adapter((string)key);
        break;
      case CMIOBObjectType.IPMac:
        obj = create ? db.GetOrCreateCMIOB_IPMac((MACAddress)key, (MACAddress)key2) : db.FindCMIOB_IPMac((MACAddress)key, (MACAddress)key2);
        break;
      case CMIOBObjectType.ComputerExtended:
        obj = create ? db.GetOrCreateCMIOB_ComputerExtended((Guid)key) : db.FindCMIOB_ComputerExtended((Guid)key);
        break;
      case CMIOBObjectType.TR64Router:
        obj = create ? db.GetOrCreateCMIOB_TR64Router((string)key) : db.FindCMIOB_TR64Router((string)key);
        break;
      case CMIOBObjectType.Connection:
        obj = create ? db.GetOrCreateCMIOB_Connection((ConnectionType)key, (string)key2) : db.FindCMIOB_Connection((ConnectionType)key, (string)key2);
        break;
      case CMIOBObjectType.RASEntry:
        obj = create ? db.GetOrCreateCMIOB_RASEntry((Guid)key) : db.FindCMIOB_RASEntry((Guid)key);
        break;
      case CMIOBObjectType.WlanBssid:
        obj = create ? db.GetOrCreateCMIOB_WLanBssid((MACAddress)key, (string)key2) : db.FindCMIOB_WLanBssid((MACAddress)key, (string)key2);
        break;
      case CMIOBObjectType.WLANProfile:
        obj = create ? db.GetOrCreateCMIOB_WLanProfile((string)key, (string)key2) : db.FindCMIOB_WLanProfile((string)key, (string)key2);
        break;
      case CMIOBObjectType.UPnPDevice:
        obj = create ? db.GetOrCreateCMIOB_UPnPDevice((string)key) : db.FindCMIOB_UPnPDevice((string)key);
        break;
      case CMIOBObjectType.MedienCenter:
        obj = create ? db.GetOrCreateCMIOB_MedienCenter((string)key) : db.FindCMIOB_MedienCenter((string)key);
        break;
      case CMIOBObjectType.MBDevice:
        obj = create ? db.GetOrCreateCMIOB_MBDevice((string)key) : db.FindCMIOB_MBDevice((string)key);
        break;
      default:
        throw new InvalidOperationException(eType.ToString());
      }
      return obj as T_CMIOB;
    }

    /// <summary>
    /// Walks the whole list of the type; each entry is locked while the callback has it, and the
    /// walk stops when the callback clears toContinue.
    /// </summary>
    public void TA_CMIOBIterateListWriteData<T_CMIOB>(string Label, RefCMIOBListChanged<T_CMIOB> p)
      where T_CMIOB : CMIOB_BaseOb, new()
    {
      T_CMIOB[] list = GetCMIOBListOfType<T_CMIOB>();
      if (list == null)
        return;

      CMIOBObjectType eType = GetCMIOBTypeFromMInfraCMIOBType<T_CMIOB>();
      foreach (T_CMIOB item in list)
      {
        bool toContinue = true;
        T_CMIOB obj = item;
        using (DBCMIOBTransactions2<T_CMIOB>.LockTable(GetCMIOBKey(eType, obj), Label))
        {
          if (p(ref obj, out toContinue))
          {
            WriteTrace(obj);
          }
        }
        if (!toContinue)
          break;
      }
    }
  }
}
