using System;

namespace BELVOLIA.Pages.PageShares
{
    /// <summary>
    /// A network share to highlight, handed to the shares page as its notify payload: the object of the service
    /// the share belongs to, and the share's name.
    /// </summary>
    public class NotifyParamNetworkShareHighlight
    {
        public Guid BaseObjID { get; set; }

        public string ShareName { get; set; }
    }
}
