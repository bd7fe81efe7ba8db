/*
 * Builds an ErrorCodeDataContainer for an error code by reading its entries from the language
 * resource manager. Each key is the enum name of the code plus a fixed tail, so ErrorCode.L9310
 * with the state-image tail is looked up as "L9310_ErrorStateImage". The image and state entries
 * are read from the PageResult resources as integers and mapped to enum values. The solution
 * header, text and details come from the PageSolution resources. GenerateDataHybrid runs the same
 * steps, but maps L0000 and W0000 to H0000 and, when an additional code is given, reads some
 * entries under fixed H0010 keys.
 */
using System;
using System.Windows.Documents;
using System.Windows.Resources;
using ObmeRia.MView.Helper;
using WizAccessErrorNS.NavigBottom;
using WizAccessErrorNS.Shared.View.Helper;
using WizAccessErrorNS.Shared.MView;

namespace WizAccessErrorNS.Shared.View.Helper
{
    /// <summary>
    /// This class is used to generate <see cref="ErrorCodeDataContainer"/>. Format has to be the same as xaml for easy string IDs.
    /// </summary>
    internal class ErrorCodeDataGenerator
    {
        /// <summary>
        /// Suffixes appended to the code name to form resource keys; they must match the keys
        /// defined in the resource dictionaries.
        /// </summary>
        private const string _errorMessageTail = "_ErrorMessage";
        private const string _errorMessageImageTail = "_ErrorMessageImage";
        private const string _errorStateImageTail = "_ErrorStateImage";
        private const string _accessErrorControlStateTail = "_AccessErrorControlState";
        private const string _solutionHeaderTail = "_SolutionHeader";
        private const string _solutionTextTail = "_SolutionText";
        private const string _solutionImageTail = "_SolutionImage";
        private const string _solutionDetailsTail = "_SolutionDetails";

        /// <summary>
        /// This function is used to generate the ErrorCodeData
        /// </summary>
        /// <param name="code">ErrorCode</param>
        /// <param name="wlan">wlan</param>
        /// <param name="strRouterModel">modelname of the Modem</param>
        /// <param name="strRouterModelLastConnectionError">Lastconnectionerror</param>
        /// <param name="strWLANProfileName">Name of the WLAN Profile</param>
        /// <param name="strRouterModelLastAuthErrorInfo">Information about the last authentication error</param>
        /// <returns>ErrorCodeDataContainer</returns>
        internal static ErrorCodeDataContainer GenerateData(ErrorCode code, 
                                                   bool wlan,
                                                   string strRouterModel,
                                                   string strRouterModelLastConnectionError,
                                                   string strWLANProfileName,
                                                   string strRouterModelLastAuthErrorInfo)
        {
            ErrorCodeDataContainer data = new ErrorCodeDataContainer(code);
            int? ID;
            // Resource manager taken from the static view-model factory; every lookup below goes
            // through it, together with the current page ID.
            LanguageResourceManager<WizAccessErrorResourceContainer> lrm = WizAccessErrorVMStatic.ViewModelFactory.LanguageResourceManager;

            #region ERROR STATE IMAGE
            // The image, control-state and message entries are read for the PageResult page; ID is
            // switched to PageSolution further down.
            ID = (int)PageIDWizAccessError.PageResult;
            string errorStateImageID = code + _errorStateImageTail;
            // The entry is unboxed to int, so a null or non-integer entry throws here rather than
            // reaching the checks below.
            int errorStateImage = (int)lrm.GetRDEntry(ID, errorStateImageID);
            // Only 0 (OK) and 1 (Problem) are accepted; any other number raises
            // NotSupportedException.
            if (errorStateImage == 0) data.ErrorStateImage = ErrorStateImage.OK;
            else if (errorStateImage == 1) data.ErrorStateImage = ErrorStateImage.Problem;
            else throw new NotSupportedException("the value for the errorStateImage is not supported");
            #endregion ERROR STATE IMAGE

            #region ACCESS ERROR CONTROL STATE
            string accessErrorControlStateID = code + _accessErrorControlStateTail;
            int accessErrorControlState = (int)lrm.GetRDEntry(ID,accessErrorControlStateID);
            // Numeric table: 0 HardwareError, 1 Inet, 2 NoRouterNoInet, 3 RouterErrorNoInet, 4
            // RouterOKNoInet, 5 RASNotConnectedNoInet, 6 RouterProblem_InetOK_Second_Inet_failed.
            // Values outside 0-6 throw, so the resource values must follow this numbering.
            if( accessErrorControlState == 0) data.AccessErrorControlState=AECState.HardwareError;
            else if (accessErrorControlState == 1) data.AccessErrorControlState = AECState.Inet;
            else if (accessErrorControlState == 2) data.AccessErrorControlState = AECState.NoRouterNoInet;
            else if (accessErrorControlState == 3) data.AccessErrorControlState = AECState.RouterErrorNoInet;
            else if (accessErrorControlState == 4) data.AccessErrorControlState = AECState.RouterOKNoInet;
            else if (accessErrorControlState == 5) data.AccessErrorControlState = AECState.RASNotConnectedNoInet;
            else if (accessErrorControlState == 6) data.AccessErrorControlState = AECState.RouterProblem_InetOK_Second_Inet_failed;
            else throw new NotSupportedException("the value for the accessErrorControlState is not supported");
            #endregion ACCESS ERROR CONTROL STATE

            #region ERROR MESSAGE IMAGE
            string errorMessageImageID = code + _errorMessageImageTail;
            int image = (int)lrm.GetRDEntry(ID, errorMessageImageID);
            // These are two separate ifs rather than a chain; a value other than 0 or 1 throws
            // nothing and leaves ErrorMessageImage at its default value.
            if (image == 0) data.ErrorMessageImage = ErrorMessageImage.X;
            if (image == 1) data.ErrorMessageImage = ErrorMessageImage.ExclamationMark;
            #endregion ERROR MESSAGE IMAGE
            
            #region ERROR MESSAGE & ERROR CODE
            string errorMessageID = code + _errorMessageTail;
            // The "as" cast yields null when the entry is not a string.
            data.ErrorMessage = lrm.GetRDEntry(ID, errorMessageID) as string;
            #endregion ERROR MESSAGE & ERROR CODE

            #region SOLUTION STRING PART
            // From here on, lookups use the PageSolution page ID.
            ID = (int)PageIDWizAccessError.PageSolution;
            string solutionHeaderID = code + _solutionHeaderTail;
            data.SolutionHeader = lrm.GetRDEntry(ID, solutionHeaderID) as string;
            string solutionTextID = code + _solutionTextTail;
            data.SolutionText = lrm.GetRDEntry(ID, solutionTextID) as string;
            // For L9310 and W8310 the router model is appended after a space, followed by a
            // period. For example, text "abc" and model "R1" give "abc R1.", and a null model
            // gives "abc .".
            if (code == ErrorCode.L9310 || code == ErrorCode.W8310)
            {
                data.SolutionText = data.SolutionText + " " + strRouterModel + ".";
            }
            string solutionImageID = code + _solutionImageTail;
            // Read and unboxed like the other integer entries, so a non-integer entry throws here
            // too.
            int solutionImage = (int)lrm.GetRDEntry(ID, solutionImageID);
            #endregion SOLUTION STRING PART

            #region SOLUTION FLOWDOCUMENT PART
            string solutionDetailsID = code + _solutionDetailsTail;
            // The model and profile name are copied for every code, whatever the branches below
            // decide.
            data.Routermodel = strRouterModel;
            data.WLANProfileName = strWLANProfileName;
            if (ErrorCode.L9421 == data.ErrorCode ||
                ErrorCode.L9422 == data.ErrorCode ||
                ErrorCode.L9423 == data.ErrorCode ||
                ErrorCode.W8421 == data.ErrorCode ||
                ErrorCode.W8422 == data.ErrorCode ||
                ErrorCode.W8423 == data.ErrorCode )
            {
                // The auth info is stored only for L9421-L9423 and W8421-W8423, and only when it
                // is non-empty; otherwise RouterLastAuthErrorInfo stays null.
                if( strRouterModelLastAuthErrorInfo != null && !strRouterModelLastAuthErrorInfo.Equals( string.Empty ) )
                {
                    data.RouterLastAuthErrorInfo = strRouterModelLastAuthErrorInfo;
                }
            }
            // For L9420 and W8420, the details come from the passed connection-error string,
            // wrapped in a one-paragraph FlowDocument, instead of from the resources.
            if (ErrorCode.L9420 == data.ErrorCode ||
                ErrorCode.W8420 == data.ErrorCode)
            {
                data.RouterLastConnectionError = strRouterModelLastConnectionError;
                data.SolutionDetails = new FlowDocument(new Paragraph(new Run(strRouterModelLastConnectionError)));
            }
            else
            {
                // Every other code takes its details from the PageSolution resources; an entry
                // that is not a FlowDocument gives null.
                FlowDocument document = lrm.GetRDEntry(ID, solutionDetailsID) as FlowDocument;
                data.SolutionDetails = document;
            }
            #endregion SOLUTION FLOWDOCUMENT PART
            
            return data;
        }
        /// <summary>
        /// Same pipeline as GenerateData, for a result that also carries a second code in
        /// AddiErrorCode. The differences are the H0000 mapping, the H0010 keys and the extra H
        /// codes in the special-case checks.
        /// </summary>
        internal static ErrorCodeDataContainer GenerateDataHybrid(ErrorCode code,
                                                    ErrorCode addicode,
                                                    bool wlan, 
                                                    string strRouterModel,
                                                    string strRouterModelLastConnectionError,
                                                    string strWLANProfileName,
                                                    string strRouterModelLastAuthErrorInfo)
        {
            ErrorCodeDataContainer data = null;
            // A primary L0000 or W0000 becomes H0000, both in the container and in the local code,
            // so every later key is built from "H0000", for example "H0000_ErrorStateImage".
            if( code == ErrorCode.L0000 || code == ErrorCode.W0000)
            {
                data = new ErrorCodeDataContainer(ErrorCode.H0000);
                code = ErrorCode.H0000;
            }
            else
                data = new ErrorCodeDataContainer(code);
            // Stored unchanged; below it is only compared with L0000 and never used to build a
            // key.
            data.AddiErrorCode = addicode;
 
            int? ID;
            LanguageResourceManager<WizAccessErrorResourceContainer> lrm = WizAccessErrorVMStatic.ViewModelFactory.LanguageResourceManager;

            #region ERROR STATE IMAGE
            ID = (int)PageIDWizAccessError.PageResult;
            string errorStateImageID = code + _errorStateImageTail;
            int errorStateImage = (int)lrm.GetRDEntry(ID, errorStateImageID);
            if (errorStateImage == 0) data.ErrorStateImage = ErrorStateImage.OK;
            else if (errorStateImage == 1) data.ErrorStateImage = ErrorStateImage.Problem;
            else throw new NotSupportedException("the value for the errorStateImage is not supported");
            #endregion ERROR STATE IMAGE

            #region ACCESS ERROR CONTROL STATE
            string accessErrorControlStateID;
            // Only L0000 counts as no additional code. Any other value, W0000 included, reads the
            // control state under the fixed key "H0010_AccessErrorControlState" instead of the
            // code's own key.
            if (addicode != ErrorCode.L0000)
                accessErrorControlStateID = "H0010" + _accessErrorControlStateTail;
            else
                accessErrorControlStateID = code + _accessErrorControlStateTail;
            // Same 0-6 mapping and exception as in GenerateData.
            int accessErrorControlState = (int)lrm.GetRDEntry(ID, accessErrorControlStateID);
            if (accessErrorControlState == 0) data.AccessErrorControlState = AECState.HardwareError;
            else if (accessErrorControlState == 1) data.AccessErrorControlState = AECState.Inet;
            else if (accessErrorControlState == 2) data.AccessErrorControlState = AECState.NoRouterNoInet;
            else if (accessErrorControlState == 3) data.AccessErrorControlState = AECState.RouterErrorNoInet;
            else if (accessErrorControlState == 4) data.AccessErrorControlState = AECState.RouterOKNoInet;
            else if (accessErrorControlState == 5) data.AccessErrorControlState = AECState.RASNotConnectedNoInet;
            else if (accessErrorControlState == 6) data.AccessErrorControlState = AECState.RouterProblem_InetOK_Second_Inet_failed;
            else throw new NotSupportedException("the value for the accessErrorControlState is not supported");
            #endregion ACCESS ERROR CONTROL STATE

            #region ERROR MESSAGE IMAGE
            string errorMessageImageID = code + _errorMessageImageTail;
            int image = (int)lrm.GetRDEntry(ID, errorMessageImageID);
            // As in GenerateData, only 0 and 1 set the image; other values keep the default.
            if (image == 0) data.ErrorMessageImage = ErrorMessageImage.X;
            if (image == 1) data.ErrorMessageImage = ErrorMessageImage.ExclamationMark;
            #endregion ERROR MESSAGE IMAGE

            #region ERROR MESSAGE & ERROR CODE

            string errorMessageID = code + _errorMessageTail;
            data.ErrorMessage = lrm.GetRDEntry(ID, errorMessageID) as string;
            #endregion ERROR MESSAGE & ERROR CODE

            #region SOLUTION STRING PART
            ID = (int)PageIDWizAccessError.PageSolution;
            string solutionHeaderID;
            string solutionTextID;
            // Header and text follow the same rule as the control state: an additional code other
            // than L0000 switches both to the H0010 keys, while the image and details keys still
            // use code.
            if (addicode != ErrorCode.L0000)
            {
                solutionHeaderID = "H0010" + _solutionHeaderTail;
                solutionTextID = "H0010" + _solutionTextTail;
            }
            else
            {
                solutionHeaderID = code + _solutionHeaderTail;
                solutionTextID = code + _solutionTextTail;
            }
            data.SolutionHeader = lrm.GetRDEntry(ID, solutionHeaderID) as string;
            data.SolutionText = lrm.GetRDEntry(ID, solutionTextID) as string;
            // Unlike GenerateData, no period is appended for L9310 and W8310, so "abc" and "R1"
            // give "abc R1". H9310 instead gets " (H9310)." after the model.
            if (code == ErrorCode.L9310 || code == ErrorCode.W8310)
            {
                data.SolutionText = data.SolutionText + " " + strRouterModel;
            }
            if (code == ErrorCode.H9310)
            {
                data.SolutionText = data.SolutionText + " " + strRouterModel + " (H9310).";
            }
            string solutionImageID = code + _solutionImageTail;
            int solutionImage = (int)lrm.GetRDEntry(ID, solutionImageID);
            #endregion SOLUTION STRING PART

            #region SOLUTION FLOWDOCUMENT PART
            string solutionDetailsID = code + _solutionDetailsTail;
            data.Routermodel          = strRouterModel;
            data.WLANProfileName      = strWLANProfileName;
            // The hybrid variant adds H9421-H9423 to the auth-info codes and H9420 to the
            // connection-error codes below. Both checks use data.ErrorCode, which is H0000 after
            // the remap.
            if (ErrorCode.L9421 == data.ErrorCode ||
                ErrorCode.L9422 == data.ErrorCode ||
                ErrorCode.L9423 == data.ErrorCode ||
                ErrorCode.W8421 == data.ErrorCode ||
                ErrorCode.W8422 == data.ErrorCode ||
                ErrorCode.W8423 == data.ErrorCode ||
                ErrorCode.H9421 == data.ErrorCode ||
                ErrorCode.H9422 == data.ErrorCode ||
                ErrorCode.H9423 == data.ErrorCode )
            {
                if(strRouterModelLastAuthErrorInfo != null && !strRouterModelLastAuthErrorInfo.Equals(string.Empty))
                {
                    data.RouterLastAuthErrorInfo = strRouterModelLastAuthErrorInfo;
                }
            }
            if (ErrorCode.L9420 == data.ErrorCode ||
                ErrorCode.W8420 == data.ErrorCode ||
                ErrorCode.H9420 == data.ErrorCode)
            {
                data.RouterLastConnectionError = strRouterModelLastConnectionError;
                data.SolutionDetails = new FlowDocument(new Paragraph(new Run(strRouterModelLastConnectionError)));
            }
            else
            {
                FlowDocument document = lrm.GetRDEntry(ID, solutionDetailsID) as FlowDocument;
                data.SolutionDetails = document;
            } 
            #endregion SOLUTION FLOWDOCUMENT PART

            return data;
        }
    }
}
