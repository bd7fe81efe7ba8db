namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// A mobile broadband connection (IMbnConnection): its id and the interface it belongs to.
    /// </summary>
    public class MbnConnection
    {
        public string ConnectionID;
        public string InterfaceID;
    }
}
