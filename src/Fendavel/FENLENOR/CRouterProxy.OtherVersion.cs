using System;
using System.Collections;
// Namespace des Assemblies mit noetigen Strukturen
using FENLENOR.TOTR064_I2V2_Methods;

namespace FENLENOR
{
    /// <summary>
    /// CRouterProxy
    /// </summary>
    public sealed class CRouterProxy : IDisposable
    {
        public CHTTPSOAPWebProxy m_phttpsoapproxy;
        public System.Collections.Specialized.StringCollection m_pstrColServices;
        public string m_pstrServiceList;
        public string m_pstrIPwPort;
        private ArrayList dlServices;

        /// <summary>
        /// CRouterProxy construktor
        /// </summary>
        /// <param name="pstrServiceList"></param>
        /// <param name="pstrIPwPort"></param>
        public CRouterProxy(string pstrServiceList, string pstrIPwPort)
        {
            m_pstrServiceList = pstrServiceList;
            m_pstrIPwPort = pstrIPwPort;
            m_phttpsoapproxy = new CHTTPSOAPWebProxy();
        } // CRouterProxy(string pstrServiceList, string pstrIPwPort)

        public static string strDeviceTOTR064_I2V2_Methods = "urn:dslforum-org:service:RPC:1";

        private void ReleaseAllocatedObjects()
        {
            // The CHTTPSOAPWebProxy needs to be disposed
            CHTTPSOAPWebProxy phttpsoapproxy = m_phttpsoapproxy;

            // set it nothing here!
            m_phttpsoapproxy = null;

            //dispose phttpsoapproxy here
            if (null != phttpsoapproxy)
            {
                phttpsoapproxy.Dispose();
            }
        } // private void ReleaseAllocatedObjects()

        /// <summary>
        /// createServices
        /// </summary>
        /// <returns></returns>
        public int createServices()
        {
            m_pstrColServices = new System.Collections.Specialized.StringCollection();

            // unterstuetze Services setzen
            m_pstrColServices.Insert(0, strDeviceTOTR064_I2V2_Methods);

            dlServices = new ArrayList();

            int i = 0;

            for (; i < m_pstrColServices.Count; i++)
            {
                Int32 indStart, indEnd;

                String strServiceType;

                strServiceType = m_pstrColServices[i];

                int index = m_pstrServiceList.IndexOf(strServiceType, 0);

                if (index != -1)
                {
                    String strsearch = "<controlURL>";

                    // start controlURL after the controlURL-tag
                    indStart = m_pstrServiceList.IndexOf(strsearch, index) + strsearch.Length;

                    // tag-end
                    indEnd = m_pstrServiceList.IndexOf("</controlURL>", indStart) - indStart;

                    String strControlURL;

                    strControlURL = m_pstrServiceList.Substring(indStart, indEnd);

                    int lError = ServiceFactory2List(dlServices, strServiceType, strControlURL);
                }
            }
            
           return 0;
        } // public int createServices()

        /// <summary>
        /// GetServices
        /// </summary>
        /// <returns></returns>
        public ArrayList GetServices()
        {
            return dlServices;
        }

        /// <summary>
        /// GetCreateAllGetServices
        /// </summary>
        /// <returns></returns>
        public ArrayList GetCreateAllGetServices()
        {
            string strControlURL = null;

            m_pstrColServices = new System.Collections.Specialized.StringCollection();

            // unterstuetze Services setzen
            m_pstrColServices.Insert(0, strDeviceTOTR064_I2V2_Methods);

            int i;

            ArrayList dlstrServices = new ArrayList();

            for (i = 0; i < m_pstrColServices.Count; i++)
            {
                string strServiceType=m_pstrColServices[i];
                int lError = ServiceFactory2List(dlstrServices,strServiceType, strControlURL);
            }
            return dlstrServices;
        }

        /// <summary>
        /// ServiceFactory2List
        /// </summary>
        /// <param name="pList"></param>
        /// <param name="pstrServiceType"></param>
        /// <param name="pstrControlURL"></param>
        /// <returns></returns>
        public int ServiceFactory2List(ArrayList pList, string pstrServiceType, string pstrControlURL)
        {
            int lError = 0;

            if (pstrServiceType == strDeviceTOTR064_I2V2_Methods)
            {
                // create the RPC-Service
                CRPCMethods camRPCServices = new CRPCMethods(pstrServiceType, pstrControlURL, ref m_phttpsoapproxy);

                // hier extra abspeichern
                pList.Add(camRPCServices);
                lError = 1; ;
            }
            return lError;
        } // public int ServiceFactory2List([System.Runtime.InteropServices.In] ArrayList pList, [System.Runtime.InteropServices.In] string pstrServiceType, [System.Runtime.InteropServices.In] string pstrControlURL) 

        /// <summary>
        /// -- gibt den Handle für die Verbindung mit HTTPSAuthentication
        /// </summary>
        /// <param name="bwithAuthentication"></param>
        /// <param name="strPwdforAuthentication"></param>
        /// <returns></returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public Boolean SetAuthenticationOptions([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bwithAuthentication, string strPwdforAuthentication)
        {
            CHTTPSOAPWebProxy pHTTPSOAPWebProxy;

            bool retValue = false;

            pHTTPSOAPWebProxy = this.m_phttpsoapproxy;
            if (null != pHTTPSOAPWebProxy)
            {
                // Authenfizierungsoptionen setzen
                retValue = pHTTPSOAPWebProxy.SetTechnicalOptions(bwithAuthentication, strPwdforAuthentication, m_pstrIPwPort);
            }
            // go to CRouter.Proxy with the handle to the WebService Device
            return retValue;
        } // public Boolean SetAuthenticationOptions(bool bwithAuthentication, string strPwdforAuthentication)  
 
        public void GetDllVersion(ref string strdllVersion, ref string strBuild)
        {
            // ggf version des Codes
            strdllVersion = "FENLENOR.dll";
            strBuild = "Version xx.yy.zzzz"; // uint(Version)uint(Build)uint(Revision)
        } // public void GetDllVersion(ref string strdllVersion, ref string strBuild)


        /// <summary>
        /// ergibt im Fehlerfall false
        /// </summary>
        /// <param name="bwithhttps"></param>
        /// <param name="strSecurityPort"></param>
        /// <returns></returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public Boolean SetSecurityOptions([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bwithhttps, string strSecurityPort)
        // Port brauchen wir nur, falls überhaupt https requestet wird, Verbindung ohne Zertifizierung
        {
            CHTTPSOAPWebProxy pHTTPSOAPWebProxy;

            bool retValue = false;

            pHTTPSOAPWebProxy = this.m_phttpsoapproxy;
            if (null != pHTTPSOAPWebProxy)
            {
                // Setzen an alle Services weiterreichen
                retValue = pHTTPSOAPWebProxy.SetSecurityOptions(bwithhttps, strSecurityPort);

                
            }
            return retValue;
        } // public Boolean SetSecurityOptions(bool bwithhttps, string strSecurityPort)

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public Boolean GetRouterCertificate(ref CRouterCertificate pCRouterCertificate)
        {
            CHTTPSOAPWebProxy pHTTPSOAPWebProxy;
            bool retValue = false;

            pHTTPSOAPWebProxy = this.m_phttpsoapproxy;
            if (null != pHTTPSOAPWebProxy)
            {
                retValue = pHTTPSOAPWebProxy.GetRouterCertificate(ref pCRouterCertificate);
            }
            return retValue;
        } // public Boolean GetRouterCertificate(CRouterCertificate pCRouterCertificate)

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public Boolean Set_Break_Handle(System.Threading.ManualResetEvent heventBreak)
        {
            Boolean boolretvalue;

            CHTTPSOAPWebProxy pHTTPSOAPWebProxy = this.m_phttpsoapproxy;
            if (null != pHTTPSOAPWebProxy)
            {
                boolretvalue = pHTTPSOAPWebProxy.Set_Break_Handle(heventBreak);
            }
            else
                boolretvalue = false;

            return boolretvalue;
        } // public Boolean Set_Break_Handle(ManualResetEvent heventBreak)

        #region public Methods of IDisposable
        protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseAllocatedObjects();
            }
        } // protected void Dispose(bool disposing)

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        } // public void Dispose()
        #endregion
    } // public sealed class CRouterProxy : IDisposable


} // namespace FENLENOR
