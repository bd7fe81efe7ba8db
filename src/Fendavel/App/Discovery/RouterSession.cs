using System.Threading;
using FENLENOR.InternetGatewayDevice.DeviceConfig;
using FENLENOR.InternetGatewayDevice.DeviceInfo;
using FENLENOR.InternetGatewayDevice.ManagementServer;
using FENLENOR.InternetGatewayDevice.X_VoIP;
using FENLENOR.InternetGatewayDevice.X_WANDeviceConfig;
using FENLENOR.LANDevice.Hosts;
using FENLENOR.LANDevice.WLANConfiguration;
using FENLENOR.WANDevice.WANCommonInterfaceConfig;
using FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection;
using FENLENOR.WANDevice.WANDSLInterfaceConfig;

namespace App.Discovery
{
internal sealed class RouterSession
{
	private FENLENOR.CRouterProxy routerProxy;

	private FENLENOR.InternetGatewayDevice.DeviceInfo.CDeviceInfo deviceInfo;

	private FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection.CWANPPPConnection pppConnection;

	private FENLENOR.WANDevice.WANDSLInterfaceConfig.CWANDSLInterfaceConfig dslInterfaceConfig;

	private FENLENOR.InternetGatewayDevice.DeviceConfig.CDeviceConfig deviceConfig;

	private FENLENOR.InternetGatewayDevice.X_WANDeviceConfig.CX_WANDeviceConfig wanDeviceConfig;

	private FENLENOR.LANDevice.WLANConfiguration.CWLANConfiguration wlanConfiguration;

	private FENLENOR.InternetGatewayDevice.X_VoIP.CX_VoIP voip;

	private FENLENOR.WANDevice.WANCommonInterfaceConfig.CWANCommonInterfaceConfig wanCommonInterfaceConfig;

	private FENLENOR.InternetGatewayDevice.ManagementServer.CManagementServer managementServer;

	private FENLENOR.LANDevice.Hosts.CHosts hosts;

	private bool isActive;

	private RtrDevice device;

	private bool isConnected;

	private bool isBusy;

	private ManualResetEvent resetEvent;

	public Fendavel.RtrAgent.MacAddress Mac;

	public string Address;

	public string Label;

	public DeviceInfo2 Listener;

	public RouterSession(RtrDevice device)
		: base()
	{
		this.isConnected = false;
		this.routerProxy = null;
		this.device = device;
		this.deviceInfo = null;
		this.pppConnection = null;
		this.dslInterfaceConfig = null;
		this.voip = null;
		this.isActive = true;
	}
}
}
