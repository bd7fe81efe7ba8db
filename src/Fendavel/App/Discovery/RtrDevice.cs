/*
 * Defines the device records used by discovery. RtrDevice extends DeviceBase, whose constructor
 * starts every device unconnected, with zero retries, an unsignaled ready event and no worker
 * thread. RtrDevice's constructor then adds an empty address-keyed table, a DialSession that holds
 * a reference back to the device and a stop event, and the given agent, with the running and
 * disposed flags cleared. DeviceInfo2 only holds text fields. Messages fills its static strings
 * once, from resource lookups.
 */
namespace App.Discovery
{
    internal sealed partial class RtrDevice : DeviceBase, System.IDisposable
    {
/// <summary>
/// Shared by every RtrDevice instance. It is created signaled, so the first wait on it returns at
/// once and resets it, and each later wait blocks until a Set.
/// </summary>
protected static System.Threading.AutoResetEvent InstanceGate = new System.Threading.AutoResetEvent(true);
public Fendavel.RtrAgent.TRtrAgent Agent;
protected Fendavel.RtrAgent.SSDPDiscover Discoverer;
protected System.Collections.Generic.Dictionary<Fendavel.RtrAgent.MacAddress,ac> Devices;
protected DialSession Transport;
protected bool IsRunning;
protected System.Threading.SynchronizationContext SyncContext;
protected System.Threading.ManualResetEvent StopEvent;
protected bool IsDisposed;

        public RtrDevice(Fendavel.RtrAgent.TRtrAgent oTRtrAgent): base(new Fendavel.RtrAgent.MacAddress(string.Empty))
        {
            this.Discoverer = null;
            this.Devices = new System.Collections.Generic.Dictionary<Fendavel.RtrAgent.MacAddress,ac>();
            DialSession dialSession;
            dialSession = new DialSession(this);
            this.Transport = dialSession;
            // A manual-reset event stays signaled after Set until Reset is called, so one Set
            // releases every thread waiting on it, not just one.
            this.StopEvent = new System.Threading.ManualResetEvent(false);
            // The stop event must exist before this call, or the session would be handed a null
            // event.
            dialSession.ho(this.StopEvent);
            this.Agent = oTRtrAgent;
            this.IsDisposed = false;
            this.IsRunning = false;
        }

        /// <summary>
        /// Runs the disposal routine with true, then suppresses finalization so the garbage
        /// collector does not also finalize an object that has already been cleaned up.
        /// </summary>
        public void Dispose()
        {
            __n4bf5122f344554c53bde2ebb(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
namespace App.Discovery
{
    internal class DeviceBase
    {
public bool IsConnected;
public System.Threading.AutoResetEvent ReadyEvent;
public int RetryCount;
public Fendavel.RtrAgent.MacAddress Address;
public string Host;
public string Name;
public System.Threading.Thread WorkerThread;
public int Port;
public v Session;
public string Location;
    public DeviceBase(Fendavel.RtrAgent.MacAddress address)
    {
this.IsConnected = false;
// Starts unsignaled, so a wait blocks until Set; each Set releases only one waiter and then resets
// itself.
this.ReadyEvent = new System.Threading.AutoResetEvent(false);
this.RetryCount = 0;
this.WorkerThread = null;
this.Address = address;
    }
    }
}
namespace App.Discovery
{
    internal sealed class DeviceInfo2
    {
public string Model;
public string Serial;
public string Firmware;
public string Manufacturer;
public string Description;
public string Ip;
public string Mask;
public string Gateway;
public string Mac;
    public DeviceInfo2()
    {
    }
    }
}
namespace App.Discovery
{
    internal sealed class Messages
    {
private static readonly string Title;
private static readonly string Root;
private static readonly string Key1;
private static readonly string Key2;
private static readonly string Key3;
private static readonly string Key4;
private static readonly string Key5;
private static readonly string Key6;
private static readonly string Key7;
private static readonly string Key8;
private static readonly string Key9;
private static readonly string Key10;
private static readonly string Key11;
private static readonly bool Option1;
private static readonly bool Option2;
private static readonly bool Option3;

    public Messages()
    {
    }

    /// <summary>
    /// Runs once, before the first use of the type. Each key joins Root, the shared piece looked up
    /// at 14869, and its own distinct suffix.
    /// </summary>
    static Messages()
    {
        Title = EmbeddedResources.ao(20504);
        Root = EmbeddedResources.ao(20559);
        Key1 = Root + EmbeddedResources.ao(14869) + EmbeddedResources.ao(20568);
        Key2 = Root + EmbeddedResources.ao(14869) + EmbeddedResources.ao(20577);
        Key3 = Root + EmbeddedResources.ao(14869) + EmbeddedResources.ao(20590);
        Key4 = Root + EmbeddedResources.ao(14869) + EmbeddedResources.ao(20611);
        Key5 = Root + EmbeddedResources.ao(14869) + EmbeddedResources.ao(20636);
        Key6 = Root + EmbeddedResources.ao(14869) + EmbeddedResources.ao(20661);
        Key7 = Root + EmbeddedResources.ao(14869) + EmbeddedResources.ao(20692);
        Key8 = Root + EmbeddedResources.ao(14869) + EmbeddedResources.ao(20725);
        Key9 = Root + EmbeddedResources.ao(14869) + EmbeddedResources.ao(20744);
        Key10 = Root + EmbeddedResources.ao(14869) + EmbeddedResources.ao(20767);
        Key11 = Root + EmbeddedResources.ao(14869) + EmbeddedResources.ao(20784);
        Option1 = true;
        Option2 = false;
        Option3 = false;
    }
    }
}
