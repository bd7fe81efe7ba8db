/*
 * The same three labels as the network set, numbered 0, 1 and 2.
 */
namespace Fendavel.MInfraIS2.Rtr
{
    public enum FootprintLabelsRtrLib
    {
        ScanipList,
        ScanIpRange,
        GetResult
    }
}
