/*
 * Turns a router's service description text into service proxy objects that all share one SOAP
 * transport. The caller builds it with that text and an address with port, then sets
 * authentication, HTTPS and break options, which are forwarded to the transport. It then calls
 * createServices and reads the proxies from GetServices. createServices searches the text for each
 * known URN and cuts out the control URL that follows it, and ServiceFactory2List turns each URN
 * into the matching proxy class. After Dispose the transport field is null, so the option methods
 * return false and new proxies get a null transport.
 */
using System;
using System.Collections.Specialized;
using System.Collections;
using System.Runtime.InteropServices;
namespace FENLENOR 
{ 
   /// <summary>
   /// Owns one SOAP transport and hands it to every service proxy it creates, so all proxies share
   /// its login, HTTPS, certificate and cancellation settings. Dispose releases that transport for
   /// all of them at once.
   /// </summary>
   public sealed class CRouterProxy : IDisposable
   {
      /// <summary>
      /// Public, so outside code can replace or clear it. Every method below copies it to a local
      /// before the null check, so one read serves both the check and the call.
      /// </summary>
      public CHTTPSOAPWebProxy m_phttpsoapproxy = null;
      /// <summary>
      /// Rebuilt by createServices and by GetCreateAllGetServices; its order is the order in which
      /// the proxies are created.
      /// </summary>
      public StringCollection m_pstrColServices = null;
      /// <summary>
      /// Must be non-null before createServices runs, because that method calls IndexOf on it.
      /// </summary>
      public string m_pstrServiceList = null;
      /// <summary>
      /// Kept from the constructor and used only by the two SetAuthenticationOptions overloads.
      /// </summary>
      public string m_pstrIPwPort = null;

      /// <summary>
      /// Only createServices assigns it, and GetServices returns it.
      /// </summary>
      ArrayList list = null;

      /// <summary>
      /// pstrServiceList is the router's service description text, searched for the service URNs
      /// below. pstrIPwPort is kept and passed on only when authentication options are set.
      /// </summary>
      public CRouterProxy( string pstrServiceList , string pstrIPwPort )
      {
         m_pstrServiceList = pstrServiceList ; 
         m_pstrIPwPort = pstrIPwPort ;
         // There is one transport per router proxy. It is the object passed to every service proxy
         // and the one released by Dispose.
         m_phttpsoapproxy = new CHTTPSOAPWebProxy() ; 
      }
      #region ServiceLists

      /// <summary>
      /// These URNs are matched by exact text in the service list and again in ServiceFactory2List,
      /// so a change here must be made in both places or the service is skipped.
      /// </summary>
      public static string strServiceDeviceInfo = "urn:dslforum-org:service:DeviceInfo:1";
      /// <summary>
      /// These fields are public static and not readonly. Reassigning one at run time changes both
      /// the collection built in createServices and the comparisons in ServiceFactory2List, for
      /// every instance.
      /// </summary>
      public static string strServiceDeviceConfig = "urn:dslforum-org:service:DeviceConfig:1";
      public static string strServiceLayer3Forwarding = "urn:dslforum-org:service:Layer3Forwarding:1";
      public static string strServiceLANConfigSecurity = "urn:dslforum-org:service:LANConfigSecurity:1";
      public static string strServiceManagementServer = "urn:dslforum-org:service:ManagementServer:1";
      public static string strServiceTime = "urn:dslforum-org:service:Time:1";
      public static string strServiceUserInterface = "urn:dslforum-org:service:UserInterface:1";
      public static string strServiceX_VoIP = "urn:dslforum-org:service:X_VoIP:1";

      public static string strServiceLANHostConfigManagement = "urn:dslforum-org:service:LANHostConfigManagement:1";
      public static string strServiceLANEthernetInterfaceConfig = "urn:dslforum-org:service:LANEthernetInterfaceConfig:1";
      public static string strServiceLANUSBInterfaceConfig = "urn:dslforum-org:service:LANUSBInterfaceConfig:1";
      public static string strServiceWLANConfiguration = "urn:dslforum-org:service:WLANConfiguration:1";
      public static string strServiceHost = "urn:dslforum-org:service:Hosts:1";

      public static string strServiceWANCommonInterfaceConfig = "urn:dslforum-org:service:WANCommonInterfaceConfig:1";
      public static string strServiceWANDSLInterfaceConfig = "urn:dslforum-org:service:WANDSLInterfaceConfig:1";
      public static string strServiceWANDSLConnectionManagement = "urn:dslforum-org:service:WANDSLConnectionManagement:1";
      public static string strServiceWANDSLDiagnostics = "urn:dslforum-org:service:WANDSLDiagnostics:1";
      public static string strServiceWANDSLLinkConfig = "urn:dslforum-org:service:WANDSLLinkConfig:1";
      public static string strServiceWANEthernetLinkConfig = "urn:dslforum-org:service:WANEthernetLinkConfig:1";
      public static string strServiceWANPPPConnection = "urn:dslforum-org:service:WANPPPConnection:1";
      public static string strServiceX_WANDeviceConfig = "urn:dslforum-org:service:X_WANDeviceConfig:1";
      /// <summary>
      /// This is the only URN whose proxy is built with the transport passed by ref.
      /// </summary>
      public static string strDeviceTOTR064_I2V2_Methods = "urn:dslforum-org:service:RPC:1";
      #endregion
      
      #region IDisposable Members

      /// <summary>
      /// The field is cleared before the transport is disposed, so a second Dispose finds null and
      /// does nothing. After this, every Set and Get method below returns false.
      /// </summary>
      protected void Dispose( [MarshalAs(UnmanagedType.U1)] bool A_0 )
      {
         // Nothing is released when A_0 is false.
         if (A_0)
         {
            CHTTPSOAPWebProxy soapproxy = this.m_phttpsoapproxy; 
            m_phttpsoapproxy = null;

            if ( null != soapproxy )
            {
               // Proxies built earlier received the transport reference itself, so CRPCMethods
               // instances keep pointing at this disposed transport even though the field is now
               // null.
               soapproxy.Dispose();
            }
         }
      }
      public void Dispose()
      {
         this.Dispose(true);
         GC.SuppressFinalize(this);
      }
      #endregion
      #region CreateServices 

      /// <summary>
      /// Builds proxies only for the services whose URN occurs in m_pstrServiceList, and stores
      /// them in the field that GetServices returns. A null service list throws on the first
      /// IndexOf call. The return value is always 0.
      /// </summary>
      public int createServices()
      {
         // create the StringCollection 
         m_pstrColServices = new StringCollection(); 
         // The insert order fixes the order of the proxies in the result list, because the loop
         // below walks this collection by index.
         m_pstrColServices.Insert( 0, strServiceDeviceInfo ); 
         m_pstrColServices.Insert( 1, strServiceDeviceConfig ); 
         m_pstrColServices.Insert( 2, strServiceLayer3Forwarding ); 
         m_pstrColServices.Insert( 3, strServiceLANConfigSecurity ); 
         m_pstrColServices.Insert( 4, strServiceManagementServer ); 
         m_pstrColServices.Insert( 5, strServiceTime ); 
         m_pstrColServices.Insert( 6, strServiceUserInterface ); 
         m_pstrColServices.Insert( 7, strServiceX_VoIP ); 
         m_pstrColServices.Insert( 8, strServiceLANHostConfigManagement ); 
         m_pstrColServices.Insert( 9, strServiceLANEthernetInterfaceConfig ); 
         m_pstrColServices.Insert( 10, strServiceLANUSBInterfaceConfig ); 
         m_pstrColServices.Insert( 11, strServiceWLANConfiguration ); 
         m_pstrColServices.Insert( 12, strServiceHost ); 
         m_pstrColServices.Insert( 13, strServiceWANCommonInterfaceConfig ); 
         m_pstrColServices.Insert( 14, strServiceWANDSLInterfaceConfig ); 
         m_pstrColServices.Insert( 15, strServiceWANDSLConnectionManagement ); 
         m_pstrColServices.Insert( 16, strServiceWANDSLDiagnostics ); 
         m_pstrColServices.Insert( 17, strServiceWANDSLLinkConfig ); 
         m_pstrColServices.Insert( 18, strServiceWANEthernetLinkConfig ); 
         m_pstrColServices.Insert( 19, strServiceWANPPPConnection ); 
         m_pstrColServices.Insert( 20, strServiceX_WANDeviceConfig ); 
         // Each index equals the current Count, so every Insert appends; the 22 entries give 22
         // loop passes below.
         m_pstrColServices.Insert( 21, strDeviceTOTR064_I2V2_Methods ); 

         // A new list replaces the old one on each call, so proxies from an earlier call are no
         // longer reachable through GetServices.
         list = new ArrayList();
         // Count is read on each pass, but nothing changes the collection inside the loop.
         for ( int i = 0; i < m_pstrColServices.Count; i++ )
         {
            // Get the string from the stringcollection...
            string pstrServiceType = m_pstrColServices[i]; 
            // now find out we need the string, if so get the ControlURL of this service ... 
            int indexofServiceType = m_pstrServiceList.IndexOf ( pstrServiceType, 0 );  
            // IndexOf returns -1 when the URN is absent, so services the router does not list get
            // no proxy.
            if ( -1 != indexofServiceType ) 
            {
               // The control URL is taken from the first <controlURL> element found at or after
               // the URN's position, so the description must place each URN before its own control
               // URL.
               string strcontrolURLType = "<controlURL>" ;  
               // For example, if the URN starts at 100 and the next "<controlURL>" starts at 180,
               // the URL begins at 180 + 12 = 192, just past the tag.
               int  startcontrolURL = m_pstrServiceList.IndexOf ( strcontrolURLType, indexofServiceType  ) + strcontrolURLType.Length ;  
               // Continuing the example, if "</controlURL>" starts at 201, the length is 201 - 192
               // = 9, so Substring returns the nine characters between the tags.
               int lengthofURL = m_pstrServiceList.IndexOf ("</controlURL>", startcontrolURL ) - startcontrolURL ; 
               // This text, without the tags, is what the proxy receives as its control URL.
               string pstrControlURL  = m_pstrServiceList.Substring( startcontrolURL , lengthofURL ) ; 

               // The return value is ignored here, because every URN in the collection has a
               // matching branch in the factory.
               int ret = ServiceFactory2List( list , pstrServiceType , pstrControlURL  )  ; 
            }
         }  

         // Success is reported no matter how many proxies were built, including none.
         return 0; 
      }
      #endregion

      /// <summary>
      /// Returns null until createServices has run.
      /// </summary>
      public ArrayList GetServices()
      {
         // The same ArrayList instance is returned on every call, so changes one caller makes to
         // it are visible to later callers until createServices replaces it.
         return list;
      }
      #region ResetConfigurationSessionID
      /// <summary>
      /// Forwards to the transport. After Dispose it does nothing.
      /// </summary>
      public void ResetConfigurationSessionID()
      {
         // The reset goes through the shared transport, so it affects every proxy that uses it.
         CHTTPSOAPWebProxy soapproxy = this.m_phttpsoapproxy; 
         if (null != soapproxy )
         {
            soapproxy.ResetConfigurationSessionID(); 
         } 
      }
      #endregion

      #region GetAllServices

      /// <summary>
      /// Creates one proxy for every known service, whether or not the router lists it, each with
      /// an empty control URL. The result goes into a local list, so the field that GetServices
      /// returns is left unchanged.
      /// </summary>
      public ArrayList GetCreateAllGetServices()
      {
         // create the StringCollection 
         m_pstrColServices = new StringCollection(); 
         // This also replaces the m_pstrColServices that createServices built, though with the
         // same 22 URNs in the same order.
         m_pstrColServices.Insert( 0, strServiceDeviceInfo ); 
         m_pstrColServices.Insert( 1, strServiceDeviceConfig ); 
         m_pstrColServices.Insert( 2, strServiceLayer3Forwarding ); 
         m_pstrColServices.Insert( 3, strServiceLANConfigSecurity ); 
         m_pstrColServices.Insert( 4, strServiceManagementServer ); 
         m_pstrColServices.Insert( 5, strServiceTime ); 
         m_pstrColServices.Insert( 6, strServiceUserInterface ); 
         m_pstrColServices.Insert( 7, strServiceX_VoIP ); 
         m_pstrColServices.Insert( 8, strServiceLANHostConfigManagement ); 
         m_pstrColServices.Insert( 9, strServiceLANEthernetInterfaceConfig ); 
         m_pstrColServices.Insert( 10, strServiceLANUSBInterfaceConfig ); 
         m_pstrColServices.Insert( 11, strServiceWLANConfiguration ); 
         m_pstrColServices.Insert( 12, strServiceHost ); 
         m_pstrColServices.Insert( 13, strServiceWANCommonInterfaceConfig ); 
         m_pstrColServices.Insert( 14, strServiceWANDSLInterfaceConfig ); 
         m_pstrColServices.Insert( 15, strServiceWANDSLConnectionManagement ); 
         m_pstrColServices.Insert( 16, strServiceWANDSLDiagnostics ); 
         m_pstrColServices.Insert( 17, strServiceWANDSLLinkConfig ); 
         m_pstrColServices.Insert( 18, strServiceWANEthernetLinkConfig ); 
         m_pstrColServices.Insert( 19, strServiceWANPPPConnection ); 
         m_pstrColServices.Insert( 20, strServiceX_WANDeviceConfig ); 
         m_pstrColServices.Insert( 21, strDeviceTOTR064_I2V2_Methods ); 

         int i;
         ArrayList list = new ArrayList();
         string pstrServiceType;
         // An empty string, not null, is passed as the control URL to every proxy.
         string pstrControlURL = "";

         // Every URN in the collection matches a branch in ServiceFactory2List, so the result
         // always holds 22 proxies, one per URN, in collection order.
         for ( i = 0; i < m_pstrColServices.Count; i++ )
         {
            // Get the string from the stringcollection...
            pstrServiceType = m_pstrColServices[i]; 
            int ret = ServiceFactory2List( list , pstrServiceType , pstrControlURL  )  ; 
         }  

         // A new list is built on each call, so two calls return two separate sets of proxies.
         return list;  
      } 
      #endregion
      #region ServiceFactory
      /// <summary>
      /// Adds at most one proxy to pList and returns 1 when pstrServiceType equals a known URN
      /// exactly, case included. For any other text, or null, the list is unchanged and 0 is
      /// returned. Each proxy gets the shared transport, which may be null after Dispose.
      /// </summary>
      public int ServiceFactory2List( ArrayList pList, string pstrServiceType, string pstrControlURL )
      {
         // Stays 0 unless a branch matches.
         int bret = 0; 

         // The branches are tried from top to bottom, and at most one runs, since the URNs all
         // differ.
         if ( pstrServiceType == strServiceDeviceInfo)
         {
            // ": : urn:dslforum-org:service:DeviceInfo:1"
            InternetGatewayDevice.DeviceInfo.CDeviceInfo pMyClass = new InternetGatewayDevice.DeviceInfo.CDeviceInfo ( pstrServiceType, pstrControlURL, m_phttpsoapproxy ); 
            // Add returns the new element's index. pList is changed in place, so the caller sees
            // the proxy without using this value.
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
         }
         else if ( pstrServiceType == strServiceDeviceConfig )
         {
            // ": : urn:dslforum-org:service:DeviceConfig:1"
            InternetGatewayDevice.DeviceConfig.CDeviceConfig pMyClass = new InternetGatewayDevice.DeviceConfig.CDeviceConfig ( pstrServiceType, pstrControlURL, m_phttpsoapproxy ); 
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
         }
         else if ( pstrServiceType == strServiceLayer3Forwarding )
         {
            // ": : urn:dslforum-org:service:Layer3Forwarding:1"
            InternetGatewayDevice.Layer3Forwarding.CLayer3Forwarding pMyClass = new InternetGatewayDevice.Layer3Forwarding.CLayer3Forwarding ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
         }
         else if ( pstrServiceType == strServiceLANConfigSecurity )
         {
            // "" : : urn:dslforum-org:service:LANConfigSecurity:1"
             InternetGatewayDevice.LanConfigSecurity.CLanConfigSecurity pMyClass = new InternetGatewayDevice.LanConfigSecurity.CLanConfigSecurity ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
        }
         else if ( pstrServiceType == strServiceManagementServer )
         {
            // "" : : urn:dslforum-org:service:ManagementServer:1"
             InternetGatewayDevice.ManagementServer.CManagementServer pMyClass = new InternetGatewayDevice.ManagementServer.CManagementServer ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
        }
         else if ( pstrServiceType == strServiceTime )
         {
            // "" : : urn:dslforum-org:service:Time:1"
             InternetGatewayDevice.Time.CTime pMyClass = new InternetGatewayDevice.Time.CTime ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
        }
         else if ( pstrServiceType == strServiceUserInterface )
         {
            // "" : : urn:dslforum-org:service:UserInterface:1"
             InternetGatewayDevice.UserInterface.CUserInterface pMyClass = new InternetGatewayDevice.UserInterface.CUserInterface ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
        }
         else if ( pstrServiceType == strServiceX_VoIP )
         {
            // "" : : urn:dslforum-org:service:X_VoIP:1"
            InternetGatewayDevice.X_VoIP.CX_VoIP pMyClass = new InternetGatewayDevice.X_VoIP.CX_VoIP ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
             int i = pList.Add( pMyClass ) ; 
          bret = 1 ;  
         }
         else if ( pstrServiceType == strServiceLANHostConfigManagement )
         {
            // "" : : urn:dslforum-org:service:LANHostConfigManagement:1"
             LANDevice.LANHostConfigManagement.CLANHostConfigManagement pMyClass = new LANDevice.LANHostConfigManagement.CLANHostConfigManagement ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
             int i = pList.Add( pMyClass ) ; 
          bret = 1 ;  
         }
         else if ( pstrServiceType == strServiceLANEthernetInterfaceConfig )
         {
            // "" : : urn:dslforum-org:service:LANEthernetInterfaceConfig:1"
             LANDevice.LANEthernetInterfaceConfig.CLANEthernetInterfaceConfig pMyClass = new LANDevice.LANEthernetInterfaceConfig.CLANEthernetInterfaceConfig ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
             int i = pList.Add( pMyClass ) ; 
          bret = 1 ;  
         }
         else if ( pstrServiceType == strServiceLANUSBInterfaceConfig )
         {
            // "" : : urn:dslforum-org:service:LANUSBInterfaceConfig:1"
             LANDevice.LANUSBInterfaceConfig.CLANUSBInterfaceConfig pMyClass = new LANDevice.LANUSBInterfaceConfig.CLANUSBInterfaceConfig ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
             int i = pList.Add( pMyClass ) ; 
          bret = 1 ;  
         }
         else if ( pstrServiceType == strServiceWLANConfiguration )
         {
            // "" : : urn:dslforum-org:service:WLANConfiguration:1"
             LANDevice.WLANConfiguration.CWLANConfiguration pMyClass = new LANDevice.WLANConfiguration.CWLANConfiguration ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
             int i = pList.Add( pMyClass ) ; 
          bret = 1 ;  
         }
         else if ( pstrServiceType == strServiceHost )
         {
            // "" : : urn:dslforum-org:service:Hosts:1"
            LANDevice.Hosts.CHosts pMyClass = new LANDevice.Hosts.CHosts ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
         }
         else if ( pstrServiceType == strServiceWANCommonInterfaceConfig )
         {
            // "" : : urn:dslforum-org:service:WANCommonInterfaceConfig:1"
            WANDevice.WANCommonInterfaceConfig.CWANCommonInterfaceConfig pMyClass = new WANDevice.WANCommonInterfaceConfig.CWANCommonInterfaceConfig ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
        }
         else if ( pstrServiceType == strServiceWANDSLInterfaceConfig )
         {
            // "" : : urn:dslforum-org:service:WANDSLInterfaceConfig:1"
            WANDevice.WANDSLInterfaceConfig.CWANDSLInterfaceConfig pMyClass = new WANDevice.WANDSLInterfaceConfig.CWANDSLInterfaceConfig ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
         }
         else if ( pstrServiceType == strServiceWANDSLConnectionManagement )
         {
            // "" : : urn:dslforum-org:service:WANDSLConnectionManagement:1"
            WANDevice.WANDSLConnectionManagement.CWANDSLConnectionManagement pMyClass = new WANDevice.WANDSLConnectionManagement.CWANDSLConnectionManagement ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
         }
         else if ( pstrServiceType == strServiceWANDSLDiagnostics )
         {
            // "" : : urn:dslforum-org:service:WANDSLDiagnostics:1"
            WANDevice.WANDSLDiagnostics.CWANDSLDiagnostics pMyClass = new WANDevice.WANDSLDiagnostics.CWANDSLDiagnostics ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
         }
         else if ( pstrServiceType == strServiceWANDSLLinkConfig )
         {
            // "" : : urn:dslforum-org:service:WANDSLLinkConfig:1"
            WANDevice.WANConnectionDevice.WANDSLLinkConfig.CWANDSLLinkConfig pMyClass = new WANDevice.WANConnectionDevice.WANDSLLinkConfig.CWANDSLLinkConfig ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
         }
         else if ( pstrServiceType == strServiceWANEthernetLinkConfig )
         {
            // "" : : urn:dslforum-org:service:WANEthernetLinkConfig:1"
            WANDevice.WANConnectionDevice.WANEthernetLinkConfig.CWANEthernetLinkConfig pMyClass = new WANDevice.WANConnectionDevice.WANEthernetLinkConfig.CWANEthernetLinkConfig ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
         }
         else if ( pstrServiceType == strServiceWANPPPConnection )
         {
            // "" : : urn:dslforum-org:service:WANPPPConnection:1"
            WANDevice.WANConnectionDevice.WANPPPConnection.CWANPPPConnection pMyClass = new WANDevice.WANConnectionDevice.WANPPPConnection.CWANPPPConnection ( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
         }
         else if ( pstrServiceType == strServiceX_WANDeviceConfig )
         {
            // "" : : urn:dslforum-org:service:X_WANDeviceConfig:1"
            InternetGatewayDevice.X_WANDeviceConfig.CX_WANDeviceConfig pMyClass = new InternetGatewayDevice.X_WANDeviceConfig.CX_WANDeviceConfig( pstrServiceType , pstrControlURL , m_phttpsoapproxy); 
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
         }
         else if ( pstrServiceType == strDeviceTOTR064_I2V2_Methods )
         {
            // the RPC service of the i2 routers (parameter tree)
            TOTR064_I2V2_Methods.CRPCMethods pMyClass = new TOTR064_I2V2_Methods.CRPCMethods( pstrServiceType , pstrControlURL , ref m_phttpsoapproxy); 
            int i = pList.Add( pMyClass ) ; 
            bret = 1 ;  
         }

         // 1 when a proxy was added, otherwise 0.
         return bret; 
      }
      #endregion

      #region providetechnicaloptions
      /// <summary>
      /// Passes the credentials and the stored address with port to the transport. Returns false
      /// without a transport, otherwise whatever the transport reports.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public bool SetAuthenticationOptions( [MarshalAs(UnmanagedType.U1)] bool bwithAuthentication , string strUserforAuthentication , string strPwdforAuthentication )
      {
         // Stays false when there is no transport.
         bool success = false;

         CHTTPSOAPWebProxy soapproxy = this.m_phttpsoapproxy; 
         if (null != soapproxy )
         {
            // Forwards m_pstrIPwPort exactly as the constructor received it, null included.
            success = soapproxy.SetTechnicalOptions( bwithAuthentication, strUserforAuthentication, strPwdforAuthentication , m_pstrIPwPort ); 
         } 

         return success;
      }
      #endregion 

      /// <summary>
      /// The i2 (RPC) routers take only a password; the transport sends its fixed user.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public bool SetAuthenticationOptions( [MarshalAs(UnmanagedType.U1)] bool bwithAuthentication , string strPwdforAuthentication )
      {
         CHTTPSOAPWebProxy soapproxy = this.m_phttpsoapproxy; 
         // && short-circuits, so with no transport SetTechnicalOptions is never called and false
         // is returned.
         return null != soapproxy && soapproxy.SetTechnicalOptions( bwithAuthentication, strPwdforAuthentication, m_pstrIPwPort ); 
      }

      #region GetDllVersion
      /// <summary>
      /// Fixed values. Nothing is read from the assembly.
      /// </summary>
      public void GetDllVersion( ref string strdllVersion , ref string strBuild ) 
      {
         // Both ref arguments are overwritten, whatever they held on entry.
         strdllVersion = "1.0.1.0"; 
         strBuild = "Internal"; 
      }
      #endregion

      #region SetSecurityOptions
      /// <summary>
      /// Returns false once the transport has been disposed.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public bool SetSecurityOptions( [MarshalAs(UnmanagedType.U1)] bool bwithhttps , string strSecurityPort ) 
      {
         // Stays false without a transport; otherwise it becomes what the transport's
         // SetSecurityOptions returns.
         bool success = false;

         CHTTPSOAPWebProxy soapproxy = this.m_phttpsoapproxy; 
         if (null != soapproxy )
         {
            // bwithhttps and strSecurityPort go to the transport unchanged; no port parsing or
            // checking happens here.
            success = soapproxy.SetSecurityOptions( bwithhttps, strSecurityPort);
         } 

         return success;
      }
      #endregion

      #region GetRouterCertificate
      /// <summary>
      /// The certificate comes back through the ref argument. Without a transport the argument is
      /// left as passed in, and the method returns false.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public bool GetRouterCertificate( ref CRouterCertificate pCRouterCertificate ) 
      {
         bool success = false;

         CHTTPSOAPWebProxy soapproxy = this.m_phttpsoapproxy; 
         if (null != soapproxy )
         {
            // The ref is passed on, so the transport can replace the caller's object directly.
            success = soapproxy.GetRouterCertificate(ref pCRouterCertificate );
         } 

         return success;
      }
//-------------------------------------HANDLE-------------------------------------
      [return: MarshalAs(UnmanagedType.U1)]
      public bool Set_Break_Handle( System.Threading.ManualResetEvent heventBreak )
      {
         // Assigned on both branches before the return.
         bool bRet ;
         CHTTPSOAPWebProxy soapproxy = this.m_phttpsoapproxy; 
         if (null != soapproxy )
         {
            // The event is handed to the transport, which uses it as the cancellation handle for
            // its requests.
            bRet = soapproxy.Set_Break_Handle( heventBreak );            
         }
         else
         {
            // Without a transport the event is not stored anywhere, and false tells the caller so.
            bRet = false;
         }
         return bRet; 

      }
      #endregion
   }
}
