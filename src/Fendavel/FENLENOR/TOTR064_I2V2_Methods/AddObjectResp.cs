/*
 * Maps the reply to an object-add call onto two properties: a signed status code and an unsigned
 * instance number. DecodeXML finds each value by its element tag anywhere in the reply document
 * and parses the element text as a base-10 number. The caller learns through the Boolean result
 * whether the instance number was found. The status value is stored only when present and never
 * affects that result. Disposal has no resources of its own and simply forwards to the base class.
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

   public sealed class AddObjectResp : TOTR064_I2V2_MethodResponse
   {

      #region Felder
      /// <summary>
      /// Holds the last decoded instance number. It stays 0 until a reply with exactly one matching
      /// element has been decoded.
      /// </summary>
      UInt32 InstanceNumbertmp;
      /// <summary>
      /// Holds the last decoded status. It stays 0 until a reply with exactly one status element
      /// has been decoded.
      /// </summary>
      Int32 Statustmp;
      #endregion

      #region Konstruktoren

      public AddObjectResp()
      {
      }
      #endregion

      #region Properties

      [DefaultValue(@"")]
      [Category( @"AddObjectResponse")]
      public System.UInt32 InstanceNumber
      {
         get { return InstanceNumbertmp; }
         set { InstanceNumbertmp = value; }
      }

      [Category( @"AddObjectResponse")]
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

      [return: MarshalAs( UnmanagedType.U1)]
      public override Boolean DecodeXML(
         XmlDocument xmlDocResp)
      {
         XmlNodeList Statustmplist = xmlDocResp.GetElementsByTagName(
            StringTable.at(3525));

         // Zero or several matches are only logged, together with the whole reply. Status keeps
         // its previous value and the method can still return true.
         if (1 != Statustmplist.Count)
         {
            CHTTPSOAPWebProxy.logstring(StringTable.at(3804));
            CHTTPSOAPWebProxy.logstring(StringTable.at(3869) + xmlDocResp.OuterXml);
         }
         else
         {
            Statustmp = Convert.ToInt32(
               Statustmplist.Item(0).InnerText, 10);
         }

         Boolean fRetTmp;

         XmlNodeList InstanceNumbertmplist =
            xmlDocResp.GetElementsByTagName(StringTable.at(3996));

         // The return value depends only on this lookup. Exactly one match gives true; no match or
         // a duplicate gives false.
         if (1 != InstanceNumbertmplist.Count)
         {
            CHTTPSOAPWebProxy.logstring(StringTable.at(3804));
            CHTTPSOAPWebProxy.logstring(StringTable.at(4025) + xmlDocResp.OuterXml);
            fRetTmp = false;
         }
         else
         {
            // Text that is not a valid base-10 number in the UInt32 range throws from Convert
            // instead of producing false.
            InstanceNumbertmp = Convert.ToUInt32(
               InstanceNumbertmplist.Item(0).InnerText, 10);
            fRetTmp = true;
         }
         return fRetTmp;
      }
      #endregion

      private void Free()
      {
      }

      /// <summary>
      /// Free does nothing, so disposing only forwards the flag to the base class. The try/finally
      /// keeps base.Dispose(true) running even if Free throws.
      /// </summary>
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
