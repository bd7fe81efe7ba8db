/*
 * Wraps a device service's GetInfo SOAP action as a typed call. CUserInterface stores the service
 * type and control URL it is given, then passes them to the proxy held by its CDeviceService base,
 * along with the action name and four output names. On success the four returned strings become a
 * new UserInterfaceGetInfoResponse. Any exception is turned into a client-exception result.
 */
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Runtime.InteropServices;

namespace FENLENOR.InternetGatewayDevice.UserInterface
{
   /// <summary>
   /// Holds the decoded GetInfo outputs. GetInfo builds a fresh instance only when the call
   /// succeeds, so the caller gets either a filled object or keeps its earlier reference.
   /// </summary>
   public sealed class UserInterfaceGetInfoResponse : IDisposable
   {
      bool _NewPasswordRequired;
      bool _NewPasswordUserSelectable;
      bool _NewUpgradeAvailable;
      string _NewWarrantyDate; 

      [Category("NewLocalTimeZone")]
      [DefaultValue("")]
      public bool NewPasswordRequired
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get { return _NewPasswordRequired; }
         [param: MarshalAs(UnmanagedType.U1)]
         set { _NewPasswordRequired = value; }
      }

      [Category("NewLocalTimeZone")]
      [DefaultValue("")]
      public bool NewPasswordUserSelectable
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get { return _NewPasswordUserSelectable; }
         [param: MarshalAs(UnmanagedType.U1)]
         set { _NewPasswordUserSelectable = value; }
      }
      
      [Category("NewLocalTimeZone")]
      [DefaultValue("")]
      public bool NewUpgradeAvailable
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get { return _NewUpgradeAvailable; }
         [param: MarshalAs(UnmanagedType.U1)]
         set { _NewUpgradeAvailable = value; }
      }
      
      [Category("NewLocalTimeZone")]
      [DefaultValue("")]
      public string NewWarrantyDate
      {
         get { return _NewWarrantyDate; }
         set { _NewWarrantyDate = value; }
      }

      #region IDisposable Members

      /// <summary>
      /// Reached with true from Dispose(); there are no resources to release here.
      /// </summary>
      protected void Dispose( [MarshalAs(UnmanagedType.U1)] bool A_0 )
      {
          if (A_0)
         {
            // free managed/unmanaged resources
         }
      }
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }
      #endregion
   }

   public sealed class CUserInterface : CDeviceService
   {
      /// <summary>
      /// If storing the arguments throws, bInitOK stays false and the finally block disposes the
      /// base before the exception leaves the constructor.
      /// </summary>
      public CUserInterface( String pstrServiceType, String pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy ) : base( phttpsoapproxy )
      {
         bool bInitOK = false;

         try
         {
            this.pstrServiceType = pstrServiceType;
            this.pstrControlURL = pstrControlURL;

            bInitOK = true;
         }
         finally
         {
            if (!bInitOK)
               base.Dispose(true);
         }
      }

      public CTOTR64ActionResult GetInfo( [In, Out] ref UserInterfaceGetInfoResponse pUserInterfaceGetInfoResponse )
      {
          CTOTR64ActionResult pCTOTR64ActionResult = null;

          try
         {
            StringCollection DeviceActionOutArgumentsValue = new StringCollection();
            StringCollection pstrOutActionArguments = new StringCollection();

            {
                // GetInfo takes no input arguments, so both input collections are sent empty.
                StringCollection pstrInActionArguments = new StringCollection();
                StringCollection pstrInActionArgumentsValue = new StringCollection();

                // The insert order fixes the parsing below: pstrOutActionArguments[i] is read as
                // the value of the name at position i.
                DeviceActionOutArgumentsValue.Insert(0, "NewPasswordRequired");
                DeviceActionOutArgumentsValue.Insert(1, "NewPasswordUserSelectable");
                DeviceActionOutArgumentsValue.Insert(2, "NewUpgradeAvailable");
                DeviceActionOutArgumentsValue.Insert(3, "NewWarrantyDate");

                pCTOTR64ActionResult = httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetInfo", pstrInActionArguments, pstrInActionArgumentsValue, DeviceActionOutArgumentsValue, pstrOutActionArguments);
            }

            // On any result other than OK, the ref argument is left untouched and the proxy's
            // result is returned unchanged.
            if ( CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pCTOTR64ActionResult.eResult )
            {
               pUserInterfaceGetInfoResponse = new UserInterfaceGetInfoResponse( );

               // Any text other than "0" counts as true, so "1" gives true and "0" gives false;
               // the next two flags use the same rule.
               if ( pstrOutActionArguments[0].Equals("0") )
               {
                  pUserInterfaceGetInfoResponse.NewPasswordRequired = false;
               }
               else
               {
                  pUserInterfaceGetInfoResponse.NewPasswordRequired = true;
               }     
                 
               pUserInterfaceGetInfoResponse.NewPasswordUserSelectable = !pstrOutActionArguments[1].Equals("0"); 
               pUserInterfaceGetInfoResponse.NewUpgradeAvailable = !pstrOutActionArguments[2].Equals("0");
               pUserInterfaceGetInfoResponse.NewWarrantyDate = pstrOutActionArguments[3];
            }
         }
         catch ( Exception I_X )
         {
             // Any exception, including a returned list shorter than four entries, is reported as
             // ACTIONRESULT_CLIENTEXCEPTION with the exception text as the fault string, so the
             // caller receives a result instead.
             pCTOTR64ActionResult = new CTOTR64ActionResult();
             pCTOTR64ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
             pCTOTR64ActionResult.strSOAPFaultstring = I_X.ToString();
         }
          return pCTOTR64ActionResult;
      }

      /// <summary>
      /// With true, base.Dispose(true) sits in finally so it still runs if local cleanup throws;
      /// with false, the flag is passed to the base unchanged.
      /// </summary>
      [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
      protected override void Dispose( [MarshalAs(UnmanagedType.U1)] bool A_0 )
      {
         if (A_0)
         {
            try
            {
               // free managed/unmanaged resources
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
   }
}
