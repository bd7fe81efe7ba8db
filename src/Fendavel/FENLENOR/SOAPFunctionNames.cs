namespace FENLENOR
{
    /// <summary>
    /// Action names of the DeviceConfig service (TR-064).
    /// </summary>
    public static class SOAPFunctionNames
    {
        public const string INVOKESOAPACTION_GETPERSISTENTDATA = "GetPersistentData";
        public const string INVOKESOAPACTION_SETPERSISTENTDATA = "SetPersistentData";
        public const string INVOKESOAPACTION_CONFIGURATIONSTARTED = "ConfigurationStarted";
        public const string INVOKESOAPACTION_CONFIGURATIONFINISHED = "ConfigurationFinished";
        public const string INVOKESOAPACTION_FACTORYRESET = "FactoryReset";
        public const string INVOKESOAPACTION_REBOOT = "Reboot";
        public const string INVOKESOAPACTION_X_GENERATEUUID = "X_GenerateUUID";
        public const string INVOKESOAPACTION_GETCONFIGURATION = "GetConfiguration";
        public const string INVOKESOAPACTION_SETCONFIGURATION = "SetConfiguration";
    }
}
