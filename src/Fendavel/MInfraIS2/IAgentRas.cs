/*
 * Declares the duplex WCF contract of the RAS agent. StartRasScan takes a priority, a dictionary
 * of string pairs for phonebooks, and custom DLL paths. Afterwards the phonebook set can be
 * replaced whole with SetPhonebookList, or changed one user and phonebook pair at a time. Entry
 * lists and connection states return one-way.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Fendavel.MInfraIS2.Info;


namespace Fendavel.MInfraIS2
{
    [ServiceContract(Namespace = "Fendavel.MInfraIS2", CallbackContract = typeof(IAgentRasCallback))]
    public interface IAgentRas : IAgentBase
    {
        [OperationContract]
        AgentReturn StartRasScan(AgentPrio prio, Dictionary<string, string> phonebookList, string[] customDllPathsTOSw, string customDllPathTOSwAD);

        [OperationContract]
        AgentReturn SetPhonebookList(Dictionary<string, string> phonebookList);

        [OperationContract]
        AgentReturn AddPhonebook(string user,string phonebook);

        [OperationContract]
        AgentReturn RemovePhonebook(string user, string phonebook);

        [OperationContract]
        void ForceRefresh(string RasEntryName);
    }

    public interface IAgentRasCallback : IAgentBaseCallback
    {
        [OperationContract(IsOneWay = true)]
        void EntryListReceived(CMIOB_RASEntry[] entryList);

        [OperationContract(IsOneWay = true)]
        void ConnectionStateReceived(CMIOB_Connection connection);
    }
}
