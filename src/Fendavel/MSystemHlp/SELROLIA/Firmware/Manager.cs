using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Firmware updates of the devices the program can update (powerline adapters, repeaters): finds the
    /// newest firmware of a device in the firmware information file (downloaded from
    /// Locations.GetUpdateIniUri() into Locations.GetUpdateDirectory), creates the update handler of the
    /// device and gives each handler its own download folder.
    /// </summary>
    public class Manager
    {
        /// <summary>Creates an update handler of the given type for a device.</summary>
        public delegate IUpdateHandler UpdateHandlerFactory(Type handlerType, IFirmwareDescriptor device);

        /// <summary>File name of the firmware information file in the update directory.</summary>
        public const string InformationFileName = "SELROLIA-Firmware-Information.xml";

        private readonly UpdateHandlerFactory _factory;
        private readonly Locations _locations;
        private readonly object _lock = new object();
        private List<Firmware> _firmwares;
        private DateTime _loadedWriteTime;

        public Manager(UpdateHandlerFactory factory, Locations locations)
        {
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }
            if (locations == null)
            {
                throw new ArgumentNullException("locations");
            }
            _factory = factory;
            _locations = locations;
        }

        /// <summary>
        /// The factory that creates a handler through its constructor taking the device.
        /// </summary>
        public static UpdateHandlerFactory CreateDefaultFactory()
        {
            return (handlerType, device) => (IUpdateHandler)Activator.CreateInstance(handlerType, device);
        }

        /// <summary>
        /// The handler of the device; throws InvalidOperationException when the firmware information
        /// file names no firmware for it.
        /// </summary>
        public IUpdateHandler CreateUpdateHandler<T>(IFirmwareDescriptor device) where T : IUpdateHandler
        {
            if (FindFirmware(device) == null)
            {
                throw new InvalidOperationException("No firmware known for " + (device == null ? "(null)" : device.ProductClass + "/" + device.ModelName));
            }
            return _factory(typeof(T), device);
        }

        /// <summary>
        /// True when the firmware information file holds a newer firmware than the device runs. The
        /// Firmware of one entry is the same instance on every call until the file changes.
        /// </summary>
        public bool hasFirmwareUpdate(IFirmwareDescriptor device, out string remoteVersion, out string url, out Firmware firmware)
        {
            firmware = FindFirmware(device);
            remoteVersion = firmware?.Version;
            url = firmware?.Url;
            return firmware != null && CompareVersions(firmware.Version, device.FirmwareVersion) > 0;
        }

        /// <summary>
        /// The handler's download and extract folders under the update directory, created.
        /// </summary>
        public DownloadConfig GetDefaultDownloadConfigAndCreateDirectories(IUpdateHandler handler)
        {
            string folder = HandlerFolder(handler);
            DownloadConfig config = new DownloadConfig(Path.Combine(folder, "Download"), Path.Combine(folder, "Extract"));
            Directory.CreateDirectory(config.DownloadDirectory);
            Directory.CreateDirectory(config.ExtractDirectory);
            return config;
        }

        /// <summary>
        /// Deletes the handler's folder with what it downloaded.
        /// </summary>
        public void CleanUp(IUpdateHandler handler)
        {
            if (handler == null)
            {
                return;
            }
            string folder = HandlerFolder(handler);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private string HandlerFolder(IUpdateHandler handler)
        {
            return Path.Combine(Locations.GetUpdateDirectory(_locations), handler.Name);
        }

        /// <summary>
        /// The entry of the device's product class and model; an entry without a model stands for
        /// every model of its class, an entry of the model wins over it.
        /// </summary>
        private Firmware FindFirmware(IFirmwareDescriptor device)
        {
            if (device == null || string.IsNullOrEmpty(device.ProductClass))
            {
                return null;
            }
            Firmware classEntry = null;
            foreach (Firmware fw in LoadFirmwares())
            {
                if (!string.Equals(fw.ProductClass, device.ProductClass, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (string.Equals(fw.ModelName, device.ModelName, StringComparison.OrdinalIgnoreCase))
                {
                    return fw;
                }
                if (string.IsNullOrEmpty(fw.ModelName) && classEntry == null)
                {
                    classEntry = fw;
                }
            }
            return classEntry;
        }

        private List<Firmware> LoadFirmwares()
        {
            string file = Path.Combine(Locations.GetUpdateDirectory(_locations), InformationFileName);
            lock (_lock)
            {
                DateTime writeTime = File.Exists(file) ? File.GetLastWriteTimeUtc(file) : DateTime.MinValue;
                if (_firmwares != null && writeTime == _loadedWriteTime)
                {
                    return _firmwares;
                }
                List<Firmware> list = new List<Firmware>();
                if (writeTime != DateTime.MinValue)
                {
                    try
                    {
                        foreach (XElement e in XDocument.Load(file).Descendants("Firmware"))
                        {
                            list.Add(new Firmware
                            {
                                ProductClass = (string)e.Attribute("ProductClass"),
                                ModelName = (string)e.Attribute("ModelName"),
                                Version = (string)e.Attribute("Version"),
                                Url = (string)e.Attribute("Url"),
                                FileName = (string)e.Attribute("FileName"),
                                Forcibility = (string)e.Attribute("Forcibility"),
                            });
                        }
                    }
                    catch (XmlException ex)
                    {
                        OutputHelper.WriteLine("Firmware.Manager: firmware information file unreadable: " + ex.Message);
                    }
                }
                _firmwares = list;
                _loadedWriteTime = writeTime;
                return list;
            }
        }

        /// <summary>
        /// Compares two firmware versions by their numbers ("1.10.2" is newer than "1.9.7"; letters and
        /// other separators only divide the numbers); equal numbers compare by the text. A missing
        /// version is the oldest.
        /// </summary>
        private static int CompareVersions(string a, string b)
        {
            if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
            {
                return string.IsNullOrEmpty(a) ? (string.IsNullOrEmpty(b) ? 0 : -1) : 1;
            }
            List<long> na = Numbers(a);
            List<long> nb = Numbers(b);
            for (int i = 0; i < Math.Max(na.Count, nb.Count); i++)
            {
                long x = i < na.Count ? na[i] : 0;
                long y = i < nb.Count ? nb[i] : 0;
                if (x != y)
                {
                    return x < y ? -1 : 1;
                }
            }
            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private static List<long> Numbers(string version)
        {
            List<long> numbers = new List<long>();
            int i = 0;
            while (i < version.Length)
            {
                if (!char.IsDigit(version[i]))
                {
                    i++;
                    continue;
                }
                int start = i;
                while (i < version.Length && char.IsDigit(version[i]))
                {
                    i++;
                }
                long n;
                numbers.Add(long.TryParse(version.Substring(start, Math.Min(18, i - start)), NumberStyles.None, CultureInfo.InvariantCulture, out n) ? n : 0);
            }
            return numbers;
        }

        /// <summary>
        /// Where the firmware files of the program live: the update directory under its program data
        /// folder, and the address of the firmware information file.
        /// </summary>
        public class Locations
        {
            /// <summary>App setting that points the firmware information file elsewhere (e.g. a test server).</summary>
            public const string InformationUriSetting = "FirmwareInformationUri";

            private const string DefaultInformationUri = "http://www.updates.example/online_manager_2/setup/" + InformationFileName;

            public Locations(string programDataPath)
            {
                ProgramDataPath = programDataPath;
            }

            public string ProgramDataPath { get; private set; }

            public static string GetUpdateDirectory(Locations locations)
            {
                return Path.Combine(locations.ProgramDataPath ?? string.Empty, "Firmware");
            }

            /// <summary>
            /// The address of the firmware information file: the app setting FirmwareInformationUri, or
            /// the update server's.
            /// </summary>
            public static string GetUpdateIniUri()
            {
                string configured = ConfigurationManager.AppSettings[InformationUriSetting];
                return string.IsNullOrEmpty(configured) ? DefaultInformationUri : configured;
            }
        }
    }
}
