using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;

namespace Fendavel.MInfraIS2.Info
{

    /// <summary>
    /// Class CMIOB_ComputerExtended   
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class CMIOB_ComputerExtended : CMIOB_VisibilityBaseOb, IDBHelper<CMIOB_ComputerExtended>
    {
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="Guid"></param>
        public CMIOB_ComputerExtended(Guid Guid)
        {
            // The lists are created before Init_Default_Content so an object is never seen with
            // null list containers after construction.
            this.LocShareList = new Local_Share_List();
            this.LocDriveList = new Local_Mapped_Drive_List();
            Init_Default_Content();
            // Guid is set after the defaults; Init_Default_Content only creates a new random ID
            // and leaves Guid alone.
            this.Guid = Guid;
        }
        /// <summary>
        /// Constructor 
        /// </summary>
        public CMIOB_ComputerExtended()
        {
            this.LocShareList = new Local_Share_List();
            this.LocDriveList = new Local_Mapped_Drive_List();
            Init_Default_Content();
        }

        private void Init_Default_Content()
        {
            // ID is new on every construction, also for deserialized or merged objects, so it
            // cannot identify a machine; DBEqual uses Guid for that.
            this.ID = Guid.NewGuid();
            this.Typ = CMIOBObjectType.ComputerExtended;
            this.Description = "Rechner Erweitert";
            this.Visibility = Visibility.NotInit;
            this.isSignaled = false;
        }

        #region Exposed Members 
        /// <summary>
        /// Serialized Property - stores the (mac-address) Guid of the machine
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 1)]
        public Guid Guid { get; set; }
        /// <summary>
        /// Serialized Property -  stores the Widows ShareList as (Strings
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 2)]
        public String[] Wind32_ShareList { get; set; }
        /// <summary>
        /// Serialized Property contains information about the Connections via the firewall 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 3)]
        public String Firewall { get; set; }
        /// <summary>
        /// Serialized Property contains informations about the currently logged user
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 4)]
        public String User { get; set; }
        /// <summary>
        /// Serialized Property contains the machine name 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 5)]
        public String MachineName { get; set; }
        /// <summary>
        /// Serialized Property contains informations about the currently connected WorkGroup or Domain
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 6)]
        public String WorkGroupOrDomain { get; set; }

        /// <summary>
        /// Serialized Property - the helperclass Local_Share_List 
        /// that wraps the array of Local_Share objects 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 7)]
        public Local_Share_List LocShareList { get; set; }
        /// <summary>
        /// Serialized Property   
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 8)]
        public Local_Mapped_Drive_List LocDriveList { get; set; }

        /// <summary>
        /// Compares the Guids of both CMIOB_ComputerExtended objects 
        /// </summary>
        /// <param name="source">source must have the same Guid,  that is the target must have been found 
        ///          in the DB, otherwise the retval will be false, this should not occur 
        ///          as the source should provide a valid Guid, if for example the Guid was read from the database and not changed )</param>
        /// <returns>return value is false when the Guids are not matching</returns>
        public bool DBEqual(CMIOB_ComputerExtended source)
        {
            // Only Guid is compared. Two records of the same machine match even when every other
            // field differs, which is what Merge relies on.
            return (this.Guid.CompareTo(source.Guid) == 0);
        }
        /// <summary>
        ///  Will update the properties of the target CMIO_ComputerExtended 
        /// </summary>
        /// <param name="source"> override data from this CMIOB_ComputerExtended </param>
        /// <returns></returns>
        public int Merge(CMIOB_ComputerExtended source)
        {
            // Every detected change adds 1, so the result is a count and not a set of bit flags. 0
            // means the stored copy needs no update. For example, a changed User and a changed
            // share list give 2.
            int ChangesBitMask = 0;
            this.Wind32_ShareList = CMIOB_BaseOb.ch(this.Wind32_ShareList, source.Wind32_ShareList, ref ChangesBitMask);
            this.Firewall         = CMIOB_BaseOb.ch(this.Firewall, source.Firewall, ref ChangesBitMask);
            this.User             = CMIOB_BaseOb.ch(this.User, source.User, ref ChangesBitMask);
            this.MachineName      = CMIOB_BaseOb.ch(this.MachineName, source.MachineName, ref ChangesBitMask);
            this.WorkGroupOrDomain = CMIOB_BaseOb.ch(this.WorkGroupOrDomain, source.WorkGroupOrDomain, ref ChangesBitMask);
            // The helper may return a different instance or null, so its result must be assigned
            // back to the property.
            this.LocShareList = Merge_Local_Share_List(this.LocShareList, source.LocShareList, ref ChangesBitMask);
            this.LocDriveList = Merge_LocDriveList(this.LocDriveList, source.LocDriveList, ref ChangesBitMask);
            
            // The inherited overload adds its own changes to the same counter, so it must run
            // before the total is returned.
            this.Merge(source, ref ChangesBitMask);
            return ChangesBitMask;
        }

       
        public override void DBInit()
        {
            base.DBInit();
        }




        /// <summary>
        /// Rules for the stored list and the scanned list: null and set adopts the scanned instance
        /// (+1); set and set merges in place (+1 if anything changed); set and null drops the
        /// stored list (+1); null and null changes nothing.
        /// </summary>
        private Local_Share_List Merge_Local_Share_List(Local_Share_List first_list, Local_Share_List sec_list, ref int ChangesBitMask ) 
        {

            if (first_list == null)
            {
                if (sec_list != null)
                {
                    first_list = sec_list;
                    ChangesBitMask += 1;
                }
                // do nothing when both are null 
            }
            else
            {
                if (sec_list != null)
                {
                    // merge_Share_Lists changes first_list in place, so the stored instance is
                    // kept and only its contents change.
                    if (first_list.merge_Share_Lists(sec_list))
                        ChangesBitMask += 1;
                }
                else
                {
                    first_list = null;
                    ChangesBitMask += 1;
                }
            }
            return first_list;
        }


        /// <summary>
        /// Follows the same null rules as Merge_Local_Share_List, but for mapped drives.
        /// </summary>
        private Local_Mapped_Drive_List Merge_LocDriveList(Local_Mapped_Drive_List first_list, Local_Mapped_Drive_List sec_list, ref int ChangesBitMask)
        {
            if (first_list == null)
            {
                if (sec_list != null)
                {
                    first_list = sec_list;
                    ChangesBitMask += 1;
                }
                // do nothing when both are null 
            }
            else
            {
                if (sec_list != null)
                {
                    if (first_list.merge_Mapped_Drive_Lists(sec_list))
                        ChangesBitMask += 1;
                }
                else
                {
                    first_list = null;
                    ChangesBitMask += 1;
                }
            }
            return first_list;
        }

        /// <summary>
        /// Because of Conditional, calls to these methods are removed at compile time unless
        /// SHOWMERGEREASON is defined.
        /// </summary>
        [Conditional("SHOWMERGEREASON")]
        void TraceMergeEq_Remove() { }

        [Conditional("SHOWMERGEREASON")]
        void UpdateMergeTrace(int i, string nme) { }

        [Conditional("SHOWMERGEREASON")]
        void TraceMergeReplace() { }

        /// <summary>
        /// Returns string that represents Username and MachineName 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return String.Format("User {0} on Machine {1}", this.User, this.MachineName);
        }
        /// <summary>
        /// Returns string that includes Username, MachineName, WorkGroupOrDomain and Firewall (truncated to 12 chars)
        /// </summary>
        /// <returns></returns>
        public override String ToExtString()
        {
            // A null Firewall shows as "No Firewall". A longer value is cut to its first 12
            // characters to keep the line short.
            return String.Format("{0}@{1}, {2}, {3}", 
                    User, 
                    MachineName, 
                    WorkGroupOrDomain,
                    (this.Firewall!=null)?((this.Firewall.Length > 12) ? this.Firewall.Substring(0, 12) : this.Firewall.ToString()):"No Firewall");
        }


        #endregion 
    }

    #region Share Classes 
    /// <summary>
    /// Container Class to enable simple serialization of an array of Local_Share objects 
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class Local_Share_List
    {
        public Local_Share_List() 
        {
            // A new list holds null and not an empty array; the merge code treats null as "no
            // shares reported".
            this.LocalShares = null; 
        }

        [System.Runtime.Serialization.DataMember(Order = 1)]
        public Local_Share[] LocalShares { get; set; }

        public override string ToString()
        {
            if(LocalShares!=null)
                return "LocalShares " + (LocalShares.Length).ToString() + " Local Shares";
            return "no LocalShares";
        }

        /// <summary>
        /// Shares are matched by Name. Matched entries are updated in place, missing ones are
        /// dropped and new ones are appended. For example, a stored {A,B} and a scan {B,C} give
        /// {B,C}: B is merged, A is removed and C is added, and the method returns true.
        /// </summary>
        public bool merge_Share_Lists(Local_Share_List source)
        {
            bool ChangesDetected = false;
            if (this.LocalShares != null)
            {
                if (source != null)
                {
                    // The scan reports no shares at all, so the stored array is cleared.
                    if (source.LocalShares == null)
                    {
                        this.LocalShares = source.LocalShares;
                        ChangesDetected = true;
                    }
                    else
                    {
                        bool changed_cunt = false;
                        List<string> to_remove = new List<string>();
                        int changed = 0;

                        // First pass: merge each stored share with its scanned match and record
                        // the names that have no match.
                        foreach (var x in this.LocalShares)
                        {
                            var found = false;
                            foreach (var y in source.LocalShares)
                            {
                                if (x.DBEqual(y))
                                {
                                    changed = x.Merge(y);
                                    if (changed != 0)
                                        changed_cunt = true;
                                    found = true;
                                    break;
                                }
                            }
                            if (found == false)
                                to_remove.Add(x.Name);
                        }
                        ChangesDetected = changed_cunt;

                        // Second pass: keep the stored shares that were not marked for removal, in
                        // their original order.
                        List<Local_Share> new_ones = new List<Local_Share>();
                        foreach (var x in this.LocalShares)
                        {
                            var found = false;
                            foreach (var rem in to_remove)
                                if (x.Name.Equals(rem))
                                {
                                    found = true;
                                    ChangesDetected = true;
                                    break;
                                }

                            if (found == false)
                                new_ones.Add(x);
                        }
                        // Third pass: this checks against the old LocalShares array, which is
                        // still in place here, so shares that were already stored are never added
                        // twice.
                        foreach (var y in source.LocalShares)
                        {
                            var found = false;
                            foreach (var x in LocalShares)
                            {
                                if (y.Name.Equals(x.Name))
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (found == false)
                            {
                                new_ones.Add(y);
                                ChangesDetected = true;
                            }
                        }
                        // replace 
                        this.LocalShares = new_ones.ToArray();

                    }
                }
                else
                {
                    this.LocalShares = null;
                    ChangesDetected = true;
                }
            }
            else if (source == null)
            {
                if (this.LocalShares != null)
                {
                    this.LocalShares = null;
                    ChangesDetected = true;
                }
            }
            else if (this.LocalShares == null && source.LocalShares != null)
            {
                this.LocalShares = source.LocalShares;
                ChangesDetected = true;
            }
            return ChangesDetected;
        }
    }
    /// <summary>
    /// Class to store a local share 
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class Local_Share : IDBHelper<Local_Share>
    {
        public Local_Share() 
        {
            // Strings start as empty or "n/a" and not null, because Merge calls Equals on them.
            this.MaximumAllowed = string.Empty;
            Description = string.Empty;
            Name = string.Empty;
            Path = string.Empty;
            Status = string.Empty;
            FreeSpace = "n/a";
            Size = "n/a";
            CurrentConnectedUser = "n/a";
            ConCompList = new ConnectionData_List();
            ConUserList = new ConnectionData_List();
        }

        #region exposed Properties 
        /// <summary>
        /// Serialized Property - stores the value of the Allieas 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 1)]
        public String Name { get; set; }
        /// <summary>
        /// Serialized Property - stores the value of the Path  
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 2)]
        public String Path { get; set; }
        /// <summary>
        /// Stores the Access right this user has on this share according to the share settings in bitmaks form 
        /// see AccessControlEntryPermissions
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 3)]
        public AccessControlEntryPermissions Access { get; set; }
        /// <summary>
        ///  Serialized Property - stores the concurrent connection limit for this share 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 4)]
        public String MaximumAllowed { get; set; }
        /// <summary>
        /// Stores the value of field (MaximumAllowed) for subsequent  verwursteln  and their XAML presentation 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 5)]
        public Boolean AllowMaximum { get; set; }
        /// <summary>
        /// Stores the value of the share description Property   
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 6)]
        public String Description { get; set; }
        /// <summary>
        /// Stores the value of the share installation date (if suppplied by the OS) 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 7)]
        public DateTime InstallDate { get; set; }
        /// <summary>
        /// Stores the value of the status of the Share 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 8)]
        public String Status { get; set; }
        /// <summary>
        /// Stores enumerator Type of the share (USER,Dsik etc ...)   
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 9)]
        public ShareType Type { get; set; }
        /// <summary>
        /// indicates if the Path of an object is accessible (by this machine - which normally should have rights to access it anyway)
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 10)]
        public Boolean Path_accessible { get; set; }
        /// <summary>
        /// Stores amount of free space on the drive pointed to by this share  
        ///          this value is calculated locally  
        /// This value is for presentation mostly  - see iFreeSpace property          
        /// This values are to be derived from the only accurate value that is  iFreeSpace
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 11)]
        public String FreeSpace { get; set; }
        /// <summary>
        /// Stores the size of the drive pointed to by this share 
        ///          this value is calculated on the target machine  
        /// This value is for presentation mostly  - see iSize property 
        /// This values are to be derived from the only accurate value that is iSize 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 12)]
        public String Size { get; set; }
        /// <summary>
        /// retrieved infromation - local  that will attempt to indicate which user is currently active on the machine 
        /// this is not actually the current user of this share 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 13)]
        public String CurrentConnectedUser { get; set; }
        /// <summary>
        /// Indicates if object has changed since original read attempt(s) 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 14)]
        public Boolean Local_Share_changed { get; set; }
        /// <summary>
        /// The free space of the drive pointed to by this share in bytes  
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 15)]
        public UInt64 iFreeSpace { get; set; }
        /// <summary>
        /// The size of the drive pointed to by this share in bytes  
        /// This value is calculated on the target machine and is only being read from the target machine.  
        /// Content of this value must be used to calculate the two humanreadable string properties FreeSpace and Size (see Hlper Get_FreeSpaceAndSize) 
        /// by the local machine showing the results.  
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 16)]
        public UInt64 iSize { get; set; }

        /// <summary>
        /// List of computers that are related to this share as established through interpretation 
        /// of winss32 and firewall info  - that should be receivable using WMI but is not
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 17)]
        public ConnectionData_List ConCompList { get; set; }

        /// <summary>
        /// list of users connected to this share on this particular machine 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 18)]
        public ConnectionData_List ConUserList { get; set; }
        #endregion 

        /// <summary>
        /// Returns a String that represents this object.. quite complete 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Access = " + this.Access.ToString())
                .Append(Environment.NewLine)
                .Append("Name = " + this.Name.ToString())
                .Append("Path = " + this.Path.ToString())
                .Append("Description = " + this.Description.ToString())
                .Append("InstallDate = " + this.InstallDate.ToString())
                .Append("Status = " + this.Status.ToString())
                .Append("Type = " + this.Type.ToString())
                .Append("Path_accessible = " + this.Path_accessible.ToString())
                .Append("FreeSpace = " + this.FreeSpace.ToString())
                .Append("Size = " + this.Size.ToString())
                .Append("CurrentConnectedUser = " + this.CurrentConnectedUser.ToString())
                .Append("Local_Share_changed = " + this.Local_Share_changed.ToString())
                .Append("AllowMaximum = " + this.AllowMaximum.ToString());
            if(this.MaximumAllowed!=null)
                sb.Append("MaximumAllowed = " + this.MaximumAllowed.ToString());
            return sb.ToString();
        }

        /// <summary>
        ///   Share Element compare for shares that belong to the same computer guid
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public bool DBEqual(Local_Share source)
        {
            // Two shares with null names count as the same share.
            if ((this.Name == null && source.Name == null))
                return true;
            if (this.Name != null)
            {
                if (source.Name == null)
                    return false;
            }
            else
            if (source.Name != null)
                return false ;

            return (this.Name.Equals(source.Name));
        }

        /// <summary>
        /// Local_Share merge function 
        /// </summary>
        /// <param name="locShare"></param>
        /// <returns></returns>
        public int Merge(Local_Share locShare)
        {
            // Returns the number of properties that differ. ConCompList and ConUserList are not
            // compared here.
            int retval = 0;
            if (this.Access != locShare.Access)
            {
                this.Access = locShare.Access;
                retval++;
            }
            if (this.AllowMaximum != locShare.AllowMaximum)
            {
                this.AllowMaximum = locShare.AllowMaximum;
                retval++;
            }
            if (!this.CurrentConnectedUser.Equals(locShare.CurrentConnectedUser))
            {
                this.CurrentConnectedUser = locShare.CurrentConnectedUser;
                retval++;
            }
            if (!this.Description.Equals(locShare.Description))
            {
                this.Description = locShare.Description;
                retval++;
            }
            if (!this.FreeSpace.Equals(locShare.FreeSpace))
            {
                this.FreeSpace = locShare.FreeSpace;
                retval++;
            }
            if (!this.InstallDate.Equals(locShare.InstallDate))
            {
                this.InstallDate = locShare.InstallDate;
                retval++;
            }
            if (this.MaximumAllowed != locShare.MaximumAllowed)
            {
                this.MaximumAllowed = locShare.MaximumAllowed;
                retval++;
            }
            if (!this.Name.Equals(locShare.Name))
            {
                this.Name = locShare.Name;
                retval++;
            }
            if (!this.Path.Equals(locShare.Path))
            {
                this.Path = locShare.Path;
                retval++;
            }
            if (Path_accessible != locShare.Path_accessible)
            {
                Path_accessible = locShare.Path_accessible;
                retval++;
            }
            if (this.Size != locShare.Size)
            {
                this.Size = locShare.Size;
                retval++;
            }
            if (!this.Status.Equals(locShare.Status))
            {
                this.Status = locShare.Status;
                retval++;
            }
            if (this.Type != locShare.Type)
            {
                this.Type = locShare.Type;
                retval++;
            }
            if (iSize != locShare.iSize)
            {
                iSize = locShare.iSize;
                retval++;
            }
            if (iFreeSpace != locShare.iFreeSpace)
            {
                iFreeSpace = locShare.iFreeSpace;
                retval++;
            }

            // The flag is only ever set here, never cleared, so it stays true after any merge that
            // found a change.
            if (retval > 0) this.Local_Share_changed = true;
            return retval;
        }
    }
    /// <summary>
    /// Container that wraps a string array of share connections 
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class ConnectionData_List
    {
        public ConnectionData_List()
        {
            ConDataList = null;
        }

        [System.Runtime.Serialization.DataMember(Order = 1)]
        public string[] ConDataList { get; set; }

        public override string ToString()
        {
            if(ConDataList!=null)
                return "ConDataList " + (ConDataList.Length).ToString() + " Connections";
            return "no Connections";
        }

        /// <summary>
        /// When both arrays are set, the result holds the items found in both, followed by the
        /// scanned items that were missing. For example, a stored {a,b} and a scan {b,c} give
        /// {b,c}.
        /// </summary>
        public bool merge_ConnectionData_List(ConnectionData_List source)
        {
            bool ChangesDetected = false;

            // Nothing is merged unless the stored array and the source are both non-null.
            if (this.ConDataList != null && source!=null)
            {
                if (source.ConDataList == null)
                {
                    this.ConDataList = source.ConDataList;
                    ChangesDetected = true;
                }
                else if (this.ConDataList == null)
                {
                    this.ConDataList = source.ConDataList;
                    ChangesDetected = true;
                }
                else
                {
                    // find all data elements the same 
                    List<string> newList = new List<string>();

                    foreach (var thisitem in this.ConDataList)
                    {
                        foreach (var sourceitem in source.ConDataList)
                        {
                            if (thisitem.Equals(sourceitem))
                            {
                                newList.Add(thisitem);
                            }
                            else
                                ChangesDetected = true;

                        }
                    }

                    // Appends scanned items that are not yet in the result, so each scanned value
                    // appears once.
                    foreach (var item in source.ConDataList)
                    {
                        bool itemFound = false;
                        foreach (var act in newList)
                        {
                            itemFound = false;
                            if (item.Equals(act))
                            {
                                itemFound = true;
                                break;
                            }
                        }
                        if (itemFound == false)
                        {
                            newList.Add(item);
                            ChangesDetected = true;
                        }
                    }

                    this.ConDataList = newList.ToArray();
                }
            }
            return ChangesDetected;
        }
    }
    #endregion
    #region Mapped drives classes 

    /// <summary>
    /// Container Class to enable simple serialization of an array of Local_Mapped_Drive objects 
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class Local_Mapped_Drive_List
    {
        /// <summary>
        /// Constructor of a Local_Mapped_Drive_List
        /// </summary>
        public Local_Mapped_Drive_List() 
        {
           this.LocalDrives = null;  
        }
        /// <summary>
        /// Serialized Property - stores the class datacontract 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 1)]
        public Local_Mapped_Drive[] LocalDrives { get; set; }

        public override string ToString()
        {
            if(LocalDrives!=null)
                return "LocalDrives " + (LocalDrives.Length).ToString() + " Local Drives";
            return "no drive mappings returned";
        }
        /// <summary>
        /// Merges the Local_Mapped_Drive_List source into target object LocalDrives list   
        ///    Implicit:  for each element in source.LocalDrives a corresponding element in 
        ///      this.LocalDrives will be updated 
        /// </summary>
        /// <param name="source"> the Local_Mapped_Drive_List object this one is merged with  - this object will be changed</param>
        /// <returns>true when the list had to be changed otherwise false </returns>
        public bool merge_Mapped_Drive_Lists(Local_Mapped_Drive_List source) 
        {
            bool ChangesDetected = false;
            bool changed_cunt = false;

            if (this.LocalDrives != null)
            {
                if (source != null)
                {
                    if (source.LocalDrives == null)
                    {
                        this.LocalDrives = source.LocalDrives;
                        ChangesDetected = true;
                    }
                    else
                    {
                        List<string> to_remove = new List<string>();
                        int changed = 0;

                        foreach (var x in this.LocalDrives)
                        {
                            bool found = false;
                            foreach (var y in source.LocalDrives)
                            {
                                if (x.DBEqual(y))
                                {
                                    changed = x.Merge(y);
                                    if (changed != 0)
                                        changed_cunt = true;
                                    found = true;
                                    break;
                                }
                            }
                            if (found == false)
                                to_remove.Add(x.DeviceID);
                        }
                        ChangesDetected = changed_cunt;

                        List<Local_Mapped_Drive> new_ones = new List<Local_Mapped_Drive>();
                        foreach (var x in this.LocalDrives)
                        {
                            var found = false;
                            foreach (var rem in to_remove)
                                if (x.DeviceID.Equals(rem))
                                {
                                    found = true;
                                    ChangesDetected = true;
                                    break;
                                }

                            if (found == false)
                                new_ones.Add(x);
                        }
                        foreach (var y in source.LocalDrives)
                        {
                            var found = false;
                            // This compares against the old LocalDrives array, which has not been
                            // replaced yet, so drives that were already stored are not appended
                            // again.
                            foreach (var x in LocalDrives)
                            {
                                if (y.DeviceID.Equals(x.DeviceID))
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (found == false)
                            {
                                new_ones.Add(y);
                                ChangesDetected = true;
                            }
                        }
                        // replace 
                        this.LocalDrives = new_ones.ToArray();

                    }
                }
                else
                {
                    this.LocalDrives = null;
                    ChangesDetected = true;
                }
            }
            else if (source == null)
            {
                if (this.LocalDrives != null)
                {
                    this.LocalDrives = null;
                    ChangesDetected = true;
                }
            }
            else if (this.LocalDrives == null && source.LocalDrives!=null)
            {
                this.LocalDrives = source.LocalDrives;
                ChangesDetected = true;
            }
            return ChangesDetected;
           
        }
    }

    /// <summary>
    /// Container Class used for reflection of network drive configurations of a computer 
    /// to enable simple serialization of MAPPED drive information 
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class Local_Mapped_Drive : IDBHelper<Local_Mapped_Drive>
    {
        /// <summary>
        /// Constructor of a Local_Mapped_Drive
        /// </summary>
        public Local_Mapped_Drive() 
        {
            // Strings start non-null because Merge calls Equals on Size, FreeSpace, Providername
            // and VolumeSerialNumber.
            DeviceID = string.Empty;
            Description = string.Empty;
            DriveType = LogicalDiskInfo_DiskType.Network_Drive;
            Providername = string.Empty;
            FileSystem = string.Empty;
            VolumeSerialNumber = string.Empty;
            Size = "n/a";
            FreeSpace = "n/a";
            FreeSpaceBytes = new UInt64();
            SizeBytes = new UInt64();
            Mapped_Drives_changed = false;
            VolumeName = string.Empty; 
        }



        /// <summary>
        /// Serialized Property - stores the value that adresses this object: DeviceID 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 1)]
        public String DeviceID { get; set; }

        /// <summary>
        /// Serialized Property - stores the value Providername returned by OS 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 2)]
        public String Providername { get; set; }


        /// <summary>
        /// Serialized Property - Type - type description by OS 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 3)]
        public LogicalDiskInfo_DiskType DriveType { get; set; }

        /// <summary>
        /// Serialized Property - Description returned by OS  
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 4)]
        public String Description { get; set; }
        /// <summary>
        /// Serialized Property - FS String as returned for mapped drive 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 5)]
        public String FileSystem { get; set; }
        /// <summary>
        /// Serialized Property - VSN String 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 6)]
       public String VolumeSerialNumber { get; set; }
        /// <summary>
        /// Serialized Property - friendly Name of Object on GUI 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 7)]
        public String Name { get; set; }
        /// <summary>
        /// Serialized Property - Size String reflacted 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 8)]
        public String Size { get; set; }
        /// <summary>
        /// Serialized Property - Free Space String reflacted 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 9)]
        public String FreeSpace { get; set; }
        /// <summary>
        /// Serialized Property - Free Space ulong reflacted 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 10)]
        public UInt64 FreeSpaceBytes { get; set; }
        /// <summary>
        /// Serialized Property - Size ulong reflacted 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 11)]
        public UInt64 SizeBytes { get; set; }
        /// <summary>
        /// Serialized Property - flags whether the object has changed since last reflection  
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 12)]
        public Boolean Mapped_Drives_changed { get; set; }
        /// <summary>
        /// Serialized Property - stores the volume name as known to the OS 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Order = 13)]
        public String VolumeName { get; set; }

        /// <summary>
        /// Returns a String that represents this object.. quite complete 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("DeviceID = " + this.DeviceID)
              .Append(Environment.NewLine)
              .Append("Description = " + this.Description)
              .Append("Size = " + this.Size)
              .Append("FreeSpace = " + this.FreeSpace)
              .Append("Drive Type = " + this.DriveType.ToString())
              .Append("ProviderName = " + this.Providername)
              .Append("VolumeName = " + this.VolumeName)
              .Append("VolumeSerialNumber = " + this.VolumeSerialNumber);
            return sb.ToString();
        }

        /// <summary>
        ///   MappedDrive element compare for MappedDrives that belong to the same computer guid
        /// </summary>
        /// <param name="source"> other instances of Local_Mapped_Drive</param>
        /// <returns>true of DeviceID is equal false otherwise </returns>
        public bool DBEqual(Local_Mapped_Drive source)
        {
            // Two drives with null DeviceIDs count as the same drive.
            if ((this.DeviceID == null && source.DeviceID == null))
                return true;
            if (this.DeviceID != null)
            {
                if (source.DeviceID == null)
                    return false;
            }
            else
                if (source.DeviceID != null)
                return false;

            return (this.DeviceID.Equals(source.DeviceID));
        }

        /// <summary>
        /// Local_Mapped_Drive merge function 
        ///     needed by Local_Mapped_Drive_List
        /// </summary>
        /// <param name="locLMapped_Drive"> the Mapped_Drive object to merge to</param>
        /// <returns>number of changes detected - remember one change can be a list of changes, so this is not a measure for the total 
        ///             number of changes, if you want that step through every changed property 
        /// </returns>
        public int Merge(Local_Mapped_Drive locLMapped_Drive)
        {
            // Returns the number of properties that differ; 0 leaves Mapped_Drives_changed as it
            // was.
            int retval = 0;
            if (this.DeviceID != locLMapped_Drive.DeviceID) 
            { 
                this.DeviceID = locLMapped_Drive.DeviceID; 
                retval++; 
            }
            if (this.Description != locLMapped_Drive.Description) 
            { 
                this.Description = locLMapped_Drive.Description; 
                retval++; 
            }
            if (!this.Size.Equals(locLMapped_Drive.Size))
            { 
                this.Size = locLMapped_Drive.Size; 
                retval++; 
            } 
            if (!this.DriveType.Equals(locLMapped_Drive.DriveType))
            {
                this.DriveType = locLMapped_Drive.DriveType;
                retval++;
            }
            if (!this.FreeSpace.Equals(locLMapped_Drive.FreeSpace))
            {
                this.FreeSpace = locLMapped_Drive.FreeSpace;
                retval++;
            }
            if (!this.Providername.Equals(locLMapped_Drive.Providername))
            {
                this.Providername = locLMapped_Drive.Providername;
                retval++;
            }
            if (this.VolumeName != locLMapped_Drive.VolumeName)
            {
                this.VolumeName = locLMapped_Drive.VolumeName;
                retval++;
            }
            if (!this.VolumeSerialNumber.Equals(locLMapped_Drive.VolumeSerialNumber))
            {
                this.VolumeSerialNumber = locLMapped_Drive.VolumeSerialNumber;
                retval++;
            }
            if (this.SizeBytes != locLMapped_Drive.SizeBytes)
            {
                this.SizeBytes = locLMapped_Drive.SizeBytes;
                retval++;
            }
            if (this.FreeSpaceBytes != locLMapped_Drive.FreeSpaceBytes)
            {
                this.FreeSpaceBytes = locLMapped_Drive.FreeSpaceBytes;
                retval++;
            }
            // Like Local_Share_changed, this flag is set here but never cleared.
            if (retval > 0)
                this.Mapped_Drives_changed = true;

            return retval;
        }


    }
    #endregion 
}
