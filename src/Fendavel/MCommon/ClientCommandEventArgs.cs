/*
 * Carries a client command and its two string parameters as event data; all three are set once in
 * the constructor and are read-only to callers afterwards.
 */
using System;

namespace MCommon
{
    public class ClientCommandEventArgs : EventArgs
    {
        public ClientCommandEventArgs(Fendavel.MInfraIS2.ClientCommand cmd, string param1, string param2)
        {
            Cmd = cmd;
            Param1 = param1;
            Param2 = param2;
        }

        public Fendavel.MInfraIS2.ClientCommand Cmd { get; private set; }
        public string Param1 { get; private set; }
        public string Param2 { get; private set; }
    }
}
