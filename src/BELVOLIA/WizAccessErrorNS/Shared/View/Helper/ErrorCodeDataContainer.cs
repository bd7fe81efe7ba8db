using System.Windows.Documents;
using System.Windows.Resources;
using MCommon;
using WizAccessErrorNS.Shared.MView;

namespace WizAccessErrorNS.Shared.View.Helper
{
    /// <summary>
    /// Datacontainer storing all data related to one errorcode generated with <see cref="ErrorCodeDataGenerator"/>
    /// </summary>
    public class ErrorCodeDataContainer
    {
        /// <summary>
        /// State for <see cref="AccessErrorControl"/>
        /// </summary>
        public AECState AccessErrorControlState { get; set; }
        /// <summary>
        /// Logical string representation of the displayed error
        /// </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Wether to display X or !
        /// </summary>
        public ErrorMessageImage ErrorMessageImage { get; set; }
        /// <summary>
        /// Displayed error in Red or Green
        /// </summary>
        public ErrorStateImage ErrorStateImage { get; set; }
        /// <summary>
        /// ErrorCode
        /// </summary>
        public ErrorCode ErrorCode { get; set; }
        /// <summary>
        /// AddiErrorCode gets set when errorcode is hybrid
        /// </summary>
        public ErrorCode AddiErrorCode { get; set; }
        /// <summary>
        /// Logical string representation of the suggested solution to the problem - header
        /// </summary>
        public string SolutionHeader { get; set; }
        /// <summary>
        /// Logical string representation of the suggested solution to the problem - body
        /// </summary>
        public string SolutionText { get; set; }
        /// <summary>
        /// Information about what caused the error, only shown when the user requires more details
        /// </summary>
        public FlowDocument SolutionDetails { get; set; }
        /// <summary>
        /// name of the routermodel
        /// </summary>
        public string Routermodel { get; set; }
        /// <summary>
        /// Lastconnectionerror, required for L9420
        /// </summary>
        public string RouterLastConnectionError { get; set; }
        /// <summary>
        /// Something that happened during the last authentication
        /// </summary>
        public string RouterLastAuthErrorInfo { get; set; }
        /// <summary>
        /// WLANProfile name
        /// </summary>
        public string WLANProfileName { get; set; }
        /// <summary>
        /// Basic Constructor for ErrorCodeDataContainer
        /// </summary>
        /// <param name="code">ErrorCode</param>
        public ErrorCodeDataContainer(ErrorCode code)
        {
            // Only the code is set here; every other property stays null or default until
            // ErrorCodeDataGenerator fills it.
            ErrorCode = code;
        }
    }
}
