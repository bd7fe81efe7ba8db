/*
 * Key sources and option flags stored in stream headers; Hardware, Phrase and User are plain
 * values 0–2.
 */
namespace ELBEREN.CoreStorage
{
    [System.Flags]
    public enum ELBERENStorageEncryption
	{
		Hardware,
		Phrase,
		User,
		None = 4,
		Generated = 0x8, 
        GZip = 0x10, 
        Temp = 0x40
	}

    public enum ELBERENStorageLocation
    {
        Global,
        User,
        ProgramData,
        Root,
        Temp
    }
}
