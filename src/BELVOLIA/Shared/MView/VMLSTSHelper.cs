using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace BELVOLIA.Shared.MView
{
	
	/// <summary>
	/// Static helper that signs in through single sign-on and opens the returned address in the
	/// default browser. All state is static, so only one login can run at a time; the public entry
	/// point resets the finished flag on each call.
	/// </summary>
	public class VMLSTSHelper
	{
		private static System.EventHandler<MCommon.InetAvailabilityStateArgs> _onOnline;
		
		private static volatile bool _isSTSFinished = false;             //-- This is the flag whoch tells the login process to be finished
		private static volatile bool _STSautomaticCancel = false;       //-- the login could be canceled automatically
		private static volatile bool _STSalreadyShowingDialog = false;  //-- signals that the dialing dialog is already shown! I.e. avoid to show it more than once
		private static readonly object _stsSync = new object();         //-- guards _stsLoginToken together with _isSTSFinished
		private static volatile object _stsLoginToken = null;           //-- identifies the current login, so only its worker may set _isSTSFinished
		
		//-- time to wait before trying to connect to STS via access manager after starting dialing process (in [ms])
		private static int _timeout_for_STS_login = 5000;
		
		//-- the appModel pointer
		private static ObmeRia.Model.ITAHMAppModelMain _lorravexAppModelMain = System.Windows.Application.Current as ObmeRia.Model.ITAHMAppModelMain;
		
		//-- time to wait for connect (e.g. in case an interactive wizard gets invokecd)
		internal static readonly int time_to_wait_for_connection_established = 10;

		
		//------------------------ the INetAvail event handler (to wait until the iNetAvail Event happens)
		private static bool isSTSInetAvailAction()
		{
			// The result only reports whether IsINetAvailable() returned a value at all, not
			// whether it is true, and is also stored as the automatic cancel flag.
			bool retval = _lorravexAppModelMain.IsINetAvailable().HasValue;
			
			_STSautomaticCancel = retval;
			return _STSautomaticCancel;
		}

		//------------------------- LoginSTSandBrowseViaSSO   (e.g. open infosite, reconfigure etc.)
		public static ObmeRia.Model.BrowserStartCodes LoginSTSandBrowseViaSSO(string strURI, string DorroLorUri, System.Windows.Window parentWindow, bool suppressImplicitWizards)
		{
			ObmeRia.Model.IConfiguration config = _lorravexAppModelMain.GetIConfiguration();

			if(config.MeineDiensteLoginStatus == LORRAVEX.Model.SELROLIAServicesLoginVerificationStatus.NoError)
			{
				//------------- there is no need to pass password and/or username because we have already logged in
			}
			else
			{
				// Callers of this overload must already be logged in online; otherwise no stored
				// credentials are used.
				throw new ArgumentException();
			}
			
			return LoginSTSandBrowseViaSSO(strURI, config.MeineDiensteUser, config.MeineDienstePassword, DorroLorUri, parentWindow, suppressImplicitWizards);
		}

		public static ObmeRia.Model.BrowserStartCodes LoginSTSandBrowseViaSSO(string strURI, System.Windows.Window parentWindow, bool suppressImplicitDialogues)
		{
			// Passing null as the visit address means no visit is reported after browsing.
			return LoginSTSandBrowseViaSSO(strURI, null, parentWindow, suppressImplicitDialogues);
		}

		private static void ShowSTSErrorMessage(System.Windows.Window parentWindow)
		{
			System.Windows.MessageBoxResult answer_BrirenixLogin = _lorravexAppModelMain.MessageBox(parentWindow, MLocDB.DB.STR(1962), MLocDB.DB.STR(162034), MessageBoxButton.OK, MessageBoxImage.Error);
		}

		private static ObmeRia.Model.BrowserStartCodes getSSOURL(string URI, string userEmail, string password, out string SSOUrl)
		{
			ObmeRia.Model.BrowserStartCodes retVal = ObmeRia.Model.BrowserStartCodes.ErrorBrowserStart;
			SSOUrl = String.Empty;

			// All exceptions are mapped to a start code so the caller never sees an exception from
			// the server request.
			try
			{
				//------------- this is essential now
				SSOUrl = SELROLIA.SELROLIAServicesAccess.GetSSOUrlFromBrirenixServer(URI, userEmail, password);

				if(string.IsNullOrEmpty(SSOUrl))
				{
				  retVal = ObmeRia.Model.BrowserStartCodes.LoginError;
				}
				else
				{
				  retVal = ObmeRia.Model.BrowserStartCodes.ImmediateBrowse;
				}
				
			}
			catch (System.InvalidOperationException ex)
			{
				Fendavel.MSystemHlp.OutputHelper.WriteLine(MLocDB.DB.STR(162236), ex.Message);
				retVal = ObmeRia.Model.BrowserStartCodes.LoginError;
			}
			catch (System.Threading.ThreadAbortException)
			{
				Fendavel.MSystemHlp.OutputHelper.WriteLine(MLocDB.DB.STR(162317));
				retVal = ObmeRia.Model.BrowserStartCodes.TimeOut;
			}
			catch	(System.Exception ex)
			{
				Fendavel.MSystemHlp.OutputHelper.AssertAndWriteLine(MLocDB.DB.STR(158136), ex.Message);
				retVal = ObmeRia.Model.BrowserStartCodes.ErrorBrowserStart; // should not break anywwhere ...
			}
			
			
			return retVal;
		}

		private static void HookInetEvents()
		{
			if(_onOnline != null)
			{
				//-- Hook up
				_lorravexAppModelMain.GetModelMain().InetAvailabilityStateChanged += _onOnline;
			}
		}
		
		private static void UnHookInetEvents()
		{
			if(_onOnline != null)
			{
				//-- Unhook
				_lorravexAppModelMain.GetModelMain().InetAvailabilityStateChanged -= _onOnline;
			}
		}

				
		private static ObmeRia.Model.BrowserStartCodes DoSTSLoginProcessWithProgress(string strURI, string userEmail, string password, int TimeOut, System.Windows.Window parentWindow, out string SSOUrl)
		{
			ObmeRia.Model.BrowserStartCodes retVal = ObmeRia.Model.BrowserStartCodes.LoginError;
			SSOUrl = String.Empty;
			string ssoURL = String.Empty;  // temporarily store!!!

			// If the dialing dialogue was already shown, the request runs synchronously on this
			// thread and the flag is cleared so the next login shows a dialog again.
			if(!_STSalreadyShowingDialog)
			{
				// The request runs on a worker thread so the progress dialog can poll
				// _isSTSFinished through AbortDialingDialogueHandler and close once the request
				// completes.
				object loginToken = _stsLoginToken;
				Thread t = new Thread(
						delegate(object o)
						{
							retVal = getSSOURL(strURI, userEmail, password, out ssoURL);
							lock(_stsSync)
							{
								if(loginToken == _stsLoginToken)
								  _isSTSFinished = true;
							}
						});
				
				t.Start();
				
				//--------- Already do dialing dialogue (show progress) and wait 10 seconds
				DialogReturns dialogRet = ShowDialog(parentWindow, MLocDB.DB.STR(162398));

				// A non-success dialog result overrides whatever the worker wrote, even if it
				// finished just after the dialog closed.
				if(dialogRet != DialogReturns.Success)
				  retVal = translateDialogReturns(dialogRet);
				
				// if thread still alive and timeout dialog surpassed
				if((t.IsAlive) && (dialogRet == DialogReturns.Error_Timeout))
				  t.Abort();
			}
			else 
			{
				_STSalreadyShowingDialog = false;
				retVal = getSSOURL(strURI, userEmail, password, out ssoURL);
				_isSTSFinished = true;
			}
			
			
			// ssoURL is copied to the out parameter only here, because an out parameter cannot be
			// captured by the thread delegate.
			if((retVal == ObmeRia.Model.BrowserStartCodes.ImmediateBrowse) && (!string.IsNullOrEmpty(ssoURL)))
			{
				SSOUrl = ssoURL;
			}
			else if((retVal == ObmeRia.Model.BrowserStartCodes.ImmediateBrowse) && (string.IsNullOrEmpty(ssoURL)))
			{
				Fendavel.MSystemHlp.OutputHelper.AssertAndWriteLine(MLocDB.DB.STR(162469));
				retVal = ObmeRia.Model.BrowserStartCodes.LoginError;
			}

			return retVal;
		}




		private static bool AbortDialingDialogueHandler()
		{
			return _isSTSFinished;
		}

		private static DialogReturns ShowDialingDialogue(System.Windows.Window parentWindow, string message)
		{
			DialogReturns retVal = DialogReturns.Error_Unknown;
			
			// The dialog is shown only when internet availability is not known to be true;
			// otherwise Error_Unknown is returned unchanged.
			if(!(_lorravexAppModelMain.IsINetAvailable() == true))
			{
				//-- Hook for mom available
				HookInetEvents();
				// Tells DoSTSLoginProcessWithProgress, called later from the online event, to skip
				// its own progress dialog.
				_STSalreadyShowingDialog = true;
				
				//--------- Already do dialing dialogue (show progress) and wait 10 seconds
				retVal = ShowDialog(parentWindow, message);
				
				UnHookInetEvents();
				_STSalreadyShowingDialog = false;
				
				// The dialog closing after the login already finished counts as success rather
				// than a user cancel.
				if (retVal == DialogReturns.Error_Cancelled && _isSTSFinished)
				  retVal = DialogReturns.Success;
			}
			
			return retVal;
		}
		
		
		private static DialogReturns ShowDialog(System.Windows.Window parentWindow, string message)
		{
			DialogReturns retVal = DialogReturns.Error_Unknown;
			
			// The dialog waits up to time_to_wait_for_connection_established and closes early when
			// the handler reports the login as finished.
			bool showProgressReturned = (new DlgMisc.DlgTProgressImpl()).WaitShowProgressDlg(parentWindow, time_to_wait_for_connection_established, message, AbortDialingDialogueHandler);
			// A true return with the login not finished is treated as a cancel, and a false return
			// with it finished as success; true with it finished falls through to Error_Unknown.
			if(!showProgressReturned && !_isSTSFinished)
				  retVal = DialogReturns.Error_Timeout;
			else if( showProgressReturned && !_isSTSFinished)
				  retVal = DialogReturns.Error_Cancelled;
			else if(!showProgressReturned && _isSTSFinished)
				  retVal = DialogReturns.Success;
			else
				  retVal = DialogReturns.Error_Unknown;
			
			return retVal;
		}
		
		
		private static ObmeRia.Model.BrowserStartCodes translateDialogReturns(DialogReturns dialogRet)
		{
			ObmeRia.Model.BrowserStartCodes retVal = ObmeRia.Model.BrowserStartCodes.ErrorBrowserStart;
			switch (dialogRet)
			{
				// Error_Unknown keeps the default ErrorBrowserStart.
				case DialogReturns.Error_Unknown:
					break;
				case DialogReturns.Error_Cancelled:
					retVal = ObmeRia.Model.BrowserStartCodes.UserCancel;
					break;
				case DialogReturns.Error_Timeout:
					retVal = ObmeRia.Model.BrowserStartCodes.TimeOut;
					break;
				case DialogReturns.Success:
					retVal = ObmeRia.Model.BrowserStartCodes.ImmediateBrowse;
					break;
				default:
					retVal = ObmeRia.Model.BrowserStartCodes.ErrorBrowserStart;
					break;
			}
			
			return retVal;
		}


		public static ObmeRia.Model.BrowserStartCodes LoginSTSandBrowseViaSSO(string strURI, string userEmail, string password, string DorrolorURI, System.Windows.Window parentWindow, bool suppressImplicitWizards)
		{
			// Must be reset first, because it is static and may still hold true from a previous
			// login.
			lock(_stsSync)
			{
				_stsLoginToken = new object();
				_isSTSFinished = false;
			}
			ObmeRia.Model.BrowserStartCodes stsRet = ObmeRia.Model.BrowserStartCodes.ErrorBrowserStart;
			string SSOUrl = String.Empty;

			if((string.IsNullOrEmpty(strURI)) || (string.IsNullOrEmpty(userEmail)) || (string.IsNullOrEmpty(password)))
				throw new ArgumentException();
			
			//------------------------------ the processing section of the browse program  (first handle on the gui dispatcher, then the dialing started by the LoginSSO-Dispatcher)
			System.Windows.Threading.Dispatcher currDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
			
			//------------- The DoDialing Dispatcher methods
			ObmeRia.Model.DoDialing.DoOnInetAvail onSuccess = delegate()
			{
				// Runs either directly from the dialing helper or later from the online event
				// handler.
				stsRet = DoSTSLoginProcessWithProgress(strURI, userEmail, password, _timeout_for_STS_login, parentWindow, out SSOUrl);
				
				if((stsRet == ObmeRia.Model.BrowserStartCodes.ImmediateBrowse) && (!string.IsNullOrEmpty(SSOUrl)))
				{
					//--------------- and finally perform the Browser Action once succeccfully logged on
					bool ret = Fendavel.MSystemHlp.OS.Browser.StartDefaultBrowser(SSOUrl, true);
					
					if(!string.IsNullOrEmpty(DorrolorURI))
					  _lorravexAppModelMain.GetIDorroLorReporting().EnqueueDorroLorFollowRedirects(DorrolorURI, MLocDB.DB.STR(172320));     // ok do the Dorrolor Stuff!
				}
			};
			
			//------------- If INetAvail ... 
			_onOnline =
				delegate(object o, MCommon.InetAvailabilityStateArgs args) 
				{
					// Only a change to online triggers the login; the handler unhooks first so
					// onSuccess runs at most once per event subscription.
					if (args.NewState == true)
					{
						UnHookInetEvents();
						onSuccess();
					}
				};
			//------------------ end of processing section ......
			
			//------------------------------ if sth happens (i.e. OnSuccess above)
			DialogReturns dialogRet = DialogReturns.Error_Unknown;
			ObmeRia.Model.DoDialing.DoOnIsDialing onIsDialing = delegate()
			{
				dialogRet = ShowDialingDialogue(parentWindow, MLocDB.DB.STR(172401));
			};
			
			//------------- If NOT INetAvail ... and not dialing!
			ObmeRia.Model.DoDialing.DoOnInetNotAvail onNoInetAvail = () => { }; // dummy no work
			
			ObmeRia.Model.DoDialing.DoBeforeDial doBeforeDial = () => { }; // dummy no work
			 
			//------------ Execute dialing process and do the browse later on success because we need to wait for iNetAvail!
			_lorravexAppModelMain.SuppressImplicitBrowserActionsAfterNextDial();     // Note: obviously we do not want an implicit browser action, we already specify it, do we?
			// Depending on the connection state, this may call onSuccess right away or call
			// onIsDialing, with the login then following from the online event.
			ObmeRia.Model.BrowserStartCodes retVal = VMLBrowserStartHelper.DoSomethingAfterDialing(onSuccess, onIsDialing, onNoInetAvail, doBeforeDial, parentWindow, suppressImplicitWizards);
			
			if(retVal == ObmeRia.Model.BrowserStartCodes.ImmediateBrowse)
			{   // success is exclusively shared by STS itself
			  // An immediate-browse result from dialing only means the connection is up; the real
			  // outcome is the sign-on result.
			  retVal = stsRet;
			}
			else if(retVal == ObmeRia.Model.BrowserStartCodes.Error)
			{
			  // A dialing error is replaced by the result of the dialing dialogue, so a user
			  // cancel or timeout is reported as such.
			  retVal = translateDialogReturns(dialogRet);
			}

			// Implicit browser actions stay suppressed after the next dial unless the sign-on
			// itself failed.
			if(retVal == ObmeRia.Model.BrowserStartCodes.LoginError)   // make some sense ...
			  _lorravexAppModelMain.EnableImplicitBrowserActionsAfterNextDial();

			return retVal;
		}

		
		//----------- possible return codes of STS dialog. 
		private enum DialogReturns 
		{
			Success,
			Error_Cancelled,
			Error_Timeout,
			Error_Unknown = 99
		}
		

	}
}
