using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST
{
    /// <summary>
    /// Domain type of a network or connection (netlistmgr.h).
    /// </summary>
    public enum NLM_DOMAIN_TYPE
    {
        NLM_DOMAIN_TYPE_NON_DOMAIN_NETWORK = 0,
        NLM_DOMAIN_TYPE_DOMAIN_NETWORK = 1,
        NLM_DOMAIN_TYPE_DOMAIN_AUTHENTICATED = 2,
    }
}
