/*
 * Decodes a DeleteObject reply into Status. DecodeXML looks up the status element by tag name
 * anywhere in the reply document and parses its text as a base-10 integer. It returns true only
 * when exactly one such element is present, and callers read Status after that. Dispose runs the
 * empty Free before the base disposal.
 */
namespace FENLENOR.TOTR064_I2V2_Methods
{
   using System;
   using System.Runtime.CompilerServices;
   using System.Xml;
   using System.ComponentModel;
   using System.Runtime.InteropServices;
   using System.Runtime.ExceptionServices;
   using Common;

   /// <summary>
   /// Reads the status value from a DeleteObject reply.
   /// </summary>
   public sealed class DeleteObjectResp : TOTR064_I2V2_MethodResponse
   {

      #region Felder
      /// <summary>
      /// Starts at 0 and is overwritten only on a successful decode, so a failed call leaves the
      /// earlier value in place.
      /// </summary>
      Int32 Statustmp;
      #endregion

      #region Konstruktoren

      public DeleteObjectResp()
      {
      }
      #endregion

      #region Properties

      [DefaultValue(@"")]
      [Category( @"DeleteObjectResponse")]
      public System.Int32 Status
      {
         get { return Statustmp; }
         set { Statustmp = value; }
      }
      #endregion
      #region Methoden

      [return: MarshalAs( UnmanagedType.U1)]
      public override Boolean DecodeXML(
         XmlDocument xmlDocuResp)
      {
         Boolean fRetTmp;

         // GetElementsByTagName matches at any depth, so the element need not be a direct child of
         // the root.
         XmlNodeList elemListTime =
            xmlDocuResp.GetElementsByTagName(
            StringTable.at(3525));

         // Zero or several status elements are logged with the whole reply; Status keeps its
         // previous value.
         if (1 != elemListTime.Count)
         {
            CHTTPSOAPWebProxy.logstring(StringTable.at(3804));
            CHTTPSOAPWebProxy.logstring(StringTable.at(3869) + xmlDocuResp.OuterXml);
            fRetTmp = false;
         }
         else
         {
            // Base-10 Int32 parse; non-numeric text throws instead of returning false.
            Statustmp = Convert.ToInt32(
               elemListTime.Item(0).InnerText, 10);
            // For text "0", Status becomes 0 and the call returns true.
            fRetTmp = true;
         }
         return fRetTmp;

      }
      #endregion

      private void Free()
      {
      }

      [HandleProcessCorruptedStateExceptions]
      protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
      {
         if (A_0)
         {
            try
            {
               Free();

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
