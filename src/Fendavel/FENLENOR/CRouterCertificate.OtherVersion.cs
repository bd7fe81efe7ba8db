namespace FENLENOR
{
    /// <summary>
    /// Text snapshot of the router's security certificate. Every field is a plain string, so dates,
    /// keys and raw data are stored as text and never parsed or validated here.
    /// </summary>
    public sealed class CRouterCertificate
    {
        private string strNameValue;
        private string strIssuerNameValue;
        private string strEffectiveDateValue;
        private string strExpirationDateValue;
        private string strFormatValue;
        private string strFingerPrintValue;
        private string strKeyAlgorithmValue;
        private string strKeyAlgorithmParametersValue;
        private string strPublicKeyValue;
        private string strRawCertDataValue;
        private string strSerialNumberValue;
        private string strTypeValue;
        public string strName
        {
            get
            {
                return strNameValue;
            }
            set
            {
                strNameValue = value;
            }
        }

        public string strIssuerName
        {
            get
            {
                return strIssuerNameValue;
            }
            set
            {
                strIssuerNameValue = value;
            }
        }

        /// <summary>
        /// Kept as text, so ordering or comparing dates needs parsing first.
        /// </summary>
        public string strEffectiveDate
        {
            get
            {
                return strEffectiveDateValue;
            }
            set
            {
                strEffectiveDateValue = value;
            }
        }

        public string strExpirationDate
        {
            get
            {
                return strExpirationDateValue;
            }
            set
            {
                strExpirationDateValue = value;
            }
        }

        public string strFormat
        {
            get
            {
                return strFormatValue;
            }
            set
            {
                strFormatValue = value;
            }
        }

        /// <summary>
        /// Any fingerprint format is accepted; comparison is up to the caller.
        /// </summary>
        public string strFingerPrint
        {
            get
            {
                return strFingerPrintValue;
            }
            set
            {
                strFingerPrintValue = value;
            }
        }

        public string strKeyAlgorithm
        {
            get
            {
                return strKeyAlgorithmValue;
            }
            set
            {
                strKeyAlgorithmValue = value;
            }
        }

        public string strKeyAlgorithmParameters
        {
            get
            {
                return strKeyAlgorithmParametersValue;
            }
            set
            {
                strKeyAlgorithmParametersValue = value;
            }
        }

        public string strPublicKey
        {
            get
            {
                return strPublicKeyValue;
            }
            set
            {
                strPublicKeyValue = value;
            }
        }

        /// <summary>
        /// Raw certificate data held as a string; the encoding is whatever the writer chose.
        /// </summary>
        public string strRawCertData
        {
            get
            {
                return strRawCertDataValue;
            }
            set
            {
                strRawCertDataValue = value;
            }
        }

        /// <summary>
        /// Serial number kept as text, so leading zeros are preserved.
        /// </summary>
        public string strSerialNumber
        {
            get
            {
                return strSerialNumberValue;
            }
            set
            {
                strSerialNumberValue = value;
            }
        }

        public string strType
        {
            get
            {
                return strTypeValue;
            }
            set
            {
                strTypeValue = value;
            }
        }
    }
}
