namespace FENLENOR
{
    /// <summary>
    /// Action and argument names of the DeviceInfo service (TR-064).
    /// </summary>
    public static class TOTR64Global
    {
        public const string cc_strAction_GetInfo = "GetInfo";
        public const string cc_strAction_SetProvisioningCode = "SetProvisioningCode";
        public const string cc_strAction_GetDeviceLog = "GetDeviceLog";
        public const string cc_strAction_GetSecurityPort = "GetSecurityPort";

        public const string cc_strNewManufacturerName = "NewManufacturerName";
        public const string cc_strNewManufacturerOUI = "NewManufacturerOUI";
        public const string cc_strNewModelName = "NewModelName";
        public const string cc_strNewDescription = "NewDescription";
        public const string cc_strNewSerialNumber = "NewSerialNumber";
        public const string cc_strNewSoftwareVersion = "NewSoftwareVersion";
        public const string cc_strNewHardwareVersion = "NewHardwareVersion";
        public const string cc_strNewSpecVersion = "NewSpecVersion";
        public const string cc_strNewProvisioningCode = "NewProvisioningCode";
        public const string cc_strNewUpTime = "NewUpTime";
        public const string cc_strNewDeviceLog = "NewDeviceLog";
        public const string cc_strNewSecurityPort = "NewSecurityPort";
    }
}
