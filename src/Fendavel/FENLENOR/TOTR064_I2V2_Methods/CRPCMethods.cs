/*
 * Wraps the RPC service of a router as methods that each send one named SOAP action through the
 * shared transport, using the service type and control URL stored in the base class. Simple calls
 * pass the caller's input and response objects straight to InvokeSOAPMessage and return its fault
 * object. Parameter reads and writes take two steps. First, AddGetParameterValuesName or
 * AddSetParameterValuesName collect names, or name and value pairs, in an ArrayList on the input
 * object. Then GetParameterValues or SetParameterValues copy that list into the array that is
 * sent. Exceptions from the transport are never swallowed; they reach the caller.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
// Namespace des Assemblies mit noetigen Strukturen


namespace FENLENOR.TOTR064_I2V2_Methods
{	
	/// <summary>
    /// This object represents a strongly typed RPC-Device-Service (Device-PATH in primeTOTR = "InternetGatewayDevice") 
    /// In our case the RPC-Device-Service(device network gateway service) should be wrapped.    /// 
	/// </summary>
    /// The following properties and methods are implemented so far: 
    /// 
    /// SOAP/HTTP- Service GetRPCMethods; network gateway service 
    /// SOAP/HTTP- Service GetParameterNames; network gateway service
    /// SOAP/HTTP- Service GetParameterValues; network gateway service
    /// SOAP/HTTP- Service SetParameterValues lan2wan wan2man; network gateway service
    /// SOAP/HTTP- Service AddObject  network gateway service
    /// SOAP/HTTP- Service DeleteObject  network gateway service
    /// SOAP/HTTP- Service Reboot  network gateway service
    /// SOAP/HTTP- Service FactoryReset  network gateway service
	/// ./device/
    /// ./device/networkGatewayDevices[ ]/


	public sealed class CRPCMethods : CDeviceService
	{
        /// <summary>
        /// 
        /// </summary>
        /// <param name="pstrServiceType"></param>
        /// <param name="pstrControlURL"></param>
        /// <param name="phttpsoapproxy"></param>
		public CRPCMethods( string pstrServiceType, string pstrControlURL, ref CHTTPSOAPWebProxy phttpsoapproxy)  : base(phttpsoapproxy)
        { 
            // flag turns true only after both fields are stored. If anything throws before that,
            // the finally block releases the base object before the exception leaves the
            // constructor.
            bool flag = false;
            try
            {
                // These base fields are what every call below passes to InvokeSOAPMessage as the
                // URL and service type.
                this.pstrServiceType = pstrServiceType;
                this.pstrControlURL = pstrControlURL;
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    // Calls the base implementation directly, not this class's override, so
                    // ReleaseAllocatedObjects is skipped on this path.
                    base.Dispose(true);
                }
            }			
		} // public CRPCMethods( string pstrServiceType, string pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy)


        #region private Methods
        /// <summary>
        /// Called only from Dispose(true); it has no body, so disposing releases nothing here.
        /// </summary>
        private void ReleaseAllocatedObjects()
        {
            // cleanup the object here 
        }// private void ReleaseAllocatedObjects()
        #endregion private Methods

        #region public Methods RPC-Device  
        /// <summary>
        /// Implemented SOAP-Service
        /// 
        /// Network-Gateway: GetRouterStruct
        /// 
        ///  Gets a string with valid Interstellar-XML message. The message has to be sent to the Network-Gateway over HTTP.
        /// This message contains all available Objects and their parameters which can be enabled by the Gateway; network gateway service. There are no parameters needed to
        /// invoke this method.
        /// 
        /// 
        /// The string returned by this Service is an URL encoded XML-String. After transferring this string to XML it can accessed using the XML-XPATH methods.
        /// Service of the Device-Actuator with: GetRPCMethods invokes a HTTP-Path: SOAPActionN and an XML-based Payload N.
        /// </summary>
        ///   Description.
        ///   setting:
        /// 
        ///   No Fault definitions available. CallChain "Transaction Control -> Operation Control". ErrorFault TCR_122_CSA_001 
        ///   <param field="GetRPCMethodsResp" name="SetRPCMethodsResp">
        ///   Payload-Structure: SOAP-Response, no parameters.
        ///   </param> 
        ///   
        /// <returns>
        /// From type "Interstellar XML". Service return codes
        /// </returns>
        /// <returns>
        /// SOAPFaultResponse
        /// </returns>
        /// <param field="GetRPCMethodsResp" name="eResult">
        /// METHODRESULT_OK = no error ocurred,
        /// METHODRESULT_EC= HTTP-Error
        /// </param> 
        public TOTR64V2_MethodResponseFault GetRPCMethods([System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.OutAttribute()] ref GetRPCMethodsResp GetRPCMethodsResponse)
        {
            // Holds whatever InvokeSOAPMessage returns, and that is passed back unchanged.
            TOTR64V2_MethodResponseFault FaultResponse = null;

            // The catch only rethrows with throw;, which keeps the original stack trace. The
            // effect is the same as having no try block, and the same holds for the other methods
            // below that use this pattern.
            try
            { 
                // hier fuer reinen SOAP-Aufruf IN und OUT trennen  
                GetRPCMethodsIN lvparams = new GetRPCMethodsIN();

                // GetRPCMethods needs no input, so an empty input object is sent. The response
                // object is passed as is and the ref parameter is never reassigned, so results
                // reach the caller only through what the transport writes into that same instance.
                FaultResponse = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetRPCMethods", lvparams, GetRPCMethodsResponse);


            }
            catch (System.Exception excp) // any exception is passed on to the caller of method firing operation
            {
                // no response, that's wrong, we need a response!, so the endstation is no good!
                throw;
            }
            return FaultResponse;
        } // public TFBV2_MethodResponseFault GetRPCMethods([System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.OutAttribute()] ref GetRPCMethodsResp GetRPCMethodsResponse)


        /// <summary>
        /// GetParameterNames
        /// 
        /// Gibt das NamensArray gemäß der angebeben Parameter zurück, message service of Actuator-Device-Webservice implemented network gateway service
        /// 
        /// </summary>
        ///   Description.
        ///   setting:
        ///   Offered Methods:  SOAP-Service
        /// 
        /// 
        /// <returns>
        /// From type "Interstellar XML". Service return codes
        /// </returns>
        /// <returns>
        /// TOTR64V2_MethodResponseFault
        /// </returns>
        ///   <remark>
        /// This Method will be called with the: GetParameterNamesResp. The Other Parameters are filled with defaults, ggf. wird extra vom user nichts ausgefüllt.
        ///   </remark>
        /// <param field="GetParameterNamesResp" name="eResult">
        /// METHODRESULT_OK = no error ocurred,
        /// METHODRESULT_EC= HTTP-Error
        /// </param> 
        /// 
        public TOTR64V2_MethodResponseFault GetParameterNames([System.Runtime.InteropServices.InAttribute()] GetParameterNamesIN GetNamesInParam, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.OutAttribute()] ref GetParameterNamesResp GetNamesResponse)
        {
            TOTR64V2_MethodResponseFault FaultResponse = null;

            // GetNamesInParam must not be null, because its ParameterPath is read before the
            // transport is called; an empty path is still sent.
            try
            {
                // ------------------------------
                // Abfrage eingehangene Parameter
                // ------------------------------

                // objectname darf nicht leer sein
                bool fEmpty = string.IsNullOrEmpty(GetNamesInParam.ParameterPath);

                // -------------------------
                // Aufruf des Webservice
                // -------------------------
                FaultResponse = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetParameterNames", GetNamesInParam, GetNamesResponse);


            }
            catch (System.Exception excp) // any exception is passed on to the caller of method OPERATION
            {
                // no response, that's wrong, we need a response!, so the endstation is no good!
                throw;
            }
            return FaultResponse;
        } // public TOTR64V2_MethodResponseFault GetParameterNames(..)


        /// <summary>
        /// GetParameterValues
        /// 
        /// Message-Service of Device-Webservice Actuator; implemented network gateway service
        /// Gets the parameter values with Name in one Parameterset
        /// 
        /// *
        /// NOTE: SOAP is encoded in HTTP-Payload
        /// </summary>
        ///   Description.
        /// Offered Methods:  SOAP/HTTP-Service Message-Service
        /// 
        /// 
        /// <returns>
        /// Interstellar XML:Service-Parameter return codes of invokation method
        /// </returns>
        ///   <remark>
        ///    this method set the Lan2Wan parameter set. This will be invoked by the SSDP-IF.WANCommonInterfaceConfig as function: getward until int ID +90 V2-channel is selectable as LAN2WAN-Parameter-Settings      
        /// </remark>
        /// <param field="GetParameterValues" name="XMLParameterSetGetParameterValues">
        /// WANEthernetLinkConfig: Setting Parameter needs to be adjusted in the main V2-setlist of primeTOTR for ADAB  
        /// accesssible on http or https
        /// </param> 
        /// 
        public TOTR64V2_MethodResponseFault GetParameterValues([System.Runtime.InteropServices.InAttribute()] GetParameterValuesIN GetValuesInParam, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.OutAttribute()] ref GetParameterValuesResp GetValuesResponse)
        {
            // Ablegen der Parameter in der Struktur
            // hier fuer reinen SOAP-Aufruf IN und OUT trennen

            if (null == GetValuesInParam.ParameterNames)
            {
                // The array is sized to the names collected so far, but only when it does not
                // exist yet; an array left from an earlier call is reused with its old length.
                // ParameterNamesTmp must already exist, as AddGetParameterValuesName creates it,
                // or reading its Count throws NullReferenceException.
                GetValuesInParam.ParameterNames = new string[GetValuesInParam.ParameterNamesTmp.Count];
            }
            // For example, after "A" and "B" are added, the array has length 2. The loop sets
            // index 0 to "A" and index 1 to "B", and stops when i reaches 2.
            int i = 0;
            // The guard skips the do loop when no names were added, since a do body runs at least
            // once and would read index 0 of an empty list.
            if (0 < GetValuesInParam.ParameterNamesTmp.Count)
            {
                do
                {
                    // Copies by position, so ParameterNames keeps the order in which names were
                    // added, duplicates included. If a reused array is shorter than the list,
                    // SetValue throws IndexOutOfRangeException at the first index past its end.
                    GetValuesInParam.ParameterNames.SetValue(GetValuesInParam.ParameterNamesTmp[i], i);
                    ++i;
                }
                while (i < GetValuesInParam.ParameterNamesTmp.Count);
            }

            string[] tststr = GetValuesInParam.ParameterNames;

            // There is no try block here, so exceptions from the transport reach the caller
            // directly.
            TOTR64V2_MethodResponseFault FaultResponse  = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetParameterValues", GetValuesInParam, GetValuesResponse);
            
            
            return FaultResponse;
        }// public TOTR64V2_MethodResponseFault GetParameterValues(..)


        /// <summary>
        /// AddGetParameterValuesName adds the names of the names to the list of Parameter-Name-Strings of the whole
        /// GetParameterValues-Parameters. As this is a new object user has to create it for setting values per individual
        /// 
        /// To get these one has to ensure the IN-Parameters also by setting this also the XOut-Parameters (with name and value) will be set on return of the FaultResponse
        /// 
        /// To get these parameters one has to ensure the property Inparameters and outparameters method InvokeSOAPMessage with GetParameterValuesIN for example GetValuesInParam.ParameterNamesTmp
        /// 
        /// e.g.
        /// 
        /// GetParameterValuesIN GetValuesInParam = new GetParameterValuesIN();
        /// TOTR64V2_MethodResponseFault FaultResponse = hclient.AddGetParameterValuesName("InternetGatewayDevice.LANDevice.WLANConfiguration.X_AVM-DE_WPS.Enable", GetValuesInParam);
        /// GetParameterValuesResp GetValuesResponse=new GetParameterValuesResp();
        /// FaultResponse = hclient.GetParameterValues( GetValuesInParam, ref GetValuesResponse);
        /// CParameterList Row = GetValuesResponse.ParameterList;
        /// CParamParameterValue[] Col =  Row.ParameterValue;   
        /// if( 0 < Col.Length )
        /// {
        ///    CParamParameterValue x = //Col[0];
        /// 
        /// UI.ShowValue(x);
        /// 
        /// Value after GetParameterValues: ParameterValue
        /// </summary>
        ///   Description.
        ///   setting:
        ///   PathItem to read with length depending on parameter-type
        /// 
        /// <returns>
        /// TOTR64V2_MethodResponseFault
        /// </returns>
        /// <param field="GetParameterValues" name="pstrNameGetParameterValues">
        /// is a the full path of the service with a leading '.'
        ///   sdefinition in "primeTOTR" for external APIs 
        /// </param> 
        /// 
        public TOTR64V2_MethodResponseFault AddGetParameterValuesName([System.Runtime.InteropServices.InAttribute()] string NamesIN, [System.Runtime.InteropServices.InAttribute()] GetParameterValuesIN GetValuesInParam)
        {
            // "pstrNameGetParameterValues": type hereby property-path-identification-string e.g. >InternetGatewayDevice.WANDevice.WANCommonInterfaceConfig.WANAccessType<
            // configuration of path via xml or edit-configparam helps to find the right id in path and these are references also to the datamodel of ADAB WANDSLLinkConfig 
            //

            if (null == GetValuesInParam.ParameterNamesTmp)
            {
                // Created on first use, so the first name added to a new input object also creates
                // the list that GetParameterValues later copies.
                GetValuesInParam.ParameterNamesTmp = new System.Collections.ArrayList();
            }


            // A fresh result object set to OK is returned on every call. Nothing is sent to the
            // router, so this method never reports a failure.
            TOTR64V2_MethodResponseFault FaultResponse = new TOTR64V2_MethodResponseFault();
            FaultResponse.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK; // set it to the ok-state
            // ArrayList accepts null and repeated names, so both are added as given.
            int retval = GetValuesInParam.ParameterNamesTmp.Add(NamesIN);

            return FaultResponse;
        } //public TOTR64V2_MethodResponseFault AddGetParameterValuesName([System.Runtime.InteropServices.InAttribute()] string NamesIN,  [System.Runtime.InteropServices.InAttribute()] GetParameterValuesIN GetValuesInParam)

        /// <summary>
        /// AddGetParameterValuesName adds the parameter-name and with the 2nd parameter the corresponding value to the list of Parameter-Name-Strings of the whole
        /// SetParameterValues-Parameters. As this is a new object user has to create it for setting values per individual
        /// e.g.
        ///   WANEthernetLinkConfig: Setting Parameter Cable for LAN2WAN shaping
        ///   SetParameterValuesIN InParam = new SetParameterValuesIN();
        /// TOTR64V2_MethodResponseFault FaultResponse = 
        ///    hclient.AddSetParameterValuesName(  "InternetGatewayDevice.WANDevice.1.WANEthernetInterfaceConfig.X_AVM-DE_CableMode", 
        ///                                         "Cable, 100 MBit/s, full duplex",InParam);          
        ///                                                                           
        /// and after the succesfull operation:
        ///         SetParameterValuesResp SetValuesResponse = new SetParameterValuesResp();
        ///         HTTPSOAPWebProxy myHTTPSOAPWebProxy = new HTTPSOAPWebProxy();
        ///        TOTR64I2V2MethodResponseFault FaultResponse = 
        ///   hclient.SetParameterValues(InParam, ref SetValuesResponse);                         
        ///   switch (FaultResponse.eResult)   
        ///   { case TOTR64I2V2MethodResponseFault.E_METHODRESULT.METHODRESULT_FAULT_SOAP:
        ///        // we have a fault
        ///        ShowError(FaultResponse);
        ///        break;    
        ///    case TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_NEW_PROPERTY_VALUE
        ///     case TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK:
        ///        // we have no fault
        ///        tbLog.Text = tbLog.Text + "Value successfully written" + "\r\n";
        ///        break;
        ///    default:
        ///        break;
        ///    }  
        ///       
        /// 
        /// 
        /// <returns>
        /// TOTR64V2_MethodResponseFault
        /// </returns>
        /// <param field="SetParameterValues" name="SetParamNameIN">
        /// is a the full path of the service with a leading '.'
        ///   sdefinition in "primeTOTR" for external APIs 
        /// </param> 
        /// 
        public TOTR64V2_MethodResponseFault AddSetParameterValuesName([System.Runtime.InteropServices.InAttribute()] string SetParamNameIN ,[System.Runtime.InteropServices.InAttribute()] object SetParamObj, [System.Runtime.InteropServices.InAttribute()] SetParameterValuesIN SetValuesInParam)
        {

           // "SetValuesInParam.ParameterListTmp": type hereby property-path-identification-string e.g. >InternetGatewayDevice.WANDevice.WANCommonInterfaceConfig.WANAccessType<
            // configuration of path via xml or editor helps to find the right id in path and these are references also to the xml-type ADAB WANDSLLinkConfig 
            // further a real valid value can seen in the tracer with the call of the WANAccessType-SSDP-extension
            //

            if (null == SetValuesInParam.ParameterListTmp)
            {
                // The list is created on first use, as in AddGetParameterValuesName, and
                // SetParameterValues later reads it.
                SetValuesInParam.ParameterListTmp = new System.Collections.ArrayList();
            }

            // Always OK, since only local data changes.
            TOTR64V2_MethodResponseFault FaultResponse = new TOTR64V2_MethodResponseFault();
            FaultResponse.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK; // set it to the ok-state
            // create new Parameter-value-Element
            ParameterValueStruct pvs = new ParameterValueStruct();
            // Each pair becomes one ParameterValueStruct. Value keeps the object as passed, with
            // its own type, so no conversion to text happens here.
            pvs.Name = SetParamNameIN;
            // DSL-write for ext v2 only: V2: >DSL_YES_NO_STRING
            // Single-string  
            pvs.Value = SetParamObj;

            // The order of addition is kept and later becomes the order in ParameterList.
            int retval = SetValuesInParam.ParameterListTmp.Add(pvs);

            return FaultResponse;
        } // public TOTR64V2_MethodResponseFault AddSetParameterValuesName([System.Runtime.InteropServices.InAttribute()] String,[System.Runtime.InteropServices.InAttribute()] String,  [System.Runtime.InteropServices.InAttribute()] SetParameterValuesIN SetValuesInParam)

        /// <summary>
        /// SetParameterValues
        /// 
        ///  Invokes SOAP-Service:
        /// Set parameter values with Name and Value by HTTPS over IVX router. This method sets WANEthernetLinkConfig-Parameters, and can be called several times
        ///  and at first a call with the WAN-Interface parameter "1" is necessary, after this the second parameter can be switched with the method 
        /// setWanCPEWanConfig the WANAccessType can be adjusted from "WANEthernetInterface" /TwistedPair" to/for the Threshold that systemversion is exceeded by all values are the "greater equal the Threshold" 
        /// 
        /// 
        /// 
        /// </summary>
        ///   Description.
        ///   setting:
        ///   Offered Methods:  SOAP-Service
        /// 
        /// <returns>
        /// TOTR64V2_MethodResponseFault
        /// </returns>
        ///   <remark>
        ///    This method set the Wan2lan parameter set. This will be invoked by the SSDP-IF.WANCommonInterfaceConfig as function: setWANAccesTypeBySystemversion. 
        ///    This function has to be called up by the WANDSLLinkConfig-SSDP-IF for switching the WANAccessType. after invokation of this service of SetParameterValues the Target-Router config WANAccessType is switched to the available type by the inquiry functions with the lan2wan path.
        ///    
        /// </remark>
        /// <param field="SetParameterValues" name="XMLParameterSet">
        /// SetwanCPELinkConfig: Setting Parameter needs to be adjusted in the main V2-setlist of primeTOTR for ADAB with http. 
        /// </param> 

        public TOTR64V2_MethodResponseFault SetParameterValues([System.Runtime.InteropServices.In]SetParameterValuesIN SetValuesInParam, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.OutAttribute()] ref SetParameterValuesResp SetValuesResponse)
        {
            // Ablegen der Parameter in der Struktur
            // hier fuer reinen SOAP-Aufruf IN und OUT trennen
            // Waenn die Arary leer ist, muessen neue Elemente angehaengt werden

            if (null == SetValuesInParam.ParameterList)
            {
                // As in GetParameterValues, the array is created only when missing and sized to
                // the list at that moment, and ParameterListTmp must already exist.
                SetValuesInParam.ParameterList = new ParameterValueStruct[SetValuesInParam.ParameterListTmp.Count];
            }
            int i = 0;
            // With an empty list nothing is copied, and an empty array is sent.
            if (0 < SetValuesInParam.ParameterListTmp.Count)
            {
                for (; i < SetValuesInParam.ParameterListTmp.Count; i++)
                {
                    // cast to right data structure
                    ParameterValueStruct oldparamval = SetValuesInParam.ParameterListTmp[i] as ParameterValueStruct;
                    // The as cast yields null for entries that are not ParameterValueStruct, and
                    // those are skipped, leaving that slot null. For example, a list of [p1, "x",
                    // p2] gives an array of length 3 holding p1, null, p2.
                    // AddSetParameterValuesName only adds ParameterValueStruct, so through that
                    // path every slot is filled.
                    if (null != oldparamval)
                    {
                        // Stores the same object, not a copy, so a struct changed through the list
                        // afterwards also changes what a later send uses.
                        SetValuesInParam.ParameterList.SetValue(oldparamval, i); // apply the value
                    }
                }
            }

            ParameterValueStruct[] tststr = SetValuesInParam.ParameterList;
 
           // There is no try block here, so the transport's result or exception goes straight to
           // the caller.
           return httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetParameterValues", SetValuesInParam, SetValuesResponse);
        }// public TOTR64V2_MethodResponseFault SetParameterValues(..)


        /// <summary>
        /// AddObject
        /// 
        /// (default = "InternetGatewayDevice.PrimeTOTR.ADSLService.1.connectionList."), "foo", true)
        /// Implemented SOAP/HTTP-Service network gateway service 
        /// 
        /// This method adds a new object container to the container tree.
        /// 
        /// </summary>
        ///   Description.
        ///   setting:
        ///   Offered Methods:  SOAP-Service
        /// 
        /// <returns>
        /// From type "Interstellar XML". Service return codes
        /// </returns>
        /// <returns>
        /// Error code from supervisor
        /// </returns>
        ///   <remark>
        /// Works on the network gateway service.
        ///   </remark>
        /// <param field="AddObject" name="SOAPActionN">
        /// MethodName: AddObject, described by Supervisor with errorcodes. 
        /// </param>
        /// <param field="AddObject" name="dlAddObjectpayload">
        /// This Payload contains the Arguments and values for AddObject(ObjectName:"InternetGatewayDevice.PrimeTOTR.ADSLService.*.connectionList" , boolean:"foo" , boolean:"true" )  
        /// </param> 

        public TOTR64V2_MethodResponseFault AddObject([System.Runtime.InteropServices.InAttribute()] AddObjectIN AddObjectInParam, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.OutAttribute()] ref AddObjectResp AddObjectResponse)
        {
            TOTR64V2_MethodResponseFault FaultResponse = null;
            // AddObjectInParam must not be null, because ObjectName is read first; an empty name
            // is still sent.
            try
            {

                // ------------------------------
                // Abfrage eingehangene Parameter
                // ------------------------------

                // objectname darf nicht leer sein
                bool fEmpty = string.IsNullOrEmpty(AddObjectInParam.ObjectName);

          
                // -------------------------
                // Aufruf des Webservice
                // -------------------------
                FaultResponse = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "AddObject", AddObjectInParam, AddObjectResponse);
            }
            catch (System.Exception excp) // any exception is passed on to the caller of method OPERATION
            {
                // no response, that's wrong, we need a response!, so the endstation is no good!
                throw;
            }

            return FaultResponse;
        }


        /// <summary>
        /// DeleteObject
        ///  Implemented SOAP/HTTP-Service network gateway service 
        /// 
        /// This method deletes an object container in the container tree.
        /// 
        /// </summary>
        ///   Description.
        ///   setting:
        ///   Offered Methods:  SOAP-Service
        /// 
        /// <returns>
        /// From type "Interstellar XML". Service return codes
        /// </returns>
        /// <returns>
        /// Error code from supervisor
        /// </returns>
        ///   <remark>
        /// Works on the network gateway service.
        ///   </remark>
        /// <param field="DeleteObject" name="SOAPActionN">
        /// MethodName: DeleteObject, ErrorCodes are defined by supervisor. 
        /// </param>
        /// <param field="DeleteObject" name="dlDeleteObjectpayload">
        /// This Payload contains the Arguments and values for DeleteObject(ObjectName:"InternetGatewayDevice.PrimeTOTR.ADSLService.1.connectionList.foo")  
        /// </param> 
        public TOTR64V2_MethodResponseFault DeleteObject([System.Runtime.InteropServices.In] DeleteObjectIN DeleteObjectInParam, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.OutAttribute()] ref DeleteObjectResp DeleteObjectResponse)
        {
            TOTR64V2_MethodResponseFault FaultResponse = null;
            // This follows the same pattern as AddObject: DeleteObjectInParam must not be null,
            // and an empty ObjectName is still sent.
            try
            {
                // ------------------------------
                // Abfrage eingehangene Parameter
                // ------------------------------

                // objectname darf nicht leer sein
                bool fEmpty = string.IsNullOrEmpty(DeleteObjectInParam.ObjectName);

                

                // -------------------------
                // Aufruf des Webservice
                // -------------------------
                FaultResponse = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "DeleteObject", DeleteObjectInParam, DeleteObjectResponse);

            }
            catch (System.Exception excp) // any exception is passed on to the caller of method OPERATION
            {
                // no response, that's wrong, we need a response!, so the endstation is no good!
                throw;
            }

            return FaultResponse;
        }


        /// <summary>
        /// Reboot
        /// 
        /// 
        /// Description: V2-Message Service of Device-Webservice-RPC
        /// 
        /// This function the whole gateway (Price-V2 for example)dependent on what rpc-gateway one consumes. It's a very late constructor method and this means that invokation
        /// expects parameter on the end of the consumer api, with a strong typed object, that also is initialized by it self. 
        ///  For that methodology please view also the light strong typed SCA-API e.g. FENLENOR.
        /// 
        /// Invokes as StSOAPActionName :  dlSOAPActionN :  "Reboot"(default = "urn:dslforum-org:service:RPC:1#Reboot"), 
        /// Invokes as dlPayloadN: > "PayloadN : "RebootPayload" no input parameters 
        /// 
        /// As the Service is not given back over ssdp, it is assumed that the parameter are wellknown. with the method the WEBProxy into method "implementation" is set, inovked.
        ///  and then the v2-message service is called. (This service itself totr64v2_dialog_http_service_v1.soap is called).
        /// 
        /// </summary>
        ///   Description.
        ///   setting:
        ///   Offered Methods:  SOAP-HTTP-based Service
        /// 
        /// <returns>
        /// From type "Interstellar XML". TOTR64V2_MethodResponseFault  bool
        /// </returns>
        ///   <remark>
        /// reboot up network gateway device service.
        ///   </remark>
        /// <param field="Reboot" name="SOAPActionN">
        /// MethodName: Reboot, corresponds to protocol over backplane i.e. primeTOTR  
        /// </param>
        /// <param field="Reboot" name="dlRebootpayload">
        /// This Payload contains no parameters, V2 only (MSGCOMP_RO  MSGCOMP_WO_ABO_RQ MSGCOMP_WO_CBO_RQ )  
        /// </param>
        public TOTR64V2_MethodResponseFault  Reboot([System.Runtime.InteropServices.In] RebootIN RebootInParam)
        {
            TOTR64V2_MethodResponseFault FaultResponse = null;

            try
            {
                // -------------------------
                // Aufruf des Webservice
                // -------------------------
                TOTR064_I2V2_MethodResponse resp = new TOTR064_I2V2_MethodResponse();
                // The response object is created here and dropped after the call, so the caller
                // learns only what the returned fault object reports.
                FaultResponse = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "Reboot", RebootInParam, resp);
            }
            catch (System.Exception excp) // any exception is passed on to the caller of method OPERATION
            {
                throw;
            }

            return FaultResponse;
        }


        /// <summary>
        /// FactoryReset
        /// 
        /// Performs a Factory-Reset of PrimeTOTR on the V2-Device-Webservice-Actuator-Messagebus.This is relevant on the gateway that is consumed in dependency to the 
        /// Device/RemoteAccessServer/FactoryReset service.
        /// 
        /// Invokes as >StSOAPActionName< : dlSOAPActionN :  "FactoryReset"(default = "urn:dslforum-org:service:RPC:1#FactoryReset"), 
        ///  As Payload: PayloadN : "FactoryResetPayload" ; no input parameters. Invokes the SOAP-Service http.payload.xml.action directly over http. 
        /// </summary>
        /// Description.
        ///   setting:
        ///   Offered Methods:  SOAP-HTTP-based Service
        /// 
        /// <returns>
        /// From type "Interstellar XML". TOTR64V2_MethodResponseFault  bool
        /// </returns>
        ///   <remark>
        ///   bool = method success, Note that FactoryReset Resets the Configuration. This implies that at
        /// Device/RemoteAccessServer/AccessShapingEnable (?), is not true anymore, these features are disabled.
        /// As we can't drop a connection with a fail and keep the connection open it will be interpreted by the consumer as a disconnection and this however can has side-effects.
        /// If it is intended to keep an invokation in the future this away of invoking the factoryreset, it has to be tunned by the parameter of the constructor call, here a bool parameter.
        /// 
        /// Full FactoryReset with maximum sideeffects.
        ///   </remark>
        /// 
        public TOTR64V2_MethodResponseFault FactoryReset()
        {

            // FactoryReset takes no arguments from the caller, so an empty input object is built
            // here.
            FactoryResetIn FactryResetInParams = new FactoryResetIn();

            // null is passed as the response object, so nothing from the reply body is kept and
            // only the fault object comes back. Exceptions propagate directly.
            return httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "FactoryReset", FactryResetInParams, null);
        }

		
		#endregion public Methods RPC-Device 
        #region public Methods of IDisposable
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // Both branches end in base.Dispose with the same flag; only the true branch first
            // runs ReleaseAllocatedObjects.
            if (disposing)
            {
                // The finally block ensures the base class is disposed even if
                // ReleaseAllocatedObjects throws.
                try
                {
                    // put everything that should be cleaned up 
                    // only when disposing is true here
                    ReleaseAllocatedObjects();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
            {
                // Reached only through a direct Dispose(false) call, since the public Dispose in
                // CDeviceService passes true.
                base.Dispose(false);
            }
        } // protected void Dispose(bool disposing)
        #endregion 


	}// public sealed class CRPCMethods : CDeviceService
}// nnamespace FENLENOR.TOTR064_I2V2_Methods
