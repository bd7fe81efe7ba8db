/*
 * Decodes a SetParameterValues reply into Status. DecodeXML finds the status element by tag name
 * at any depth of the reply document and parses its text as a base-10 integer. It returns true
 * only when exactly one such element exists. Dispose calls the empty Free before the base
 * disposal.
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
   /// Reads the status value from a SetParameterValues reply.
   /// </summary>
   public sealed class SetParameterValuesResp : TOTR064_I2V2_MethodResponse
   {

      #region Felder
      /// <summary>
      /// Defaults to 0 and is replaced only by a successful parse.
      /// </summary>
      Int32 Statustmp;
      #endregion

      #region Konstruktoren

      public SetParameterValuesResp()
      {
      }
      #endregion

      #region Properties

      [Category( @"SetParameterValuesResponse")]
      [DefaultValue(@"")]
      public System.Int32 Status
      {
         get
         {
            return Statustmp;
         }
         set
         {
            Statustmp = value;
         }
      }
      #endregion

      #region Methoden

      /// <summary>
      /// The reply document must already be parsed; this method only searches it and reads text.
      /// </summary>
      [return: MarshalAs( UnmanagedType.U1)]
      public override Boolean DecodeXML(XmlDocument xmlDocuResp)
      {
         Boolean fRetTmp;

         XmlNodeList elemListTime =
            xmlDocuResp.GetElementsByTagName(StringTable.at(3525));

         // Zero or several status elements are logged with the whole reply and leave Status
         // unchanged.
         if (1 != elemListTime.Count)
         {
            CHTTPSOAPWebProxy.logstring(StringTable.at(3538));
            CHTTPSOAPWebProxy.logstring(StringTable.at(3621) + xmlDocuResp.OuterXml);
            fRetTmp = false;
         }
         else
         {
            // Parsed as base-10 Int32; non-numeric or out-of-range text throws instead of
            // returning false.
            Statustmp = Convert.ToInt32(
               elemListTime.Item(0).InnerText, 10);
            // For text "-1", Status becomes -1 and true is returned, since the base-10 parse
            // accepts a leading sign.
            fRetTmp = true;
         }
         return fRetTmp;

      }
      #endregion

      private void Free()
      {
      }

      #region Destructor
      [HandleProcessCorruptedStateExceptions]
      protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
      {
         // With true, Free runs and the finally block still reaches the base disposal if Free
         // throws; with false, only the base disposal runs.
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
      #endregion
   }
}
