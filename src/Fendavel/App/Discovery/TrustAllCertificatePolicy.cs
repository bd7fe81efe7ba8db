using System.Runtime.InteropServices;

using FENLENOR;
using FENLENOR.InternetGatewayDevice.DeviceInfo;
using FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection;
using FENLENOR.WANDevice.WANDSLInterfaceConfig;
using FENLENOR.InternetGatewayDevice.DeviceConfig;
using FENLENOR.InternetGatewayDevice.X_WANDeviceConfig;
using FENLENOR.LANDevice.WLANConfiguration;
using FENLENOR.InternetGatewayDevice.X_VoIP;
using FENLENOR.WANDevice.WANCommonInterfaceConfig;
using FENLENOR.InternetGatewayDevice.ManagementServer;
using FENLENOR.LANDevice.Hosts;
using System.Net;
using Fendavel.RtrAgent;

namespace App.Discovery
{
internal sealed class TrustAllCertificatePolicy : ICertificatePolicy
{
	[return: MarshalAs(UnmanagedType.U1)]
	public bool CheckValidationResult(ServicePoint sp, System.Security.Cryptography.X509Certificates.X509Certificate cert, WebRequest req, int problem)
	{
		return true;
	}

	public TrustAllCertificatePolicy()
		: base()
	{
	}
}
}
