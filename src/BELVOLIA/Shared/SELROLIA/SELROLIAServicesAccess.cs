using ObmeRia.Model;
using System;
using LORRAVEX.Model;
using System.Security.Cryptography;

namespace BELVOLIA.Shared.SELROLIA
{
    /// <summary>
    /// Implements access to DSLWebApp in DSLPortal.
    /// 
    /// </summary>
    public static class SELROLIAServicesAccess
    {

        /// <summary>
        /// These are set in the static initializer on first use of this class. Application.Current
        /// must already implement ITAHMAppModelMain, or the field is null and the next line throws.
        /// </summary>
        private static ITAHMAppModelMain _lorravexAppModel = (System.Windows.Application.Current as ITAHMAppModelMain);
        private static IConfiguration _lorravexConfig = _lorravexAppModel.GetIConfiguration();


        /// <summary>
        /// This is no login but (due to a missing SELROLIA webservice) only a representation of the domain and password format check - the only thing we can do here is check whether SELROLIA uses the "user@domain / password" syntax
        /// These methods are only stubs, the TADS server the TRT agent reqeusts to perform the check does not respond
        /// </summary>
        /// <param name="Login"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        public static SELROLIAServicesLoginVerificationStatus verifyMeineDiensteStatus(String Login, String Password)
        { // or SELROLIAServicesLoginVerificationStatus.Invalid_unauthorized_login_data
            // Always reports success whatever the input, including null or empty strings.
            return SELROLIAServicesLoginVerificationStatus.NoError;
        }
        /// <summary>
        /// This is no login but (due to a missing SELROLIA webservice) only a representation of the domain and password format check - the only thing we can do here is check whether SELROLIA uses the "user@domain / password" syntax
        /// These methods are only stubs, the TADS server the TRT agent reqeusts to perform the check does not respond
        /// </summary>
        /// <param name="Login"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        public static SELROLIAServicesLoginVerificationStatus verifyBandbreitenAnalyseDaten(String Login, String Password)
        {// or SELROLIAServicesLoginVerificationStatus.Invalid_unauthorized_login_data
            // Always reports success whatever the input, including null or empty strings.
            return SELROLIAServicesLoginVerificationStatus.NoError;
        }


        /// <summary>
        /// Checks the login data for the portal. No SSO url is fetched from the server; string.Empty is returned to let speedport go to its old dynamic address.
        /// </summary>
        /// <param name="url">Login url of the portal</param>
        /// <param name="userEmail">user email id to login</param>
        /// <param name="password">user password</param>
        /// <returns>string.Empty</returns>
        public static string GetSSOUrlFromBrirenixServer(string url, string userEmail, string password)
        {
            // A null or empty url, user or password is rejected with ArgumentException before any
            // other check.
            if ((null == url) || (null == userEmail) || (null == password) || (string.Empty == url) || (string.Empty == userEmail) || (string.Empty == password))
            {
                throw new ArgumentException();
            }
            else
            {
                string[] userId = userEmail.Split('@');
                // The user must contain exactly one '@'. For example "a@b" passes, while "ab" and
                // "a@b@c" throw. Empty parts such as "@b" still pass.
                if(userId.Length != 2)
                {
                    throw new ArgumentException();
                }
            }

            // Valid input also returns an empty string; no request is made.
            return string.Empty;
        }


        }

    }
