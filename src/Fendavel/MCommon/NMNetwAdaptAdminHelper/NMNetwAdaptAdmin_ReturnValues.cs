/*
 * Result codes for network-adapter admin operations. The values 0, 2, 8 and 26–29 match
 * LocalShareHelper_ReturnValues, but 30–32 have different meanings, so codes from the two enums
 * must not be mixed.
 */
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using NetFwTypeLib;

namespace MCommon.NMNetwAdaptAdminHelper
{
  public enum NMNetwAdaptAdmin_ReturnValues
  {
    Success = 0,
    Access_Denied = 2,
    Unknown_Failure = 8,
    InvalidCmdLine = 26,
    UserBreak = 27,
    Invalid_Path = 28,
    ExeNotFound = 29,
    ERROR_OPEN_FILES = 30,
    ERROR_INVALID_PARAMETER = 31,
    wait_timeout = 32
  }

}
