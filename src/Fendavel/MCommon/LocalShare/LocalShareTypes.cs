/*
 * Bit-flag enums for folder sharing: security descriptor control bits, share types, ACE
 * inheritance flags, ACE types, file access rights with share permission sets, and network
 * categories. Flag members combine with bitwise OR. The share permission sets are built by adding
 * single-bit rights.
 */
using System;
using System.IO.Pipes;

namespace MCommon.LocalShare
{
  #region Local helpers for Folder-sharing: https://msdn.microsoft.com/de-de/library/windows/desktop/aa365199(v=vs.85).aspx

  #region enums
  [Flags]
  public enum SecurityDescriptor_ControlFlags : uint
  {
    SE_OWNER_DEFAULTED = 0x00000001,
    SE_GROUP_DEFAULTED = 0x00000002,
    SE_DACL_PRESENT = 0x00000004,
    SE_DACL_DEFAULTED = 0x00000008,
    SE_SACL_PRESENT = 0x00000010,
    SE_SACL_DEFAULTED = 0x00000020,
    //  reserved: 0x00000040,
    //  reserved: 0x00000080,
    SE_DACL_AUTO_INHERIT_REQ = 0x00000100,
    SE_SACL_AUTO_INHERIT_REQ = 0x00000200,
    SE_DACL_AUTO_INHERITED = 0x00000400,
    SE_SACL_AUTO_INHERITED = 0x00000800,
    SE_DACL_PROTECTED = 0x00001000,
    SE_SACL_PROTECTED = 0x00002000,
    //  reserved: 0x00004000,
    SE_SELF_RELATIVE = 0x00008000
  }

  [Flags]
  public enum ShareType : uint
  {
    DISK_DRIVE = 0,
    PRINT_QUEUE = 1,
    DEVICE = 2,
    IPC = 3,
    /// <summary>
    /// 2147483648U is 0x80000000, the high bit marking an admin variant. The low two bits hold the
    /// kind as a number 0–3, not as separate flags, e.g. IPC_ADMIN is 0x80000000 plus 3.
    /// </summary>
    DISK_DRIVE_ADMIN = 2147483648U,
    PRINT_QUEUE_ADMIN = 0x80000001U,
    DEVICE_ADMIN = 0x80000002U,
    IPC_ADMIN = 0x80000003U
  }

  [Flags]
  public enum AccessControlEntryInheritance : uint
  {
    NONE = 0,
    OBJECT_INHERIT_ACE = 0x1,
    CONTAINER_INHERIT_ACE = 0x2,
    NO_PROPAGATE_INHERIT_ACE = 0x4,
    INHERIT_ONLY_ACE = 0x8,
    INHERITED_ACE = 0x10,
    SUCCESSFUL_ACCESS_ACE_FLAG = 0x40,
    FAILED_ACCESS_ACE_FLAG = 0x80
  }

  [Flags]
  public enum AccessControlEntryType : uint
  {
    /// <summary>
    /// These are exclusive codes, not combinable bits; Access_Allowed is zero, so a flag test for
    /// it always succeeds.
    /// </summary>
    Access_Allowed = 0x00000000,
    Access_Demied = 0x00000001,
    Audit = 0x00000002
  }

  [Flags]
  public enum AccessControlEntryPermissions : long
  {
    // https://msdn.microsoft.com/en-us/library/windows/desktop/gg258116(v=vs.85).aspx

    UNKNOWN_ACCESS = 0,

    /// <summary>
    /// Each right is a single bit, so adding distinct members equals OR-ing them. Repeating a
    /// member in a sum would carry into another bit.
    /// </summary>
    FILE_LIST_DIRECTORY = (1L << 0),
    FILE_ADD_FILE = (1L << 1),
    FILE_ADD_SUBDIRECTORY = (1L << 2),
    FILE_READ_EA = (1L << 3),
    FILE_WRITE_EA = (1L << 4),
    FILE_TRAVERSE = (1L << 5),
    FILE_DELETE_CHILD = (1L << 6),
    FILE_READ_ATTRIBUTES = (1L << 7),
    FILE_WRITE_ATTRIBUTES = (1L << 8),

    DELETE = (1L << 16),
    READ_CONTROL = (1L << 17),
    WRITE_DAC = (1L << 18),
    WRITE_OWNER = (1L << 19),
    SYNCHRONIZE = (1L << 20),

    // https://msdn.microsoft.com/de-de/library/windows/desktop/aa362860(v=vs.85).aspx
    FILE_ALL_ACCESS = (FILE_READ_ATTRIBUTES + FILE_WRITE_ATTRIBUTES + FILE_READ_EA + FILE_WRITE_EA + FILE_ADD_FILE + FILE_ADD_SUBDIRECTORY + FILE_DELETE_CHILD + FILE_LIST_DIRECTORY + FILE_TRAVERSE),
    /// <summary>
    /// 128 + 8 + 1 + 32 = 0xA9 for the file bits, plus 0x20000 and 0x100000, gives 0x1200A9.
    /// </summary>
    SHARE_READ = (FILE_READ_ATTRIBUTES + FILE_READ_EA + FILE_LIST_DIRECTORY + FILE_TRAVERSE + READ_CONTROL + SYNCHRONIZE),
    /// <summary>
    /// File bits 0–5, 7 and 8 (0x1BF) plus DELETE, READ_CONTROL and SYNCHRONIZE give 0x1301BF.
    /// FILE_DELETE_CHILD, WRITE_DAC and WRITE_OWNER are left out.
    /// </summary>
    SHARE_CHANGE = (DELETE + FILE_READ_ATTRIBUTES + FILE_WRITE_ATTRIBUTES + FILE_READ_EA + FILE_WRITE_EA + FILE_ADD_FILE + FILE_ADD_SUBDIRECTORY + FILE_LIST_DIRECTORY + FILE_TRAVERSE + READ_CONTROL + SYNCHRONIZE),
    /// <summary>
    /// Full adds DELETE, WRITE_DAC and WRITE_OWNER to all file access bits, read control and
    /// synchronize.
    /// </summary>
    SHARE_FULL = (FILE_ALL_ACCESS + DELETE + READ_CONTROL + WRITE_DAC + WRITE_OWNER + SYNCHRONIZE),

    }

  [Flags]
  public enum LocalShareHelper_Network_Category
  {
    /// <summary>
    /// Zero means no category, so HasFlag(None) is true for any value.
    /// </summary>
    None = 0,
    privateNetwork = 1,
    publicNetwork = 2,

    domainNetwork = 4, // network will be considered as public.
  }

  #endregion

  #endregion
}
