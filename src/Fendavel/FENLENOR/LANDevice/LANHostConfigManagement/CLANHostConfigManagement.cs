using System;
using System.Runtime.InteropServices;
using System.Collections.Specialized;

using FENLENOR.LANDevice;

namespace FENLENOR.LANDevice.LANHostConfigManagement
{
        /// <summary>
	/// This class implements the LANHostConfigManagement:1 service.
	/// </summary>
	public sealed class CLANHostConfigManagement : CDeviceService
	{
		/// <summary>
		/// The service type and control URL are stored as given, with no check. A null or wrong
		/// value shows up only later, when an action is invoked.
		/// </summary>
		public CLANHostConfigManagement(String pstrServiceType, 
										String pstrControlURL,
										CHTTPSOAPWebProxy phttpsoapproxy):base(phttpsoapproxy)
		{
                        // bOk becomes true only after both fields are set. If anything before that
                        // throws, the finally block releases the base resources so that a
                        // half-built object holds nothing.
                        bool bOk = false;
			try
			{
				this.pstrServiceType = pstrServiceType;
				this.pstrControlURL = pstrControlURL;
				bOk = true;
			}
			finally
			{
				// Runs only when the constructor is leaving through an exception. Normal
				// construction skips it.
				if(bOk == false)
				{
					base.Dispose(true);
				}
			}

		}

		//////////////////////////////////////////////////
		// Service Control Methods
		//////////////////////////////////////////////////

		protected override void Dispose(bool A_0)
		{
			// A_0 is true for an explicit Dispose and false from a finalizer. In both cases the
			// flag is passed on to the base class unchanged.
			if(A_0)
			{
				// The try is empty, so there is nothing of this class's own to release. The
				// finally makes sure the base release still runs if cleanup is ever added here and
				// throws.
				try
				{
				}
				finally
				{
					base.Dispose(true);
				}

			}
			else
			{
				base.Dispose(false);
			}
		}

		/// <summary>
		/// Provides access to the "GetInfo" method.
		/// </summary>
		public CTOTR64ActionResult GetInfo([ In, Out ]ref CInfo cinfoLANHostConfigManagement)
		{
                        // The action result stays null until the proxy call returns or the catch
                        // replaces it. So every path returns a non-null result, unless
                        // InvokeSOAPMessage itself returns null; in that case the eResult read
                        // below throws and becomes a client exception.
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				// The positions in this list set the indices read back from strcolret below.
				// Inserting, removing or reordering a name means renumbering every strcolret[n]
				// read that follows.
				StringCollection colOutArgNames;
				colOutArgNames = new StringCollection();
				colOutArgNames.Insert(0,"NewDHCPServerConfigurable");
				colOutArgNames.Insert(1,"NewDHCPRelay");
				colOutArgNames.Insert(2,"NewDNSServers");
				colOutArgNames.Insert(3,"NewDomainName");
				colOutArgNames.Insert(4,"NewMinAddress");
				colOutArgNames.Insert(5,"NewMaxAddress");
                colOutArgNames.Insert(6, "NewIPRouters");
                colOutArgNames.Insert(7, "NewReservedAddresses");
                colOutArgNames.Insert(8, "NewDHCPServerEnable");
                colOutArgNames.Insert(9, "NewSubnetMask");

                                StringCollection strcolret;
				strcolret = new StringCollection();
				// This action takes no input, so empty name and value collections are passed. The
				// proxy is expected to fill strcolret in the same order as colOutArgNames.
				ctotr64actionresult_0 = httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL,
																	this.pstrServiceType,
                                                                    "GetInfo",
                                                                    new StringCollection(),
                                                                    new StringCollection(),
                                                                    colOutArgNames,
                                                                    strcolret);
				// The ref argument is replaced only on success. On a SOAP fault or a client
				// exception the caller's object is left as it was.
				if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult_0.eResult)
				{
					// The new object is assigned to the ref argument before any value is read. If
					// a later index is missing or a value is null, the caller is still left with
					// this partly filled object, even though the result reports a client
					// exception.
					cinfoLANHostConfigManagement = new CInfo();
                                        // Only the exact string "1" gives false. "0", an empty
                                        // string or any other text gives true. A null entry makes
                                        // Equals throw, and the catch below turns that into a
                                        // client exception.
                                        if (strcolret[0].Equals("1"))
                                                cinfoLANHostConfigManagement.NewDHCPServerConfigurable = false;
                                        else
                                                cinfoLANHostConfigManagement.NewDHCPServerConfigurable = true;

                                        // Same mapping as above: "1" gives false and anything else
                                        // gives true.
                                        if (strcolret[1].Equals("1"))
                                                cinfoLANHostConfigManagement.NewDHCPRelay = false;
                                        else
                                                cinfoLANHostConfigManagement.NewDHCPRelay = true;

                                        // The string values are passed through exactly as the
                                        // device sent them, with no splitting or parsing.
                                        cinfoLANHostConfigManagement.NewDNSServers = strcolret[2];
                                        
                                        cinfoLANHostConfigManagement.NewDomainName = strcolret[3];
                                        cinfoLANHostConfigManagement.NewMinAddress = strcolret[4];
                                        cinfoLANHostConfigManagement.NewMaxAddress = strcolret[5];
                                        cinfoLANHostConfigManagement.NewIPRouters = strcolret[6];

                                        cinfoLANHostConfigManagement.NewReservedAddresses = strcolret[7];

                                        // Same mapping: "1" gives false and anything else gives
                                        // true.
                                        if (strcolret[8].Equals("1"))
                                                cinfoLANHostConfigManagement.NewDHCPServerEnable = false;
                                        else
                                                cinfoLANHostConfigManagement.NewDHCPServerEnable = true;

                                        cinfoLANHostConfigManagement.NewSubnetMask = strcolret[9];
				}
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "SetDHCPServerConfigurable" method.
		/// </summary>
		public CTOTR64ActionResult SetDHCPServerConfigurable([In, MarshalAs(UnmanagedType.U1)]Boolean bNewDHCPServerConfigurable)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colInArgs;
				colInArgs = new StringCollection();
				colInArgs.Insert(0,"NewDHCPServerConfigurable");

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
                                // true sends "0" and false sends "1", matching how
                                // GetDHCPServerConfigurable decodes the reply.
                                if (true == bNewDHCPServerConfigurable)
                                    colInArgsValues.Insert(0, "0");
                                else
                                    colInArgsValues.Insert(0, "1");

				ctotr64actionresult_0 = 
                                    httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                    pstrServiceType,
                                                                    "SetDHCPServerConfigurable",
                                                                    colInArgs,
                                                                    colInArgsValues,
                                                                    new StringCollection(),
                                                                    new StringCollection());
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "GetDHCPServerConfigurable" method.
		/// </summary>
		public CTOTR64ActionResult GetDHCPServerConfigurable([ In, Out ]ref GetDHCPServerConfigurableResponse pGetDHCPServerConfigurableResponse)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				// The single name here means the reply value is read from strcolret[0].
				StringCollection colOutArgNames = new StringCollection();
				colOutArgNames.Insert(0, "NewDHCPServerConfigurable");

				StringCollection strcolin;

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				// strcolin and colInArgsValues are the same empty collection, so the proxy gets
				// zero input names and zero input values. Their counts always match.
				strcolin = colInArgsValues;
				StringCollection strcolret;
				strcolret = new StringCollection();
				ctotr64actionresult_0 =
                                    httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                    pstrServiceType,
                                                                    "GetDHCPServerConfigurable",
                                                                    strcolin, 
                                                                    colInArgsValues,
                                                                    colOutArgNames,
                                                                    strcolret);
				if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult_0.eResult)
				{
					pGetDHCPServerConfigurableResponse = new GetDHCPServerConfigurableResponse();
                                       // "1" gives false and anything else gives true. This is the
                                       // inverse of the "0"/"1" that SetDHCPServerConfigurable
                                       // sends.
                                       if (strcolret[0].Equals("1"))
                                               pGetDHCPServerConfigurableResponse.NewDHCPServerConfigurable = false;
                                        else
                                                pGetDHCPServerConfigurableResponse.NewDHCPServerConfigurable = true;
				}
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "GetDHCPRelay" method.
		/// </summary>
		public CTOTR64ActionResult GetDHCPRelay([ In, Out ]ref GetDHCPRelayResponse pGetDHCPRelayResponse)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colOutArgNames = new StringCollection();
				colOutArgNames.Insert(0,"NewDHCPRelay");

				StringCollection strcolin;

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				// The input names and values are one shared empty collection, because this action
				// has no inputs.
				strcolin = colInArgsValues;
				StringCollection strcolret;
				strcolret = new StringCollection();
				ctotr64actionresult_0 =
                                    httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                    pstrServiceType,
                                                                    "GetDHCPRelay",
                                                                    strcolin, 
                                                                    colInArgsValues,
                                                                    colOutArgNames,
                                                                    strcolret);
				if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult_0.eResult)
				{
					pGetDHCPRelayResponse = new GetDHCPRelayResponse();

                                        // "1" gives false and anything else gives true, the same
                                        // mapping GetInfo uses for NewDHCPRelay.
                                        if (strcolret[0].Equals("1"))
                                                pGetDHCPRelayResponse.NewDHCPRelay = false;
                                        else
                                                pGetDHCPRelayResponse.NewDHCPRelay = true;
				}
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "SetSubnetMask" method.
		/// </summary>
		public CTOTR64ActionResult SetSubnetMask([In]String strNewSubnetMask)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colInArgs;
				colInArgs = new StringCollection();
				colInArgs.Insert(0,"NewSubnetMask");

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				// The mask string is sent as given, with no format check. A null value is handled
				// however the proxy serializes it.
				colInArgsValues.Insert(0,strNewSubnetMask);

				ctotr64actionresult_0 = 
                                    httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                    pstrServiceType,
                                                                    "SetSubnetMask",
                                                                    colInArgs,
                                                                    colInArgsValues,
                                                                    new StringCollection(),
                                                                    new StringCollection());
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "GetSubnetMask" method.
		/// </summary>
		public CTOTR64ActionResult GetSubnetMask([ In, Out ]ref GetSubnetMaskResponse pGetSubnetMaskResponse)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colOutArgNames = new StringCollection();
				colOutArgNames.Insert(0,"NewSubnetMask");

				StringCollection strcolin;

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				strcolin = colInArgsValues;
				StringCollection strcolret;
				strcolret = new StringCollection();
				ctotr64actionresult_0 = 
                                    httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                    pstrServiceType,
                                                                    "GetSubnetMask",
                                                                    strcolin,
                                                                    colInArgsValues,
                                                                    colOutArgNames,
                                                                    strcolret);
				if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult_0.eResult)
				{
					pGetSubnetMaskResponse = new GetSubnetMaskResponse();
					// Returned as raw text, with no conversion to an address type.
					pGetSubnetMaskResponse.NewSubnetMask = strcolret[0];

				}
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

                /// <summary>
                /// The method is named SetIPRouter while the argument name is NewIPRouters
                /// (plural). The action string below must match the name the device publishes, not
                /// the argument name.
                /// </summary>
                public CTOTR64ActionResult SetIPRouter([In]String strNewIPRouters)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colInArgs;
				colInArgs = new StringCollection();
				colInArgs.Insert(0,"NewIPRouters");

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				// A single string is sent. Any list format inside it is left to the caller and the
				// device.
				colInArgsValues.Insert(0,strNewIPRouters);

				ctotr64actionresult_0 =
                                    httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                    pstrServiceType,
                                                                    "SetIPRouter",
                                                                    colInArgs,
                                                                    colInArgsValues,
                                                                    new StringCollection(),
                                                                    new StringCollection());
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}


		/// <summary>
		/// Provides access to the "GetIPRoutersList" method.
		/// </summary>
                public CTOTR64ActionResult GetIPRoutersList([ In, Out ]ref GetIPRoutersListResponse pGetIPRoutersListResponse)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colOutArgNames = new StringCollection();
                        colOutArgNames.Insert(0, "NewIPRouters");

				StringCollection strcolin;

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				strcolin = colInArgsValues;
				StringCollection strcolret;
				strcolret = new StringCollection();
				ctotr64actionresult_0 =
                                    httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                    pstrServiceType,
                                                                    "GetIPRoutersList",
                                                                    strcolin,
                                                                    colInArgsValues,
                                                                    colOutArgNames,
                                                                    strcolret);
				if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult_0.eResult)
				{
					pGetIPRoutersListResponse = new GetIPRoutersListResponse();
                            // Raw string, with the same name as the NewIPRouters field that
                            // GetInfo fills.
                            pGetIPRoutersListResponse.NewIPRouters = strcolret[0];

				}
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "SetDomainName" method.
		/// </summary>
                public CTOTR64ActionResult SetDomainName([In]String strNewDomainName)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colInArgs;
				colInArgs = new StringCollection();
				colInArgs.Insert(0,"NewDomainName");

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				colInArgsValues.Insert(0,strNewDomainName);
				ctotr64actionresult_0 =
                                    httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                    pstrServiceType,
                                                                    "SetDomainName",
                                                                    colInArgs,
                                                                    colInArgsValues,
                                                                    new StringCollection(),
                                                                    new StringCollection());
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "GetDomainName" method.
		/// </summary>
                public CTOTR64ActionResult GetDomainName([ In, Out ]ref GetDomainNameResponse pGetDomainNameResponse)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colOutArgNames = new StringCollection();
				colOutArgNames.Insert(0,"NewDomainName");

				StringCollection strcolin;

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				strcolin = colInArgsValues;
				StringCollection strcolret;
				strcolret = new StringCollection();
				ctotr64actionresult_0 =
                                    httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                    pstrServiceType,
                                                                    "GetDomainName",
                                                                    strcolin,
                                                                    colInArgsValues,
                                                                    colOutArgNames,
                                                                    strcolret);
				if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult_0.eResult)
				{
                            pGetDomainNameResponse = new GetDomainNameResponse();
                            pGetDomainNameResponse.NewDomainName = strcolret[0];
				}
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "SetAddressRange" method.
		/// </summary>
		public CTOTR64ActionResult SetAddressRange(
			[In]String strNewMinAddress, 
			[In]String strNewMaxAddress)

		{
                        // Both addresses go in one request, so the device receives the minimum and
                        // the maximum together. No local check is made that the minimum is below
                        // the maximum.
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colInArgs;
				colInArgs = new StringCollection();
				// Names and values are paired by index: 0 is the minimum and 1 is the maximum.
				// Both lists must keep the same order.
				colInArgs.Insert(0,"NewMinAddress");
				colInArgs.Insert(1,"NewMaxAddress");

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				colInArgsValues.Insert(0,strNewMinAddress);
				colInArgsValues.Insert(1,strNewMaxAddress);

				ctotr64actionresult_0 =
                                    httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                    pstrServiceType,
                                                                    "SetAddressRange",
                                                                    colInArgs,
                                                                    colInArgsValues,
                                                                    new StringCollection(),
                                                                    new StringCollection());
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "GetAddressRange" method.
		/// </summary>
                public CTOTR64ActionResult GetAddressRange([ In, Out ]ref GetAddressRangeResponse pGetAddressRangeResponse)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colOutArgNames = new StringCollection();
				colOutArgNames.Insert(0,"NewMinAddress");
				colOutArgNames.Insert(1,"NewMaxAddress");

				StringCollection strcolin;

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				strcolin = colInArgsValues;
				StringCollection strcolret;
				strcolret = new StringCollection();
				ctotr64actionresult_0 =
                                    httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                    pstrServiceType,
                                                                    "GetAddressRange",
                                                                    strcolin,
                                                                    colInArgsValues,
                                                                    colOutArgNames,
                                                                    strcolret);
				if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult_0.eResult)
				{
                            pGetAddressRangeResponse = new GetAddressRangeResponse();
                        // strcolret[0] is the minimum and strcolret[1] the maximum, following the
                        // order of colOutArgNames.
                        pGetAddressRangeResponse.NewMinAddress = strcolret[0];
                            pGetAddressRangeResponse.NewMaxAddress = strcolret[1];
				}
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

                /// <summary>
                /// Set and Delete both use the argument name NewReservedAddresses. They differ only
                /// in the action string.
                /// </summary>
                public CTOTR64ActionResult SetReservedAddress([In]String strNewReservedAddresses)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colInArgs;
				colInArgs = new StringCollection();
				colInArgs.Insert(0,"NewReservedAddresses");

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				colInArgsValues.Insert(0,strNewReservedAddresses);
				ctotr64actionresult_0 =
                                    httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                    pstrServiceType,
                                                                    "SetReservedAddress",
                                                                    colInArgs,
                                                                    colInArgsValues,
                                                                    new StringCollection(),
                                                                    new StringCollection());
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

                /// <summary>
                /// Sends the same argument name as SetReservedAddress. Only the action name tells
                /// the device to remove the entry instead of adding it.
                /// </summary>
                public CTOTR64ActionResult DeleteReservedAddress([In] String strNewReservedAddresses)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colInArgs;
				colInArgs = new StringCollection();
				colInArgs.Insert(0,"NewReservedAddresses");

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				colInArgsValues.Insert(0,strNewReservedAddresses);
				ctotr64actionresult_0 =
                                    httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                    pstrServiceType,
                                                                    "DeleteReservedAddress",
                                                                    colInArgs,
                                                                    colInArgsValues,
                                                                    new StringCollection(),
                                                                    new StringCollection());
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "GetReservedAddresses" method.
		/// </summary>
                public CTOTR64ActionResult GetReservedAddresses([ In, Out ]ref GetReservedAddressesResponse pGetReservedAddressesResponse)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colOutArgNames = new StringCollection();
				colOutArgNames.Insert(0,"NewReservedAddresses");

				StringCollection strcolin;

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				strcolin = colInArgsValues;
				StringCollection strcolret;
				strcolret = new StringCollection();
				ctotr64actionresult_0 =
                                    httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
                                                                    pstrServiceType,
                                                                    "GetReservedAddresses",
                                                                    strcolin,
                                                                    colInArgsValues,
                                                                    colOutArgNames,
                                                                    strcolret);
				if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult_0.eResult)
				{
                            pGetReservedAddressesResponse = new GetReservedAddressesResponse();
                            // Raw string. Its contents are not parsed.
                            pGetReservedAddressesResponse.NewReservedAddresses = strcolret[0];
				}
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

                /// <summary>
                /// The action is named SetDNSServer, while the argument keeps the plural name
                /// NewDNSServers.
                /// </summary>
                public CTOTR64ActionResult SetDNSServer([In] String strNewDNSServers)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colInArgs;
				colInArgs = new StringCollection();
				colInArgs.Insert(0,"NewDNSServers");

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				colInArgsValues.Insert(0,strNewDNSServers);
				ctotr64actionresult_0 = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
																	pstrServiceType,
																	"SetDNSServer",
																	colInArgs,
																	colInArgsValues,
																	new StringCollection(),
																	new StringCollection());
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "DeleteDNSServer" method.
		/// </summary>
                public CTOTR64ActionResult DeleteDNSServer([In]String strNewDNSServers)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colInArgs;
				colInArgs = new StringCollection();
				colInArgs.Insert(0,"NewDNSServers");

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				colInArgsValues.Insert(0,strNewDNSServers);
				ctotr64actionresult_0 = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
																	pstrServiceType,
																	"DeleteDNSServer",
																	colInArgs,
																	colInArgsValues,
																	new StringCollection(),
																	new StringCollection());
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "GetDNSServers" method.
		/// </summary>
                public CTOTR64ActionResult GetDNSServers([ In, Out ]ref GetDNSServersResponse pGetDNSServersResponse)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colOutArgNames = new StringCollection();
				colOutArgNames.Insert(0,"NewDNSServers");

				StringCollection strcolin;

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				strcolin = colInArgsValues;
				StringCollection strcolret;
				strcolret = new StringCollection();
				ctotr64actionresult_0 = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
																	pstrServiceType,
																	"GetDNSServers",
																	strcolin,
																	colInArgsValues,
																	colOutArgNames,
																	strcolret);
				if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult_0.eResult)
				{
					// Raw string, the same value GetInfo puts in NewDNSServers.
					pGetDNSServersResponse = new GetDNSServersResponse();

					pGetDNSServersResponse.NewDNSServers = strcolret[0];
				}
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "SetDHCPServerEnable" method.
		/// </summary>
                public CTOTR64ActionResult SetDHCPServerEnable([In, MarshalAs(UnmanagedType.U1)] bool bNewDHCPServerEnable)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colInArgs;
				colInArgs = new StringCollection();
				colInArgs.Insert(0,"NewDHCPServerEnable");

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
                                // Inverted encoding: true is sent as "0" and false as "1".
                                if (true == bNewDHCPServerEnable)
                                    colInArgsValues.Insert(0, "0");
                                else
                                    colInArgsValues.Insert(0, "1");
				ctotr64actionresult_0 = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
																	pstrServiceType,
                                                                    "SetDHCPServerEnable",
																	colInArgs,
																	colInArgsValues,
																	new StringCollection(),
																	new StringCollection());
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}
		/// <summary>
		/// Provides access to the "GetIPInterfaceNumberOfEntries" method.
		/// </summary>

		public CTOTR64ActionResult GetIPInterfaceNumberOfEntries([ In, Out ]ref GetIPInterfaceNumberOfEntriesResponse pGetIPInterfaceNumberOfEntries)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colOutArgNames = new StringCollection();
				colOutArgNames.Insert(0,"NewIPInterfaceNumberOfEntries");

				StringCollection strcolin;

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				strcolin = colInArgsValues;
				StringCollection strcolret;
				strcolret = new StringCollection();
				ctotr64actionresult_0 = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
																	pstrServiceType,
																	"GetIPInterfaceNumberOfEntries",
																	strcolin, 
																	colInArgsValues,
																	colOutArgNames,
																	strcolret);
				if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult_0.eResult)
				{
					// The response object is assigned before the conversion. If the conversion
					// fails, the caller still gets an object whose count is left at its default.
					pGetIPInterfaceNumberOfEntries = new GetIPInterfaceNumberOfEntriesResponse();

					// Convert.ToUInt16 returns 0 for a null string. It throws on non-numeric text
					// or on values above 65535, and the catch reports that as a client exception.
					pGetIPInterfaceNumberOfEntries.NewIPInterfaceNumberOfEntries = Convert.ToUInt16(strcolret[0]);
				}
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "SetIPInterface" method.
		/// </summary>
		public CTOTR64ActionResult SetIPInterface([In]CIPInterface pLanConfCIPInterface)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colInArgs;
				colInArgs = new StringCollection();
				// The four names line up by index with the four values built below. Both lists
				// must change together.
				colInArgs.Insert(0,"NewEnable");
				colInArgs.Insert(1,"NewIPAddress");
				colInArgs.Insert(2,"NewSubnetMask");
				colInArgs.Insert(3,"NewIPAddressingType");

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
                                // NewEnable uses the inverted encoding: true is sent as "0" and
                                // false as "1". The Get entry methods read it back the same way.
                                if (true == pLanConfCIPInterface.NewEnable)
                                    colInArgsValues.Insert(0, "0");
                                else
                                    colInArgsValues.Insert(0, "1");

				// An address, a mask or an addressing type that is null is passed to the proxy as
				// is. No local check is made.
				colInArgsValues.Insert(1,pLanConfCIPInterface.NewIPAddress);
				colInArgsValues.Insert(2,pLanConfCIPInterface.NewSubnetMask);
				colInArgsValues.Insert(3,pLanConfCIPInterface.NewIPAddressingType);

				ctotr64actionresult_0 = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
																	pstrServiceType,
																	"SetIPInterface",
																	colInArgs,
																	colInArgsValues,
																	new StringCollection(),
																	new StringCollection());
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "GetIPInterfaceSpecificEntry" method.
		/// </summary>
		public CTOTR64ActionResult GetIPInterfaceSpecificEntry([ In ]String strNewIPAddress, [ In ]String strNewSubnetMask, [ In, Out ]ref GetIPInterfaceSpecificEntryResponse pGetIPInterfaceSpecificEntryResponse)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				// The interface is picked by address and mask, and only its enable state and
				// addressing type come back.
				StringCollection scInArgNames;
				scInArgNames = new StringCollection();
				scInArgNames.Insert(0,"NewIPAddress");
				scInArgNames.Insert(1,"NewSubnetMask");

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				colInArgsValues.Insert(0,strNewIPAddress);
				colInArgsValues.Insert(1,strNewSubnetMask);

				StringCollection colOutArgNames;
				colOutArgNames = new StringCollection();
				colOutArgNames.Insert(0,"NewEnable");
				colOutArgNames.Insert(1,"NewIPAddressingType");

				StringCollection strcolret;
				strcolret = new StringCollection();

				ctotr64actionresult_0 = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
																	pstrServiceType,
																	"GetIPInterfaceSpecificEntry",
                                                                    scInArgNames,
																	colInArgsValues,
                                                                    colOutArgNames,
                                                                    strcolret);

				if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult_0.eResult)
				{
					pGetIPInterfaceSpecificEntryResponse = new GetIPInterfaceSpecificEntryResponse();

                                        // "1" gives false and anything else gives true, matching
                                        // what SetIPInterface sends.
                                        if (strcolret[0].Equals("1"))
					   pGetIPInterfaceSpecificEntryResponse.NewEnable = false;
                                        else
                                           pGetIPInterfaceSpecificEntryResponse.NewEnable = true;
					pGetIPInterfaceSpecificEntryResponse.NewIPAddressingType = 
						strcolret[1];

				}
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "GetIPInterfaceGenericEntry" method.
		/// </summary>
                public CTOTR64ActionResult GetIPInterfaceGenericEntry([ In ]UInt32 uiNewIPInterfaceIndex, [ In, Out ]ref GetIPInterfaceGenericEntryResponse pGetIPInterfaceGenericEntryResponse)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection scInArgNames;
				scInArgNames = new StringCollection();
				scInArgNames.Insert(0,"NewIPInterfaceIndex");

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				// The index is sent as decimal text. Convert.ToString on a UInt32 uses the current
				// culture, which for integers without a format gives plain digits.
				colInArgsValues.Insert(0,Convert.ToString(uiNewIPInterfaceIndex));

				StringCollection colOutArgNames;
				colOutArgNames = new StringCollection();
				colOutArgNames.Insert(0,"NewEnable");
				colOutArgNames.Insert(1,"NewIPAddress");
				colOutArgNames.Insert(2,"NewSubnetMask");
				colOutArgNames.Insert(3,"NewIPAddressingType");
				// Five outputs, read back below by position from 0 to 4.
				colOutArgNames.Insert(4,"NewIPInterfaceNumberOfEntries");

				StringCollection strcolret;
				strcolret = new StringCollection();

				ctotr64actionresult_0 = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
																	pstrServiceType,
																	"GetIPInterfaceGenericEntry",
                                                                    scInArgNames,
																	colInArgsValues,
                                                                    colOutArgNames,
                                                                    strcolret);

				if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult_0.eResult)
				{
					pGetIPInterfaceGenericEntryResponse = new GetIPInterfaceGenericEntryResponse();

                                        // "1" gives false and anything else gives true, the same
                                        // as in GetIPInterfaceSpecificEntry.
                                        if (strcolret[0].Equals("1"))
					   pGetIPInterfaceGenericEntryResponse.NewEnable = false;
                                        else
					   pGetIPInterfaceGenericEntryResponse.NewEnable = true;
					pGetIPInterfaceGenericEntryResponse.NewIPAddress = 
						strcolret[1];
					pGetIPInterfaceGenericEntryResponse.NewSubnetMask = 
						strcolret[2];
					pGetIPInterfaceGenericEntryResponse.NewIPAddressingType = 
						strcolret[3];
					// Parsed as UInt16. A count above 65535 or non-numeric text throws, and that
					// becomes a client exception after the other fields have already been set.
					pGetIPInterfaceGenericEntryResponse.NewIPInterfaceNumberOfEntries = 
						Convert.ToUInt16(strcolret[4]);

				}
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "SetAllowedMACAddresses" method.
		/// </summary>
                public CTOTR64ActionResult SetAllowedMACAddresses([In]String NewAllowedMACAddresses)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colInArgs;
				colInArgs = new StringCollection();
				// Plural argument name, while DeleteAllowedMACAddress uses the singular. Each must
				// match its own action.
				colInArgs.Insert(0,"NewAllowedMACAddresses");

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				colInArgsValues.Insert(0,NewAllowedMACAddresses);

				ctotr64actionresult_0 = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
																	pstrServiceType,
																	"SetAllowedMACAddresses",
																	colInArgs,
																	colInArgsValues,
																	new StringCollection(),
																	new StringCollection());
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "GetAllowedMACAddresses" method.
		/// </summary>
		public CTOTR64ActionResult GetAllowedMACAddresses([ In, Out ]ref GetAllowedMACAddressesResponse pGetAllowedMACAddressesResponse)
		{

                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colOutArgNames;
				colOutArgNames = new StringCollection();
				colOutArgNames.Insert(0,"NewAllowedMACAddresses");

				StringCollection strcolin;

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				strcolin = colInArgsValues;
				StringCollection strcolret;
				strcolret = new StringCollection();
				ctotr64actionresult_0 = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
																	pstrServiceType,
																	"GetAllowedMACAddresses",
																	strcolin,
																	colInArgsValues,
																	colOutArgNames,
																	strcolret);
				if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult_0.eResult)
				{
					pGetAllowedMACAddressesResponse = new GetAllowedMACAddressesResponse();

					// Returned as the raw string, with no splitting into separate MAC addresses.
					pGetAllowedMACAddressesResponse.NewAllowedMACAddresses = 
						strcolret[0];
				}
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "DeleteAllowedMACAddress" method.
		/// </summary>
                public CTOTR64ActionResult DeleteAllowedMACAddress([In]String NewAllowedMACAddress)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colInArgs;
				colInArgs = new StringCollection();
				// Singular NewAllowedMACAddress, unlike the plural name used by Set and Get.
				colInArgs.Insert(0,"NewAllowedMACAddress");

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				colInArgsValues.Insert(0,NewAllowedMACAddress);

				ctotr64actionresult_0 = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
																	pstrServiceType,
																	"DeleteAllowedMACAddress",
																	colInArgs,
																	colInArgsValues,
																	new StringCollection(),
																	new StringCollection());
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "SetPPPoEPassthroughState" method.
		/// </summary>
                public CTOTR64ActionResult SetPPPoEPassthroughState([In, MarshalAs(UnmanagedType.U1)] bool NewPPPoEPassthroughState)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colInArgs;
				colInArgs = new StringCollection();
				colInArgs.Insert(0,"NewPPPoEPassthroughState");

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
                                // Inverted encoding: true is sent as "0" and false as "1", read
                                // back the same way by GetPPPoEPassthroughState.
                                if (true == NewPPPoEPassthroughState)
                                    colInArgsValues.Insert(0, "0");
                                else
                                    colInArgsValues.Insert(0, "1");

				ctotr64actionresult_0 = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
																	pstrServiceType,
																	"SetPPPoEPassthroughState",
																	colInArgs,
																	colInArgsValues,
																	new StringCollection(),
																	new StringCollection());
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}

		/// <summary>
		/// Provides access to the "GetPPPoEPassthroughState" method.
		/// </summary>
                public CTOTR64ActionResult GetPPPoEPassthroughState([ In, Out ]ref GetPPPoEPassthroughStateResponse pGetPPPoEPassthroughStateResponse)
		{
                        CTOTR64ActionResult ctotr64actionresult_0 = null;
			try
			{
				StringCollection colOutArgNames = new StringCollection();
				colOutArgNames.Insert(0,"NewPPPoEPassthroughState");

				StringCollection strcolin;

				StringCollection colInArgsValues;
				colInArgsValues = new StringCollection();
				strcolin = colInArgsValues;
				StringCollection strcolret;
				strcolret = new StringCollection();
				ctotr64actionresult_0 = httpsoapproxy.InvokeSOAPMessage(pstrControlURL,
																	pstrServiceType,
																	"GetPPPoEPassthroughState",
																	strcolin,
																	colInArgsValues,
																	colOutArgNames,
																	strcolret);
				if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ctotr64actionresult_0.eResult)
				{
					pGetPPPoEPassthroughStateResponse = new GetPPPoEPassthroughStateResponse();

					// "1" gives false and anything else gives true. This is the inverse of what
					// SetPPPoEPassthroughState sends.
					if (strcolret[0].Equals("1"))
					   pGetPPPoEPassthroughStateResponse.NewPPPoEPassthroughState = false;
					else
					   pGetPPPoEPassthroughStateResponse.NewPPPoEPassthroughState = true;
				}
			}
			catch(Exception e)
			{
				ctotr64actionresult_0 = new CTOTR64ActionResult();
				ctotr64actionresult_0.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				ctotr64actionresult_0.strSOAPFaultstring = e.ToString();
			}
			return ctotr64actionresult_0;
		}
	}
}
