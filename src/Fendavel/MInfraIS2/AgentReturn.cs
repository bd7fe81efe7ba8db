using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2
{
	/// <summary>
	/// Returned by Agents when dispatching an Event
	/// </summary>
	[DataContract]
	public enum AgentReturn
	{
		/// <summary>
		///  Event was fired sucesfully.
		/// </summary>
		[EnumMember]
		OK,

		/// <summary>
		/// A smaller operation is still running when the new event was fired and is overlaping.
		/// </summary>
		[EnumMember]
		IsInit,

		/// <summary>
		///  The Agent does not supprot the event fire.
		/// </summary>
		[EnumMember]
		NotSupported,

		/// <summary>
		///  The Agent can't fire the event because of missing priveleges or such.
		/// </summary>
		[EnumMember]
		NotPossible,

		/// <summary>
		///  The Agent needs to be initilazed first
		/// </summary>
		[EnumMember]
		NotInit,

		/// <summary>
		/// The remote caller endpoint could not be found
		/// </summary>
		[EnumMember]
		EndpointNotFound,

		/// <summary>
		///  Process was running too long and the client timed out.
		/// </summary>
		[EnumMember]
		Timeout,

		/// <summary>
		/// Already initilized. Needs to be cleaned up first before initilizing again.
		/// </summary>
		[EnumMember]
		ErrorInitAlready,

		/// <summary>
		/// Lacks a summary like its neighbours; the name reads as a refused initialisation.
		/// </summary>
		[EnumMember]
		ErrorInitNotAllowed,

		/// <summary>
		/// The Function can't be used when the class is not initilized.
		/// </summary>
		[EnumMember]
		ErrorCleanupNotAllowed,

		/// <summary>
		/// The Function can't be used when the class is not initilized.
		/// </summary>
		[EnumMember]
		ErrorNotAllowed,

		/// <summary>
		/// Lacks a summary; the name reads as an invalid argument.
		/// </summary>
		[EnumMember]
		ErrorParameter,
	}//AgentReturn
}//ns
