/*
 * Builds the request body for a factory-reset call: a single empty element, with its prefix, name
 * and namespace taken from the string table, appended under the given body node.
 */
namespace FENLENOR.TOTR064_I2V2_Methods
{
   using System;
   using System.Runtime.CompilerServices;
   using System.Xml;
   using System.Runtime.InteropServices;
   using Common;

   public sealed class FactoryResetIn : TOTR064_I2V2_MethodIn
   {
      #region Konstruktoren

      public FactoryResetIn()
      {
      }
      #endregion
      #region Methoden

      [return: MarshalAs( UnmanagedType.U1)]
      public override Boolean CreateXML(
         ref XmlNode xmlNodebody,
         XmlDocument xmldoc)
      {
         XmlNode factoryReset = xmldoc.CreateNode(
            XmlNodeType.Element,
            StringTable.at(428),
            StringTable.at(4268),
            StringTable.at(478));
         XmlNode factoryresetnode2 = xmlNodebody.AppendChild(factoryReset);

         // Nothing here can report failure, so the result is always true. Errors from CreateNode
         // or AppendChild surface as exceptions.
         return true;
      }
      #endregion
   }
}
