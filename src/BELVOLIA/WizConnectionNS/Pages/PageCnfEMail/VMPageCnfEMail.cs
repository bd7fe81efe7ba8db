/*
 * View model for the e-mail page. It holds the bound address, the password bindings and a routed
 * command that forwards to the page logic in VMLPageCnfEMail. Secret, SecretChanged and
 * SecretExists all read or write the one _InOutSecret binding.
 */
using System.Windows;
using System.Windows.Input;
using ObmeRia.View.Helper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using WizConnectionNS.Shared.MView;
using ObmeRia.View.Controls;


namespace WizConnectionNS.Pages.PageCnfEMail {
    public class VMPageCnfEMail : VMPageBaseEx<VMLPageCnfEMail, WizConnectionParameter> {
        public MViewType<string> EMailUser { get; set; }
        public PasswordBoxPlainTextDatabinding PasswordBoxDB { get; set; }

        public PasswordBoxPlainTextDatabinding InOutSecret { get { return _InOutSecret; } set { _InOutSecret = value; } }
		/// <summary>
		/// A non-empty value marks a password as existing and resets the changed flag. Null or ""
		/// marks no password and leaves the changed flag as it was.
		/// </summary>
		public string Secret { 
			get { 
				return _InOutSecret.Passwd.Value; 
			}
			set {
                _InOutSecret.Passwd.Value = value;

                if(value != null && value.Length > 0) {
                    _InOutSecret.ResetPasswordExists (true);
                    _InOutSecret.ExistingPasswdWasChanged.Value = false;
                }
                else {
                    _InOutSecret.ResetPasswordExists (false);
                }
            } 
		}
		public bool SecretChanged { 
			get { 
				return _InOutSecret.ExistingPasswdWasChanged.Value; 
			}
			set {
                _InOutSecret.ExistingPasswdWasChanged.Value = value;
			}
		}

		public bool SecretExists { 
			get {
                return _InOutSecret.PasswordExists.Value.Value;
			} 
		}

        
        /// <summary>
        /// The Secret accessors dereference _InOutSecret, so it is created here. PasswordBoxDB
        /// stays unset until the page logic assigns it in OnSetActive.
        /// </summary>
        public VMPageCnfEMail() {
			EMailUser = new MViewType<string>(string.Empty);
			_InOutSecret = new PasswordBoxPlainTextDatabinding();

            BindingCMDConnectedNewEMailAddr = new CommandBinding (CMDConnectedNewEMailAddr, HandleExecutedConnectedNewEMailAddr);
        }

        /// <summary>
        /// The command is static and shared by all instances, while each instance has its own
        /// CommandBinding to its handler.
        /// </summary>
        public static readonly RoutedCommand CMDConnectedNewEMailAddr = new RoutedCommand ("ConnectedNewEMailAddr", typeof (VMPageCnfEMail));
        public CommandBinding BindingCMDConnectedNewEMailAddr { get; set; }
        /// <summary>
        /// Does nothing until vml has been set.
        /// </summary>
        public void HandleExecutedConnectedNewEMailAddr (object sender, ExecutedRoutedEventArgs e) {
            if (null != vml) {
                vml.OnCMDConnectedNewEMailAddr ();
            }
        }

        private PasswordBoxPlainTextDatabinding _InOutSecret;
	}
}
