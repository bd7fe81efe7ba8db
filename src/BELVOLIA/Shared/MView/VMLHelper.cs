using BELVOLIA.Shared.MView;

namespace BELVOLIA.Shared.MView
{
	/// <summary>
	/// Builds user-facing labels for connections; the only entry point takes a connection object
	/// and returns a short display string.
	/// </summary>
	public static class VMLHelper
	{
		/// <summary>
		/// Creates a string that can be displayed that identifies the connection.
		/// </summary>
		public static string GetNameForConnection(Fendavel.MInfraIS2.Info.CMIOB_Connection con)
		{
			Fendavel.CommonUtils.ParameterTester.TestObjectArgumentsOnNull(con);
			switch (con.eConnectionType)
			{
				// Mobile connections fall through to the WLAN case and are labelled by their
				// WLANSSID field, not by a separate mobile name.
				case Fendavel.MInfraIS2.Info.ConnectionType.MBN:
				case Fendavel.MInfraIS2.Info.ConnectionType.WLAN:
					return con.WLANSSID;
				case Fendavel.MInfraIS2.Info.ConnectionType.RAS:
					return con.RASEntryName;
				// Any other connection type gets a fixed localized resource text instead of a
				// field from the connection.
				default: 
					return R.M(105981);
			}
		}
	}
}
