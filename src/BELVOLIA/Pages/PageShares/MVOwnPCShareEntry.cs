/*
 * Holds one share of the local PC for display, filled from a Local_Share by FillFromLocal_Share
 * after the empty constructor. Most properties are plain copies; Type and Right are mapped to
 * OwnPCShareType and OwnPCShareRights only for known values, while the raw values are kept as
 * strings. IsPrinter and Availability are computed from the stored state on each read.
 */
using System;
using Fendavel.MInfraIS2.Info;

namespace BELVOLIA.Pages.PageShares
{
    public class MVOwnPCShareEntry
    {
        public MVOwnPCShareEntry()
        {
        }
        public Boolean IsPrinter
        {
            get
            {
                // True only for OwnPCShareType.Print; Disk or an unmapped type gives false.
                if (this.Type == OwnPCShareType.Print)
                    return true;
                else
                    return false;
            }
        }

        public bool IsPrinterDefault
        {
            get;
            set;
        }

        public OwnPCShareRights Right
        {
            get;
            set;
        }

        public string OriginalRightString
        {
            get;
            set;
        }

        public string MaximumAllowed
        {
            get;
            set;
        }
        public bool AllowMaximum
        {
            get;
            set;
        }
        public String Description
        {
            get;
            set;
        }
        public String Name
        {
            get;
            set;
        }
        public String Path
        {
            get;
            set;
        }
        public OwnPCShareType Type
        {
            get;
            set;
        }
        public String OriginalTypeString
        {
            get;
            set;
        }
        public bool Path_accessible
        {
            get;
            set;
        }
        public string FreeSpace
        {
            get;
            set;
        }
        public String Size
        {
            get;
            set;
        }
        public String CurrentConnectedUser
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable: null means the sharing state is unknown, which Availability treats the same as
        /// active.
        /// </summary>
        public bool? IsSharingActive
        {
            get;
            set;
        }

        public string Availability
        {
            get
            {
                string r = "";
                // Checked in order: sharing explicitly false gives the first text whatever
                // Path_accessible says; otherwise an accessible path gives the second text and an
                // inaccessible one the third.
                if (this.IsSharingActive != null && (this.IsSharingActive == false))
                    r = A.R.B(22192);
                else if (this.Path_accessible)
                    r = A.R.B(44106);
                else
                    r = A.R.B(62082);
                return r;
            }
        }

        internal void FillFromLocal_Share(Local_Share ls)
        {
            this.MaximumAllowed = ls.MaximumAllowed;
            this.AllowMaximum = ls.AllowMaximum;
            this.Description = ls.Description;
            this.Name = ls.Name;
            this.Path = ls.Path;
            // Share types other than PRINT_QUEUE and DISK_DRIVE leave Type unchanged;
            // OriginalTypeString still records the raw type.
            if(ls.Type == ShareType.PRINT_QUEUE)
                this.Type = OwnPCShareType.Print;
            else if(ls.Type == ShareType.DISK_DRIVE)
                this.Type = OwnPCShareType.Disk;
            this.OriginalTypeString = ls.Type.ToString();
            this.Path_accessible = ls.Path_accessible;


            // FreeSpace becomes one display string of free space and total size joined by two
            // resource texts, while Size keeps the size alone.
            this.FreeSpace = ls.FreeSpace + A.R.B(62115) + ls.Size + A.R.B(62126);
            this.Size = ls.Size;
            this.CurrentConnectedUser = ls.CurrentConnectedUser;
            // Access is compared as a long against the two share permissions; any other value
            // leaves Right unchanged and shows only through OriginalRightString.
            if ((long)ls.Access == (long)Fendavel.MInfraIS2.Info.AccessControlEntryPermissions.SHARE_READ)
                this.Right = OwnPCShareRights.R;
            else if ((long)ls.Access == (long)Fendavel.MInfraIS2.Info.AccessControlEntryPermissions.SHARE_CHANGE)
                this.Right = OwnPCShareRights.RW;
            this.OriginalRightString = ls.Access.ToString();
        }
    }
}
