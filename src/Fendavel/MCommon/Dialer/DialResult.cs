using System;
using System.Linq;
using System.Text;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.WLAN;
using Fendavel.MSystemHlp.Ras;
using System.ServiceModel;
using Fendavel.MSystemHlp.Container;

namespace MCommon.Dialer
{
	/// <summary>
	/// Ergebnisdaten nach dem Verbindungsaufbau
	/// </summary>
	public class DialResult
	{
		/// <summary>
		/// Interner Fehlercode
		/// </summary>
		public DialError DialError;
        /// <summary>
        /// Fehlercode des WLan
        /// </summary>
        public SystemErrorCodes error;
		/// <summary>
		/// Komponente die das Ergebnis geliefert hat
		/// </summary>
		public readonly DialerEngineType Type;
        /// <summary>
        /// Extended DialReason
        /// </summary>
        public WlanReasonCode WLanDialReason;
		/// <summary>
		/// initialisierung vorenthalten - keinen default Konstruktor
		/// </summary>
		/// <param name="Type"></param>
		public DialResult(DialerEngineType Type)
		{
			// Type is readonly and only set here, so a result always stays tied to the engine that
			// made it; ToString picks which result field to print from it.
			this.Type = Type;
		}
		/// <summary>
		/// Ergebnis von RasDial
		/// </summary>
		public RasError RasResult
		{
			get; set;
		}
		/// <summary>
		/// Fehlercode von kernel32.dll
		/// </summary>
		public SystemErrorCodes WLanResult
		{
			get; set;
		}
		/// <summary>
		/// Fehlercode von Mbnapi.DLL
		/// </summary>
		public Fendavel.MSystemHlp.OS.HRESULT MbnHResult
		{
			get; set;
		}
        /// <summary>
        /// Fehlercode von Mbnapi.DLL
        /// </summary>
        public Fendavel.MSystemHlp.OS.SystemErrorCodes MbnErrorCode
        {
            get; set;
        }
        /// <summary>
        /// Fehlercode von talvozohotspot.dll
        /// </summary>
        public WLANERRES TalvoZoHSResult
		{
			get; set;
		}
		/// <summary>
		/// verbunden, WISPr-Schritt aber nicht erforderlich
		/// </summary>
		public bool IsOnlineWithoutWISPr
		{
			get; set;
		}
		/// <summary>
		/// Dieser Hotspot ist eine Brirenix FON SSID
		/// </summary>
		public bool IsBrirenix_FON_Hotspot
		{
			get; set;
		}
        /// <summary>
        /// URI für manuellen Login
        /// </summary>
        public string WISPrManualLoginURI
        {
            // Stays null unless a manual login address is set, so readers must check for null
            // before using it.
            get; set;
        } = null;

		/// <summary>
		/// Einwahl abgeschlossen
		/// </summary>
		public bool IsDialFinished
		{
			get; set;
		}
		/// <summary>
		/// Fehlschlag
		/// </summary>
		public bool HasDialError
		{
			get; set;
		}
		/// <summary>
		/// better avoid linking this to an UI type
		/// </summary>
		public System.IntPtr DialingHandle
		{
			get; set;
		}
        /// <summary>
        /// BSSID to Broadcast
        /// </summary>
        public MACAddress ConnectedWLanBssid
        {
            get; set;
        }

        /// <summary>
        /// Not set anywhere in this class.
        /// </summary>
        public string DeviceID
        {
            get; set;
        }
        public string DeviceName
        {
            get; set;
        }
		/// <summary>
		/// Name des verbundenen WLan-Hotspots
		/// </summary>
		public string WLanName
		{
			get; set;
		}
        /// <summary>
        // ein eindeutiger Schlüssel für zusammengehörige Aufrufe
        /// </summary>
		public int DialRequestReferer
		{
			// Kept as int here while DialParameter holds the same key as uint, so values above
			// int.MaxValue need an explicit conversion when copied over.
			get; set;
		}
		public string ErrorMessage
		{
			get; set;
		}
		public ErrorActionFlags ErrorActionFlags
		{
			get; set;
		}
		public ErrorType ErrorType
		{
			get; set;
		}
		public string ErrorTextDesc
		{
			get; set;
		}
		public string ErrorTextHint
		{
			get; set;
		}
		public long ErrorRxxNumber
		{
			get; set;
		}
        public DialParameter _usedParam
		{
			get; set;
		}
		/// <summary>
		/// Builds a one-line summary such as "Ras-#7-S_OK:&lt;ras code&gt; e:&lt;code&gt; fin:True
		/// err:False"; only the field belonging to Type is printed, and any other engine type adds
		/// nothing between the colon and " e:".
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(Type.ToString());
			sb.Append("-#");
			sb.Append(DialRequestReferer.ToString());
			sb.Append("-");
			sb.Append(DialError.ToString());
			sb.Append(":");
			switch (Type)
			{
				case DialerEngineType.Ras:
					sb.Append(RasResult.ToString());
					break;
				case DialerEngineType.WLanHS:
					sb.Append(WLanResult.ToString());
					break;
				case DialerEngineType.TalvoZoHS:
					sb.Append(TalvoZoHSResult.ToString());
					break;
                case DialerEngineType.Mbn:
                    // Mbn prints both codes, the HRESULT first and the system error code second,
                    // separated by a colon.
                    sb.Append(MbnHResult.ToString());
                    sb.Append(":");
                    sb.Append(MbnErrorCode.ToString());
                    break;
				case DialerEngineType.invalid:
					sb.Append("<invalid>");
					break;
			}
			sb.Append(" e:");
            sb.Append(error.ToString());
			sb.Append(" fin:");
            sb.Append(IsDialFinished.ToString());
            sb.Append(" err:");
            sb.Append(HasDialError.ToString());
			return sb.ToString();
		}
	}
}
