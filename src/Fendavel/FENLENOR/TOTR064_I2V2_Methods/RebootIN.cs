/*
 * Builds the Reboot request element beneath a caller-supplied body node. Callers set CommandKey
 * and then call CreateXML. CreateXML appends the method element to the body and places a single
 * typed child holding the key inside it. Element and attribute names, prefixes, namespaces and the
 * attribute value all come from StringTable. Dispose runs the empty Free and then the base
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
   /// Builds the Reboot request carrying CommandKey.
   /// </summary>
   public sealed class RebootIN : TOTR064_I2V2_MethodIn
   {
      #region Felder
      /// <summary>
      /// Backing field for CommandKey; it is stored as element text, so markup characters are
      /// escaped.
      /// </summary>
      String CommandKeytmp;
      #endregion

      #region Konstruktoren

      /// <summary>
      /// CommandKey stays null until it is set.
      /// </summary>
      public RebootIN()
      {
      }
      #endregion

      #region Properties

      [DefaultValue(@"")]
      [Category( @"Reboot" )]
      public String CommandKey
      {
         get { return CommandKeytmp; }
         set { CommandKeytmp = value; }
      }
      #endregion
      #region Methoden

      /// <summary>
      /// xmldoc must own xmlNodebody, because AppendChild rejects nodes from another document. Each
      /// call adds one more Reboot element.
      /// </summary>
      [return: MarshalAs( UnmanagedType.U1)]
      public override Boolean CreateXML(
         ref XmlNode xmlNodebody,
         XmlDocument xmldoc)
      {
         XmlNode tmpNode;
         XmlNode reboot = xmldoc.CreateNode(
            XmlNodeType.Element,
            StringTable.at(428),
            StringTable.at(4234),
            StringTable.at(478));
         XmlNode rebootnode2 = xmlNodebody.AppendChild(reboot);
         tmpNode = xmldoc.CreateNode(
            XmlNodeType.Element,
            StringTable.at(428),
            StringTable.at(4247),
            StringTable.at(478));
         // A null CommandKey yields an empty element that still carries the type attribute.
         tmpNode.InnerText = CommandKeytmp;
         XmlAttribute elemAttr2 = xmldoc.CreateAttribute(
            StringTable.at(784),
            StringTable.at(791),
            StringTable.at(800));
         elemAttr2.Value = StringTable.at(883);
         XmlAttribute s2 = tmpNode.Attributes.Append(elemAttr2);
         XmlNode parameterKeyNode = reboot.AppendChild(tmpNode);

         // Always true; no input is checked.
         return true;
      }
      #endregion

      private void Free()
      {
      }

      [HandleProcessCorruptedStateExceptions]
      protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
      {
         // The finally block makes the base disposal run even if Free throws.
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
