using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Xml;

namespace FENLENOR.TOTR064_I2V2_Methods
{
	//
	// TOTR64V2_MethodResponseFault class
	// The is a crafted class built to return the fault code and the strings about the SELDEREN64V2_Method execution
	// Please use the Decode method to get the various informations found in the SOAP answer packet of a CPE
	//
	public sealed class TOTR64V2_MethodResponseFault
		: IDisposable
	{
	
		/*<PUBLIC_MEMBERS>*/
		public string		strServiceMethod;			// Service member
	
		public enum E_METHODRESULT
		{
			METHODRESULT_OK,
			METHODRESULT_CPEERROR,
			METHODRESULT_CLIENTERROR,
			METHODRESULT_EXPECTEDVALUENOTFOUND,
			METHODRESULT_WEBEXCEPTIONNOSOAPFAULTPACKET,
			METHODRESULT_PROTOCOLVIOLATIONEXEPTION,
			METHODRESULT_INVALIDOPERATIONEXEPTION,
			METHODRESULT_AUTHORIZATION_ERROR,
			METHODRESULT_CLIENTEXCEPTION,
			METHODRESULT_WEBEXCEPTION_SECURECHANNELFAILURE,
			METHODRESULT_USERBREAK,
			// results of the i2 agent (TRtrAgentTR64I2): not yet known, not done, router fault, client exception, login refused
			UNKNOWN,
			S_ERROR,
			TR_ERROR,
			TR_EXCEPTION,
			TR_SECURITY_FAILURE,
		};
	
		[DefaultValue("")]
		[Category("TOTR064_I2V2_Methods")]
		public E_METHODRESULT		eResult;	// = METHODRESULT_OK
		/*</PUBLIC_MEMBERS>*/

		string		_faultcodeSOAP;				// faultcodeSOAP field
		string		_faultstringSOAP;			// faultstringSOAP field
		System.ValueType	_FaultCodeCWMP;					// FaultCodeCWMP field
		string		_FaultStringCWMP;			// FaultStringCWMP field
		SetParameterValuesFault[]	_SetParameterValuesFaultList;	// SetParameterValuesFaultList field
	
		[DefaultValue("")]
		[Category("TOTR064_I2V2_Methods")]
		public string faultcodeSOAP
		{
			get { return _faultcodeSOAP; }
			set	{ this._faultcodeSOAP = value; }
		}
	
		[DefaultValue("")]
		[Category("TOTR064_I2V2_Methods")]
		public string faultstringSOAP
		{
			get { return _faultstringSOAP; }
			set { _faultstringSOAP = value; }
		}
	
		[DefaultValue("")]
		[Category("FaultStruct")]
		public System.ValueType FaultCodeCWMP
		{
			get { return _FaultCodeCWMP; }
			set { _FaultCodeCWMP = value; }
		}
	
		[DefaultValue("")]
		[Category("FaultStruct")]
		public string FaultStringCWMP
		{
			get { return _FaultStringCWMP; }
			set { _FaultStringCWMP = value; }
		}
	
		[DefaultValue("")]
		[Category("SetParameterValuesFault")]
		public SetParameterValuesFault[] SetParameterValuesFaultList
		{
			get { return _SetParameterValuesFaultList; }
			set { _SetParameterValuesFaultList = value; }
		}
	
		// Constructor
		public TOTR64V2_MethodResponseFault() {}

		public bool DecodeXML(XmlDocument xmlDocuResponse)
		{
			bool	bRetVal = false;
			XmlNodeList xn;
			xn = xmlDocuResponse.GetElementsByTagName("Fault"); // Search for <Fault>
			// Without a <Fault> element the reply is not read at all: false is returned and
			// eResult and the other fields keep their old values.
			if (xn.Count == 0)
				return bRetVal;
			// eResult becomes CPEERROR as soon as a <Fault> is present, even if the method later
			// returns false.
			eResult = E_METHODRESULT.METHODRESULT_CPEERROR;

			// Get the soap faultstring and faultcode
			XmlNodeList xn1 = xmlDocuResponse.GetElementsByTagName("faultcode");
			faultcodeSOAP = xn1.Item(0).InnerText.ToString();

			xn = xmlDocuResponse.GetElementsByTagName("faultstring");
			faultstringSOAP = xn.Item(0).InnerText.ToString();

			// If the <DetailFault> exists then it's a CWMP fault
			XmlNodeList xndetail = xmlDocuResponse.GetElementsByTagName("DetailFault");
			// Only exactly one <DetailFault> counts as a device-specific fault. With none or
			// several, the SOAP code and string are still filled in but the method returns false.
			if (xndetail.Count==1)
			{
				// Get the various informations : the "detail" node will hold the description field if the fault code is known. Set here any more specifics codes
				XmlNodeList xnDetailFaultStruct = xmlDocuResponse.GetElementsByTagName("FaultStruct");
				if (xnDetailFaultStruct.Count==1)
				{
					int nFaultIndex = 0;
					foreach(XmlNode DetailFaultChild in xnDetailFaultStruct.Item(0).ChildNodes)
					{
						// FaultCode field
						if (DetailFaultChild.Name.Equals("FaultCode"))
							FaultCodeCWMP = Convert.ToUInt32(DetailFaultChild.InnerText, new NumberFormatInfo());
						else
						// FaultString field				
						if (DetailFaultChild.Name.Equals("faultstring"))
							FaultStringCWMP = DetailFaultChild.InnerText.ToString();
						else
						{
							// SetParameterValuesFault fields
							if (DetailFaultChild.Name.Equals("SetParameterValuesFault"))
							{
								SetParameterValuesFault	myFault = new SetParameterValuesFault();
								// The list gets one slot for every SetParameterValuesFault
								// element, earlier entries are kept.
								Array taArray = new SetParameterValuesFault[nFaultIndex+1];
								if (nFaultIndex > 0)
									Array.Copy(_SetParameterValuesFaultList, taArray, nFaultIndex);
								_SetParameterValuesFaultList = (SetParameterValuesFault[])taArray;
								// Later fields of the same name overwrite earlier ones in the
								// single myFault.
								foreach(XmlNode FaultChild in DetailFaultChild.ChildNodes)
								{
									// ParameterName String
									if (FaultChild.Name.Equals("ParameterName"))
									{
										myFault.ParameterName = FaultChild.InnerText;
									}
									else
									// FaultCode uint32 
									if (FaultChild.Name.Equals("FaultCode"))
										myFault.FaultCode = Convert.ToUInt32(FaultChild.InnerText, new NumberFormatInfo());
									else
									// FaultString Event[64]Struct
									if (FaultChild.Name.Equals("faultstring"))
										myFault.FaultString = FaultChild.InnerText;
									else
										// Unknown XML Tag
										CHTTPSOAPWebProxy.logstring("Fault unknown XML <"+DetailFaultChild.Name+"> contains <"+DetailFaultChild.InnerText+">");
								} // FaultChild loop
								_SetParameterValuesFaultList.SetValue(myFault,nFaultIndex++);
							} //		if (DetailFaultChild.Name.Equals("SetParameterValuesFault"))
						} // Fi CWMP faultstring
	
					} // DetailFaultChild loop
				} // Fi FaultStruct count ==1

				// Success only depends on the single <DetailFault>. A missing FaultStruct still
				// gives true.
				bRetVal = true;
			} // Fi DetailFaultcount==1

			return bRetVal;
		} // Decode()
	
		////
		// Transforms a MethodResult into a verbose string
		public string GetVerboseE_METHODRESULT( E_METHODRESULT e )
		{
			switch(e)
			{
				case E_METHODRESULT.METHODRESULT_OK:
						return "OK";
				case E_METHODRESULT.METHODRESULT_CPEERROR:
						return "CPE_ERROR";
				case E_METHODRESULT.METHODRESULT_CLIENTERROR:
						return "CLIENT_ERROR";
				case E_METHODRESULT.METHODRESULT_EXPECTEDVALUENOTFOUND:
						return "VALUE_NOT_FOUND_IN_VALUE_STRUCT";
				case E_METHODRESULT.METHODRESULT_WEBEXCEPTIONNOSOAPFAULTPACKET:
						return "HTTP_EXCEPTION_WITHOUT_SOAP_FAULT";
				case E_METHODRESULT.METHODRESULT_PROTOCOLVIOLATIONEXEPTION:
						return "HTTP_PROTOCOL_VIOLATION";
				case E_METHODRESULT.METHODRESULT_INVALIDOPERATIONEXEPTION:
						return "WEBREQUEST_INVALIDOPERATIONEXEPTION";
				case E_METHODRESULT.METHODRESULT_AUTHORIZATION_ERROR:
						return "AUTHORIZATION_ERROR";
				case E_METHODRESULT.METHODRESULT_CLIENTEXCEPTION:
						return "CLIENTEXCEPTION";
				case E_METHODRESULT.METHODRESULT_WEBEXCEPTION_SECURECHANNELFAILURE:
						return "WEBEXCEPTION_SECURECHANNELFAILURE";
			}
			// USERBREAK and any cast integer outside the listed cases end up in this message.
			return "Unknown result code : "+Convert.ToString(e)+" is invalid";
		} // GetVerboseE_METHODRESULT()
	
		void DisposeObject()
		{
		}
	
		protected void Dispose( bool A_0 )
		{
			// Only the explicit Dispose() path releases anything.
			if (!A_0)
				return;
			
			DisposeObject();
		} // Dispose(()
	
		public void Dispose()
		{
			Dispose( true );
			// The object is already cleaned up, so the finalizer is skipped.
			GC.SuppressFinalize(this);
		}
	
	} // TOTR64V2_MethodResponseFault class
}
