/*
 * Holds the hotspot login defaults as one flat set of values and maps them to and from a
 * configuration object that keeps separate username, password and auto-login fields for each
 * standard hotspot. The constructor copies the fields of the hotspot that the configuration
 * selects. SerializeToConfig writes the current values back into the fields of whichever hotspot
 * StandardHotSpot names at the time of the call.
 */
namespace BELVOLIA.Shared.Model
{
    using Fendavel.MInfraIS2;
    using Fendavel.MSystemHlp;
    using Fendavel.MSystemHlp.Ras;
    using ObmeRia.Model;

    internal class HotspotDefaultConfiguration : IHotspotDefaultConfiguration
    {
        /// <summary>
        /// Hotspot default configuration (load from settings)
        /// </summary>
        internal HotspotDefaultConfiguration(IConfiguration config)
        {
            // These defaults stay when config is null: usage disabled, HotSpotPass selected,
            // Username and Passwort null, AutoLogin false.
            UsingEnabled = false;
            StandardHotSpot = StandardHotSpots.HotSpotPass;

            if (config == null)
                return;

            UsingEnabled = config.HS_Using_Enabled;
            StandardHotSpot = config.StandardHotSpot;
            // Only the selected hotspot's credentials are loaded. An enum value without a case
            // leaves Username, Passwort and AutoLogin at their defaults.
            switch (config.StandardHotSpot)
            {
                case StandardHotSpots.TalvoZo:
                    {
                        Username = config.UsernameTalvoZo;
                        Passwort = config.PasswordTalvoZo;
                        AutoLogin = config.AutoLoginTalvoZo;
                    }
                    break;
                case StandardHotSpots.ObleNor:
                    {
                        Username = config.UsernameObleNor;
                        Passwort = config.PasswordObleNor;
                        AutoLogin = config.AutoLoginObleNor;
                    }
                    break;
                case StandardHotSpots.HotSpotPass:
                    {
                        Username = config.UsernameHotSpotPass;
                        Passwort = config.PasswordHotSpotPass;
                        AutoLogin = config.AutoLoginHotSpotPass;
                    }
                    break;
            }
        }

        /// <summary>
        /// Hotspot default configuration (store to settings)
        /// </summary>
        internal void SerializeToConfig(IConfiguration config)
        {
            if (config == null)
                return;

            config.HS_Using_Enabled = UsingEnabled;
            config.StandardHotSpot = StandardHotSpot;
            // Changing StandardHotSpot before this call stores the current credentials in the new
            // hotspot's fields. The other hotspots' stored fields are left as they were, and a
            // value without a case writes no credentials.
            switch (StandardHotSpot)
            {
                case StandardHotSpots.TalvoZo:
                    {
                        config.UsernameTalvoZo = Username;
                        config.PasswordTalvoZo = Passwort;
                        config.AutoLoginTalvoZo = AutoLogin;
                    }
                    break;
                case StandardHotSpots.ObleNor:
                    {
                        config.UsernameObleNor = Username;
                        config.PasswordObleNor = Passwort;
                        config.AutoLoginObleNor = AutoLogin;
                    }
                    break;
                case StandardHotSpots.HotSpotPass:
                    {
                        config.UsernameHotSpotPass = Username;
                        config.PasswordHotSpotPass = Passwort;
                        config.AutoLoginHotSpotPass = AutoLogin;
                    }
                    break;
            }
        }

        #region IHotspotDefaultConfiguration Members

        public bool UsingEnabled { get; set; }

        public StandardHotSpots StandardHotSpot { get; set; }

        public string Username { get; set; }

        public string Passwort { get; set; }

        public bool AutoLogin { get; set; }

        #endregion
    }
}
