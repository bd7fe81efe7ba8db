using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using BELVOLIA.Pages.Card_Network_Speed_Pwd;
using Fendavel.RtrAgent;
using ObmeRia.MView;
using Router;
using TRtrAgentI2;
using Xunit;

namespace Tests.Pages
{
    /// <summary>
    /// The WPF-free logic of the main program's pages and cards (Pages/, OM2bPages/).
    /// </summary>
    public class PagesTests
    {
        [Fact]
        public void RouterPasswordCardKeepsTheCredentialsUnderTheRoutersMacUntilBothAreEmpty()
        {
            // card 205 hands the password to the router agent through the credential store, keyed by the router's MAC
            TRtrAgentI2ClientWrapper wrapper = new TRtrAgentI2ClientWrapper();
            MacAddress key = new MacAddress("020000000009");
            RtrCredentials stored;
            try
            {
                wrapper.SetRouterCredentials("02-00-00-00-00-09", "admin", "pw");
                Assert.True(RtrCredentialStorage.Instance().TryGetValue(key, out stored));
                Assert.Equal("admin", stored.User);
                Assert.Equal("pw", stored.Password);

                // a password alone is kept too
                wrapper.SetRouterCredentials("02-00-00-00-00-09", null, "other");
                Assert.True(RtrCredentialStorage.Instance().TryGetValue(key, out stored));
                Assert.Null(stored.User);
                Assert.Equal("other", stored.Password);

                // neither: the router is called without credentials
                wrapper.SetRouterCredentials("02-00-00-00-00-09", "", "");
                Assert.False(RtrCredentialStorage.Instance().ContainsKey(key));
            }
            finally
            {
                RtrCredentialStorage.Instance().TryRemove(key, out stored);
            }
        }

        [Fact]
        public void RouterPasswordCardChecksThePasswordAtTheRouterAndTellsAWrongOne()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (RouterServer server = new RouterServer(port, "secret", File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "router-state.txt"))))
            {
                server.Start();
                VMDRouter router = new VMDRouter { AdapterIP = "127.0.0.1", MAC = "02-00-00-00-00-01" };
                TOTR64I2DataContainer handle = new TOTR64I2DataContainer(new SSDP_Data { m_SSDP_Location = server.DescriptionUri, mac = PhysicalAddress.Parse("020000000001") });
                TRtrAgentI2ClientWrapper wrapper = new TRtrAgentI2ClientWrapper();
                wrapper.SetRouterCredentials(router.MAC, "admin", "secret");
                TR64I2DetectResult detect = null;
                Assert.True(new TRtrAgentI2.TRtrAgentI2().DoTR64Detect(ref handle, ref detect, new ManualResetEvent(false)));

                // the SSDP search that finds the router runs in a native library; the wrapper gets the router it would have
                // found the way it keeps it for the next call
                typeof(TRtrAgentI2ClientWrapper).GetField("_lastAdapterIP", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wrapper, router.AdapterIP);
                typeof(TRtrAgentI2ClientWrapper).GetField("_lastRouterMAC", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wrapper, router.MAC);
                typeof(TRtrAgentI2ClientWrapper).GetField("_lastRtrHandle", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wrapper, handle);
                try
                {
                    Assert.Equal(TR64_ReturnValues.Success, wrapper.CheckRouterPWD("admin", "secret", router));
                    Assert.Equal(TR64_ReturnValues.Authorization_Error, wrapper.CheckRouterPWD("admin", "wrong", router));
                }
                finally
                {
                    wrapper.SetRouterCredentials(router.MAC, null, null);
                }
            }
        }
    }
}
