namespace Fendavel.MSystemHlp.Ras
{
    /// <summary>
    /// dwfOptions of a phone-book entry (RASEO_* of ras.h).
    /// </summary>
    [System.Flags]
    public enum RasEntryOptions : uint
    {
        None = 0,
        UseCountryAndAreaCodes = 0x00000001,
        SpecificIpAddr = 0x00000002,
        SpecificNameServers = 0x00000004,
        IpHeaderCompression = 0x00000008,
        RemoteDefaultGateway = 0x00000010,
        DisableLcpExtensions = 0x00000020,
        TerminalBeforeDial = 0x00000040,
        TerminalAfterDial = 0x00000080,
        ModemLights = 0x00000100,
        SwCompression = 0x00000200,
        RequireEncryptedPw = 0x00000400,
        RequireMsEncryptedPw = 0x00000800,
        RequireDataEncryption = 0x00001000,
        NetworkLogon = 0x00002000,
        UseLogonCredentials = 0x00004000,
        PromoteAlternates = 0x00008000,
        SecureLocalFiles = 0x00010000,
        RequireEAP = 0x00020000,
        RequirePAP = 0x00040000,
        RequireSPAP = 0x00080000,
        Custom = 0x00100000,
        PreviewPhoneNumber = 0x00200000,
        SharedPhoneNumbers = 0x00800000,
        PreviewUserPw = 0x01000000,
        PreviewDomain = 0x02000000,
        ShowDialingProgress = 0x04000000,
        RequireCHAP = 0x08000000,
        RequireMsCHAP = 0x10000000,
        RequireMsCHAP2 = 0x20000000,
        RequireW95MSCHAP = 0x40000000,
        CustomScript = 0x80000000
    }
}
