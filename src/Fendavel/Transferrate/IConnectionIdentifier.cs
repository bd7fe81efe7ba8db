/*
 * Declares how a connection reports its RAS entry name, adapter GUID and key.
 */
using System;
using System.Net.NetworkInformation;
using Fendavel.CommonUtils;

namespace Fendavel.Transferrate {   
  public interface IConnectionIdentifier{
    string GetRASEntryName();
    Guid GetAdapterGuid();
    string GetConnectionKey();
  }
}
