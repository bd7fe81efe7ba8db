/*
 * Serializable results of probing a device's HTTP service. MainPageResult records a fetched page:
 * the request outcome, detected device type, content type, title, body and port, plus whether a
 * special detection matched. HTTPSpecialDevice holds the outcome of such a detection with serial
 * number, firmware and model, and WriteContent2 copies these into an HttpInfoSpecial container.
 */
using System.Runtime.Serialization;

using Fendavel.MSystemHlp.Container;
using Fendavel.MInfraIS2.Info;

namespace Fendavel.MInfraIS2.Http
{
	[DataContract]
	public sealed class MainPageResult
	{
		public MainPageResult()
		{
		}

        private HttpReqResult _httpReqResult;

        [DataMember(Order = 1)]
        public HttpReqResult HttpReqResult
		{
			get { return _httpReqResult; }
			set { _httpReqResult = value; }
        }

        private HTTPDeviceType _httpType;

        [DataMember(Order = 2)]
        public HTTPDeviceType HTTPType
		{
			get { return _httpType; }
			set { _httpType = value; }
        }

        private string _contentType;

        [DataMember(Order = 3)]
        public string ContentType
		{
			get { return _contentType; }
			set { _contentType = value; }
        }

        private string _title;

        [DataMember(Order = 4)]
        public string Title
		{
			get { return _title; }
			set { _title = value; }
        }

        private string _content;

        [DataMember(Order = 5)]

        public string Content
		{
			get { return _content; }
			set { _content = value; }
        }

        private string _httpPort;

        [DataMember(Order = 6)]
        public string HttpPort
		{
			get { return _httpPort; }
			set { _httpPort = value; }
        }

        /// <summary>
        /// When true, ToString names the device by SpecialType instead of HTTPType.
        /// </summary>
        private bool _isSpecialDetect;

        [DataMember(Order = 7)]
        public bool IsSpecialDetect
		{
			get { return _isSpecialDetect; }
			set { _isSpecialDetect = value; }
        }

        private HTTPSpecialDetectType _specialType;

        [DataMember(Order = 8)]
        public HTTPSpecialDetectType SpecialType
		{
			get { return _specialType; }
			set { _specialType = value; }
        }

        public override string ToString()
		{
			// The label comes from SpecialType when IsSpecialDetect is true, otherwise from
			// HTTPType. Found yields the label, a newline and the outcome name. Html_OK yields the
			// label and a trailing newline only. Every other outcome falls through to just its own
			// name.
			switch (HttpReqResult)
			{
				case HttpReqResult.Found:
					if (IsSpecialDetect)
						return SpecialType.ToString() + "\n" + HttpReqResult.ToString();
					else
						return HTTPType.ToString() + "\n" + HttpReqResult.ToString();
				case HttpReqResult.Html_OK:
					if (IsSpecialDetect)
						return SpecialType.ToString() + "\n";
					else
						return HTTPType.ToString() + "\n";
			}

			return HttpReqResult.ToString();
        }
    }//MainPageResult
    
    [DataContract]
    public sealed class HTTPSpecialDevice
    {
        public HTTPSpecialDevice()
        {
        }

        private HttpReqResult _httpReqResult;

        [DataMember(Order = 1)]
        public HttpReqResult HttpReqResult
        {
            get { return _httpReqResult; }
            set { _httpReqResult = value; }
        }
        
        private HTTPSpecialDetectType _specialType;

        [DataMember(Order = 2)]
        public HTTPSpecialDetectType SpecialType
        {
            get { return _specialType; }
            set { _specialType = value; }
        }

        private string _content;

        [DataMember(Order = 3)]
        public string Content
        {
            get { return _content; }
            set { _content = value; }
        }

        private string _serialNumber;

        [DataMember(Order = 4)]
        public string SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        private string _firmwareVersion;

        [DataMember(Order = 5)]
        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            set { _firmwareVersion = value; }
        }

        private string _modelName;

        [DataMember(Order = 6)]
        public string ModelName
        {
            get { return _modelName; }
            set { _modelName = value; }
        }

        public override string ToString()
        {
			// Follows the same pattern as MainPageResult.ToString, with SpecialType as the only
			// label. Html_OK gives the type and a newline, Found adds the outcome name, and any
			// other outcome returns its name alone.
			switch( HttpReqResult ) {
				case HttpReqResult.Html_OK:
					return SpecialType.ToString() + "\n";
                case HttpReqResult.Found:
                    return SpecialType.ToString() + "\n" + HttpReqResult.ToString();
            }

            return HttpReqResult.ToString();
        }

		// Schreibt die unter Content vorhandenen Daten in das übergebene Container-Objekt ein
		public void WriteContent2(HttpInfoSpecial special)
		{
			// Overwrites these six properties of special, which must not be null. The page Content
			// goes into Title, and any other properties of special are left as they were.
			special.SpecialType = SpecialType;
			special.ReqResult = HttpReqResult;
			special.Title = Content;
			special.SerialNumber = SerialNumber;
			special.FirmwareVersion = FirmwareVersion;
			special.ModelName = ModelName;
		}
    }//HTTPSpecialDevice
}//ns
