using BELVOLIA.Pages.Card_Network_Speed_Pwd;
using Fendavel.RtrAgent;
using Xunit;

namespace Tests.Pages
{
    /// <summary>
    /// The WPF-free logic of the main program's pages and cards (034 Pages/, OM2bPages/).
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
    }
}
