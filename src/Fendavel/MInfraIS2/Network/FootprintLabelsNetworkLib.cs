/*
 * Three labels, numbered 0, 1 and 2 by declaration order.
 */
using Fendavel.MInfraIS2.Info;

namespace Fendavel.MInfraIS2.Network
{
    public enum FootprintLabelsNetworkLib
    {
        ScanipList,
        ScanIpRange,
        GetResult
    }
}
