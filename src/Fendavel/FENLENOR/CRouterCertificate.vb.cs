/*
 * Holds the properties of one certificate as plain strings. Each value has two ways in: a get_
 * method, and an strX property that can both read and write. Both read the same private field, so
 * a value set through strName is what get_Name returns. Nothing is parsed or checked, and a field
 * stays null until its property is set.
 */
namespace FENLENOR
{
	public sealed class CRouterCertificate
	{
		private string name;

		private string issuerName;

		/// <summary>
		/// The effective and expiration dates are stored as text. No date parsing or ordering
		/// between them is enforced here.
		/// </summary>
		private string effectiveDate;

		private string expirationDate;

		private string format;

		private string fingerPrint;

		private string keyAlgorithm;

		private string keyAlgorithmParameters;

		private string publicKey;

		private string rawCertData;

		private string serialNumber;

		private string type;

		/// <summary>
		/// These read-only accessors return the same fields that the str properties below write.
		/// </summary>
		public string get_Name()
		{
			return name;
		}

		public string get_IssuerName()
		{
			return issuerName;
		}

		public string get_EffectiveDate()
		{
			return effectiveDate;
		}

		public string get_ExpirationDate()
		{
			return expirationDate;
		}

		public string get_Format()
		{
			return format;
		}

		public string get_FingerPrint()
		{
			return fingerPrint;
		}

		public string get_KeyAlgorithm()
		{
			return keyAlgorithm;
		}

		public string get_KeyAlgorithmParameters()
		{
			return keyAlgorithmParameters;
		}

		public string get_PublicKey()
		{
			return publicKey;
		}

		public string get_RawCertData()
		{
			return rawCertData;
		}

		public string get_SerialNumber()
		{
			return serialNumber;
		}

		public string get_Type()
		{
			return type;
		}

		/// <summary>
		/// Setters store the value as given, including null or empty strings.
		/// </summary>
		public string strName
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public string strIssuerName
		{
			get
			{
				return issuerName;
			}
			set
			{
				issuerName = value;
			}
		}

		public string strEffectiveDate
		{
			get
			{
				return effectiveDate;
			}
			set
			{
				effectiveDate = value;
			}
		}

		public string strExpirationDate
		{
			get
			{
				return expirationDate;
			}
			set
			{
				expirationDate = value;
			}
		}

		public string strFormat
		{
			get
			{
				return format;
			}
			set
			{
				format = value;
			}
		}

		public string strFingerPrint
		{
			get
			{
				return fingerPrint;
			}
			set
			{
				fingerPrint = value;
			}
		}

		public string strKeyAlgorithm
		{
			get
			{
				return keyAlgorithm;
			}
			set
			{
				keyAlgorithm = value;
			}
		}

		public string strKeyAlgorithmParameters
		{
			get
			{
				return keyAlgorithmParameters;
			}
			set
			{
				keyAlgorithmParameters = value;
			}
		}

		public string strPublicKey
		{
			get
			{
				return publicKey;
			}
			set
			{
				publicKey = value;
			}
		}

		/// <summary>
		/// Raw data, public key and fingerprint are all plain strings; any encoding is whatever the
		/// caller supplied.
		/// </summary>
		public string strRawCertData
		{
			get
			{
				return rawCertData;
			}
			set
			{
				rawCertData = value;
			}
		}

		public string strSerialNumber
		{
			get
			{
				return serialNumber;
			}
			set
			{
				serialNumber = value;
			}
		}

		public string strType
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}
	}
}
