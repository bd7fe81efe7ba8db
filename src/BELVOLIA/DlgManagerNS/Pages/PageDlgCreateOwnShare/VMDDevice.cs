/*
 * Holds a flat copy of one printer's fields for display in the share dialog, filled by
 * FillFromLocal_Printer from a Local_Printer object.
 */
using Fendavel.MSystemHlp.WMI;
using System;

namespace DlgManagerNS.Pages.PageDlgCreateOwnShare
{
    public class VMDDevice
    {
        public Nullable<Boolean> DefaultPrinter { get; set; }
        public string DeviceID { get; set; }
        public string DriverName { get; set; }
        public Nullable<Boolean> Local { get; set; }
        public Nullable<Boolean> Network { get; set; }
        public string Name { get; set; }
        public Nullable<Boolean> Shared { get; set; }
        public string ShareName { get; set; }

        /// <summary>
        /// Copies all eight fields from the given printer; a null argument leaves every property as
        /// it was.
        /// </summary>
        public void FillFromLocal_Printer(Local_Printer localprinter)
        {
            if (localprinter == null) return;
            DefaultPrinter = localprinter._DefaultPrinter;
            DeviceID = localprinter._DeviceID;
            DriverName = localprinter._DriverName;
            Local = localprinter._Local;
            Network = localprinter._Network;
            Name = localprinter._Name;
            Shared = localprinter._Shared;
            ShareName = localprinter._ShareName;
        }
    }  
}
