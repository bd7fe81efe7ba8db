/*
 * Declares the ARP scan algorithm workers and the event types that carry scan progress. Two
 * ScanAlgorithmBase workers bind to a ScanWorkerBase context at construction: one holds a position
 * index, the other builds a subnet helper from the context's adapter IP and mask. ArpEventSource
 * exposes events for active IPs, inactive IPs and worker completion, carrying IpFoundEventArgs and
 * WorkerCompletedEventArgs.
 */
using System;
using MInfraIS2Agents;
using Fendavel.MInfraIS2.Arp;
using Fendavel.MInfraIS2;

namespace ArpAgents
{
    internal sealed partial class ArpRangeWorker : ScanAlgorithmBase
    {
        /// <summary>
        /// Starts at -1 before ResetScan runs in the constructor.
        /// </summary>
        private int currentIndex = -1;

        internal ArpRangeWorker(ScanWorkerBase worker)
        {
            WorkerContext = worker;
            ResetScan();
        }
    }

    internal sealed partial class ArpSubnetWorker : ScanAlgorithmBase
    {
        private MInfraIS2Agents.ARPLib.HelperIPSubnet subnet;
        private bool started;
        private bool finished;

        internal ArpSubnetWorker(ScanWorkerBase worker)
        {
            // WorkerContext must be set first because the subnet helper reads AdapterIP and
            // Subnetmask from it; ResetScan runs last so it sees the built subnet.
            WorkerContext = worker;
            subnet = new MInfraIS2Agents.ARPLib.HelperIPSubnet(WorkerContext.AdapterIP
                , WorkerContext.Subnetmask);
            ResetScan();
        }
    }

    internal sealed partial class ArpEventSource
    {
        internal ArpEventSource()
        {
            // Initialize runs inside construction, so a new source is prepared before any handler
            // is attached.
            Initialize();
        }

        internal event EventHandler<IpFoundEventArgs> ActiveIpFound;

        internal event EventHandler<IpFoundEventArgs> InactiveIpFound;

        internal event EventHandler<WorkerCompletedEventArgs> WorkerCompleted;
    }

    internal sealed class IpFoundEventArgs : EventArgs
    {
        private IPMACEntry entry;

        internal IpFoundEventArgs(IPMACEntry entry)
        {
            this.entry = entry;
        }

        internal IPMACEntry Entry
        {
            get
            {
                return entry;
            }
            set
            {
                entry = value;
            }
        }

        /// <summary>
        /// Entry can be set to null, and then this throws NullReferenceException.
        /// </summary>
        public override string ToString()
        {
            return Entry.ToString();
        }
    }

    internal sealed class WorkerCompletedEventArgs : EventArgs
    {
        private WorkerState status;
        private WorkerErrorCode errorStatus;
        /// <summary>
        /// Not set by the constructor, so Results is null until a caller assigns it.
        /// </summary>
        private IPMACEntry[] results;

        internal WorkerCompletedEventArgs(WorkerState curr, WorkerErrorCode errStatus)
        {
            WorkerErrorStatus = errStatus;
            WorkerStatus = curr;
        }

        internal WorkerState WorkerStatus
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        internal WorkerErrorCode WorkerErrorStatus
        {
            get
            {
                return errorStatus;
            }
            set
            {
                errorStatus = value;
            }
        }

        internal IPMACEntry[] Results
        {
            get
            {
                return results;
            }
            set
            {
                results = value;
            }
        }

        public override string ToString()
        {
            // Yields text such as "Status=X ErrorStatus=Y" from the two enum values.
            return "Status=" + WorkerStatus.ToString() + " ErrorStatus=" + WorkerErrorStatus;
        }
    }
}
