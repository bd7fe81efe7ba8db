/*
 * Result codes for local folder sharing. Success is zero, so callers can test against 0. Values up
 * to 25 are share results with gaps (2, 8–10, 21–25). From 26 to 33 the codes run without gaps:
 * command line, user break, path, missing executable, firewall, unchanged sharing state and a
 * final warning.
 */
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using NetFwTypeLib;

namespace MCommon.LocalShare
{
  // Reference https://support.microsoft.com/en-us/help/2571726/netapi32-netshareadd-function-fails-with-0x80041018-error
  // or https://technet.microsoft.com/en-us/library/cc958876.aspx , WMI error codes of COMPUTER MGMT tool.
  // Reference https://msdn.microsoft.com/de-de/library/cc246766.aspx
  // https://technet.microsoft.com/en-us/library/cc958876.aspx
  // https://technet.microsoft.com/en-us/library/cc739563(v=ws.10).aspx

  public enum LocalShareHelper_ReturnValues
  {
    Success = 0,
    Access_Denied = 2,
    Unknown_Failure = 8,
    Invalid_Name = 9,
    Invalid_Level = 10,
    Invalid_Parameter = 21,
    Duplicate_Share = 22,
    Redirected_Path = 23,
    Unknown_Device_or_Directory=24,
    Net_Name_Not_Found=25,
    /// <summary>
    /// Values 26 to 29 are the same numbers as in NMNetwAdaptAdmin_ReturnValues, but 30 to 32 mean
    /// something different there.
    /// </summary>
    InvalidCmdLine=26,
    UserBreak=27,
    Invalid_Path=28,
    ExeNotFound=29,
    Path_not_exists=30,
    WinFWnotActivated=31,
    EnableSharingNotChanged=32,
    warning=33
  }
}
