/*
 * Polls a WebDAV drive information service on a timer and passes each result to caller-supplied
 * handlers on a chosen dispatcher. Start creates a thread-pool timer whose ticks check login
 * status and network availability, then issue an asynchronous request and wait in a nested
 * dispatcher frame until its callback runs. A successful result is cached per user in the shared
 * client-info object before the success handler is queued, and any non-NoError status queues the
 * failure handler instead. Static fields share the application-wide services and locks across all
 * instances, and Stop aborts a pending request and disposes the timer.
 */
using System;

using LORRAVEX.Model;
using Fendavel.MSystemHlp;
using System.Windows.Threading;
using BELVOLIA.Shared.SELROLIA;
using System.Threading;

namespace BELVOLIA.Shared.SELROLIA
{
	/// <summary>
	/// Periodically retrieves the MedienCenter WebDAV drive information.
	/// </summary>
	public class MedienCenterInformationProvider : IDisposable
	{
		private NewWebDAVInformationHandler _newWebDAVInformation;
		private NewWebDAVInformationFailedHandler _newWebDAVInformationFailed;

		/// <summary>
		/// Tick interval in milliseconds used by the two-argument constructor: 60000 ms gives one
		/// refresh per minute.
		/// </summary>
		static int defaultPeriodicity = 60000; //1 minute
		/// <summary>
		/// Resolved once at type initialization from the running application object, which must
		/// implement this interface and IDTAGServicesAccess, or the casts throw when the class is
		/// first used.
		/// </summary>
		private static ObmeRia.Model.ITAHMAppModelMain __lorravexModelMain = (ObmeRia.Model.ITAHMAppModelMain)System.Windows.Application.Current;
        private static ObmeRia.Model.IConfiguration __iConfiguration = __lorravexModelMain.GetIConfiguration();
        private static IDTAGServicesAccess __iSELROLIAServiceAccess = (IDTAGServicesAccess)System.Windows.Application.Current;
		private static MCommon.MInfraISClientInfoMain __misMain = __lorravexModelMain.GetMInfraISClientInfoMain();
		/// <summary>
		/// Both locks are static, so cache writes and ticks are serialized across every instance,
		/// not per provider.
		/// </summary>
		private static object _SetMedienCenterInfo_lock = new object();
		private static object _timer_lock = new object();
		
		/// <summary>
		/// Handlers are invoked through this dispatcher, never directly on the timer thread.
		/// </summary>
		private System.Windows.Threading.Dispatcher _callbackDispatcher;		

		public class NoOrInvalidMedienCenterLoginDataException:Exception
		{
			public NoOrInvalidMedienCenterLoginDataException(LORRAVEX.Model.SELROLIAServicesLoginVerificationStatus stat,string msg):base(msg)
			{
				loginStatus = stat;
			}
			
			public LORRAVEX.Model.SELROLIAServicesLoginVerificationStatus loginStatus { get; private set; }
		}

		private System.Threading.Timer _MCRefreshTimer;
		private int _periodicity;

		/// <summary>
		/// Constructor
		/// </summary>
		public MedienCenterInformationProvider(NewWebDAVInformationHandler handler, NewWebDAVInformationFailedHandler fHandler)
		{
			// Both handlers are required, and either being null throws before any state is set.
			if(handler == null || fHandler == null)
				throw new System.ArgumentException(CGlobal.sOnlineManagerError);
			_newWebDAVInformation += handler;
			_newWebDAVInformationFailed += fHandler;
			_periodicity = defaultPeriodicity;
			// Captures the constructing thread's dispatcher, so handlers run on the thread that
			// created the provider.
			_callbackDispatcher = Dispatcher.CurrentDispatcher;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public MedienCenterInformationProvider(NewWebDAVInformationHandler handler, NewWebDAVInformationFailedHandler fHandler, int periodicity)
		{
			if(handler == null || fHandler == null)
				throw new System.ArgumentException(CGlobal.sOnlineManagerError);
			_newWebDAVInformation += handler;
			_newWebDAVInformationFailed += fHandler;
			_periodicity = periodicity;	
			_callbackDispatcher = Dispatcher.CurrentDispatcher;
		}	

		public MedienCenterInformationProvider(		
			NewWebDAVInformationHandler handler, 
			NewWebDAVInformationFailedHandler fHandler, 
			int periodicity,
			System.Windows.Threading.Dispatcher dispatcherToUse
		)
		{
			if(handler == null || fHandler == null)
				throw new System.ArgumentException(CGlobal.sOnlineManagerError);
			_newWebDAVInformation += handler;
			_newWebDAVInformationFailed += fHandler;
			_periodicity = periodicity;	
			_callbackDispatcher = dispatcherToUse;
		}

		//Dispose()
		private bool disposed = false;
		protected virtual void Dispose(bool disposing)
        {
			// Repeat calls do nothing. SuppressFinalize runs only on the explicit Dispose path,
			// because on the finalizer path finalization is already under way.
			if (disposed) return;
			if (_MCRefreshTimer != null) _MCRefreshTimer.Dispose( );
			disposed = true;
			if (disposing) System.GC.SuppressFinalize(this);
        }
		public void Dispose( ) { Dispose(true); }
		~MedienCenterInformationProvider( ) { Dispose(false); }

		private bool check_preconditions()
		{
			// Any stored status other than NoError ends the check with false, and the helper's
			// result is not used.
			if( __iConfiguration.MedienCenterLoginStatus != SELROLIAServicesLoginVerificationStatus.NoError )				
			{
				bool resHandler = handle_login_error(__iConfiguration.MeineDiensteLoginStatus);
				return false;
			}

			if(__lorravexModelMain.IsINetAvailable() != true) return false;

			//all conditions are OK
			return true;
		}

		/// <summary>
		/// Only NoError counts as success. Every other value, including ones not listed, yields
		/// false.
		/// </summary>
		private bool handle_login_error(SELROLIAServicesLoginVerificationStatus err)
		{
			switch(err)
			{
				// A connection error jumps to the unauthorized case and returns false like it.
				case SELROLIAServicesLoginVerificationStatus.Invalid_connection_error:
					goto case SELROLIAServicesLoginVerificationStatus.Invalid_unauthorized_login_data;
               		case SELROLIAServicesLoginVerificationStatus.NoError:
                    		return true;
                		default:
    				case SELROLIAServicesLoginVerificationStatus.Invalid_unauthorized_login_data:   
    				case SELROLIAServicesLoginVerificationStatus.Invalid_unknown_error:                                                                   			                                                                                                    return false;              		
			}
			
		}
		
		private void setup_timer( )
		{
			bool result = check_preconditions();			
			//this timer could be singleton ... no it is not: for each running prod. info provider differente period could be configured
			_MCRefreshTimer = new System.Threading.Timer(_OnTimer,null,0,_periodicity);
		}

		volatile LORRAVEX.Model.GetMedienCenterInfoAbortCall _abortCall = null;
		private void _OnTimer(object o)
		{
			bool lockTaken = false;
             try
             {
				// TryEnter does not block. If any provider's tick still holds the lock, this tick
				// is skipped rather than queued, and lockTaken keeps finally from exiting a lock
				// never entered.
				if(!System.Threading.Monitor.TryEnter(_timer_lock)) return;
				lockTaken = true;
				if(!check_preconditions()) return;                 	
				DispatcherFrame frame=null;
                // With exitWhenRequested set to true, setting Continue to false ends the PushFrame
                // call below.
                frame = new DispatcherFrame(true);
				_abortCall = __iSELROLIAServiceAccess.GetMedienCenterInfo(__iConfiguration.MedienCenterUser,__iConfiguration.MedienCenterPassword, delegate(LORRAVEX.Model.SELROLIAServicesLoginVerificationStatus stat, Fendavel.MSystemHlp.WebDAVDriveInfo info)
                    {
                        try
                        {
                        	// Results that arrive after Stop are dropped, but the finally block
                        	// still releases the frame.
                        	if(!_isStarted) return;
                    		if(!handle_login_error(stat)) 
                    		{
								_callbackDispatcher.BeginInvoke(DispatcherPriority.Normal,_newWebDAVInformationFailed,stat,info);
								return;
                    		}
                    		//set cache
							lock(_SetMedienCenterInfo_lock)
							{                    				
								// The cache is keyed by the configured user and written before the
								// success handler is queued, so that handler sees the updated
								// cache.
								__misMain.SetMedienCenterInfos(__iConfiguration.MedienCenterUser,info);
							}
							_callbackDispatcher.BeginInvoke(DispatcherPriority.Normal,_newWebDAVInformation,info);							
                        }
                        catch(Exception)
                        {
                        }
                        finally
                        {
                        	// Ending the frame even when an exception is swallowed lets the
                        	// waiting tick return and release _timer_lock.
                        	frame.Continue=false;
                        }
                    }
                    );	//end event handler
                    
                //synchronously waiting the frame.Continue to be FALSE --> behaves as an async method 	 
                Dispatcher.PushFrame(frame);                               
            }
			catch(System.Exception)
			{	
			}
			finally
			{
				if(lockTaken) System.Threading.Monitor.Exit(_timer_lock);
			}
             
		}
		
		private volatile bool _isStarted = false;
		/// <summary>
		/// Starts the periodic refresh.
		/// </summary>
		public void Start()
		{
			try
			{
				// Set before the timer exists so that the callback of the immediate first tick is
				// not dropped.
				_isStarted = true;
				setup_timer( );
			}
			catch(System.Exception)
			{
			}
		}
		public void Stop()
		{
			try
			{
				// Aborts an in-flight request before the flag is cleared. Calling Stop before
				// Start hits a null timer, and the catch swallows that exception.
				if(_abortCall!=null) _abortCall.Invoke();
				_isStarted = false;
				_MCRefreshTimer.Dispose();
			}
			catch(System.Exception)
			{
			}			
		}		
		/// <summary>
		/// Receives drive info after it has been cached, queued with BeginInvoke.
		/// </summary>
		public delegate void NewWebDAVInformationHandler(Fendavel.MSystemHlp.WebDAVDriveInfo info);
		/// <summary>
		/// Receives the non-NoError status together with the info the service returned.
		/// </summary>
		public delegate void NewWebDAVInformationFailedHandler(LORRAVEX.Model.SELROLIAServicesLoginVerificationStatus status,Fendavel.MSystemHlp.WebDAVDriveInfo info);				
	}
}
