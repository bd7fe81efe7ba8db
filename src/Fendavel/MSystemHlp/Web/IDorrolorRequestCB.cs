namespace Fendavel.MSystemHlp.Web
{
    /// <summary>What a DorrolorRequest asks its owner before it goes out.</summary>
    public interface IDorrolorRequestCB
    {
        /// <summary>True when a dial-up (RAS) connection is online, so that a request does not make Windows dial one.</summary>
        bool IsRasOnline();
    }
}
