namespace AgentSessions
{
	/// <summary>
	/// Helper methods.
	/// </summary>
	internal sealed class Utilities
	{
	}
}
