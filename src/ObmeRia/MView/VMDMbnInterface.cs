/*
 * Holds one mobile broadband interface as a Guid plus a ready state, each wrapped in MViewType.
 * Identity is the Guid alone: ordering and equality ignore the state.
 */
using System;
using ObmeRia.MView.DatabindingHelper;

namespace ObmeRia.MView
{
    class VMDMbnInterface : IComparable<VMDMbnInterface>, IEquatable<VMDMbnInterface>
    {
        public MViewType<Guid> InterfaceGuid { get; set; }        
        public MViewType<VMMbnInterfaceState> WLanIfaceState { get; set; }

        public VMDMbnInterface()
        {
            // Starts at Guid.Empty and MBN_READY_STATE_OFF, so Value can be read right away.
            InterfaceGuid = new MViewType<Guid>(Guid.Empty);
            WLanIfaceState = new MViewType<VMMbnInterfaceState>(VMMbnInterfaceState.MBN_READY_STATE_OFF);
        }

        /// <summary>
        /// Explicit implementation, reachable only through the interface; a null other gives -1.
        /// </summary>
        int IComparable<VMDMbnInterface>.CompareTo(VMDMbnInterface other)
        {
            if (other == null)
            {
                return -1;
            }

            return this.InterfaceGuid.Value.CompareTo(other.InterfaceGuid.Value);
        }

        bool IEquatable<VMDMbnInterface>.Equals(VMDMbnInterface other)
        {
            if (other == null)
            {
                return false;
            }

            return this.InterfaceGuid.Value.Equals(other.InterfaceGuid.Value);
        }
    }
}
