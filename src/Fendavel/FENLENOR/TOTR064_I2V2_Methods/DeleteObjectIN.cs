/*
 * Builds the DeleteObject request element under a caller-supplied body node. After ObjectName and
 * ParameterKey are set, CreateXML appends an outer method element to the body. It then fills that
 * element with an object-name child and a key child, in that order. Each child has the same typed
 * attribute, whose prefix, name, namespace and value come from StringTable. The method adds to the
 * live tree directly, so a second call appends another DeleteObject element. Dispose calls the
 * empty Free and then the base disposal.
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
   /// Builds the DeleteObject request: object name, then ParameterKey.
   /// </summary>
   public sealed class DeleteObjectIN : TOTR064_I2V2_MethodIn
   {
      #region Felder
      /// <summary>
      /// Backing field for ObjectName; it is written as element text, so characters such as &lt;
      /// are escaped rather than read as markup.
      /// </summary>
      String ObjectNameTmp;
      String ParameterKeyTmp;
      #endregion
      #region Konstruktoren

      /// <summary>
      /// Both fields start null; CreateXML does not require them to be set first.
      /// </summary>
      public DeleteObjectIN()
      {
      }
      #endregion

      #region Properties

      [DefaultValue(@"")]
      [Category( @"DeleteObject")]
      public String ObjectName
      {
         get
         {
            return ObjectNameTmp;
         }
         set
         {
            ObjectNameTmp = value;
         }
      }

      [Category( @"DeleteObject")]
      [DefaultValue(@"")]
      public String ParameterKey
      {
         get
         {
            return ParameterKeyTmp;
         }
         set
         {
            ParameterKeyTmp = value;
         }
      }
      #endregion

      #region Methoden

      /// <summary>
      /// The body node and every node created here must come from xmldoc, since AppendChild rejects
      /// nodes owned by another document.
      /// </summary>
      [return: MarshalAs( UnmanagedType.U1)]
      public override Boolean CreateXML(
         ref XmlNode xmlNodebody, XmlDocument xmldoc)
      {
         XmlNode tmpNode;
         XmlNode deleteObject = xmldoc.CreateNode(
            XmlNodeType.Element,
            StringTable.at(428),
            StringTable.at(4209),
            StringTable.at(478));
         // The outer element is attached before its children are added, so each child goes
         // straight into the tree.
         XmlNode deleteObjectChild = xmlNodebody.AppendChild(deleteObject);

         // This element name is a literal, unlike the other names here taken from StringTable.
         tmpNode = xmldoc.CreateNode(
            XmlNodeType.Element,
            StringTable.at(428),
            @"ObjectName",
            StringTable.at(478));
         // A null ObjectName gives an empty element; nothing here checks it.
         tmpNode.InnerText = ObjectNameTmp;
         XmlAttribute elemAttr = xmldoc.CreateAttribute(
            StringTable.at(784),
            StringTable.at(791),
            StringTable.at(800));
         elemAttr.Value = StringTable.at(883);
         XmlAttribute s = tmpNode.Attributes.Append(elemAttr);
         XmlNode ObjectNameNode = deleteObject.AppendChild(tmpNode);

         // tmpNode is reused for the key element after the name element is attached, keeping name
         // before key.
         tmpNode = xmldoc.CreateNode(
            XmlNodeType.Element,
            StringTable.at(428),
            StringTable.at(3779),
            StringTable.at(478));
         tmpNode.InnerText = ParameterKeyTmp;
         // A separate attribute instance is made for the key element instead of reusing elemAttr.
         XmlAttribute elemAttr2 = xmldoc.CreateAttribute(
            StringTable.at(784),
            StringTable.at(791),
            StringTable.at(800));
         elemAttr2.Value = StringTable.at(883);
         XmlAttribute s2 = tmpNode.Attributes.Append(elemAttr2);
         XmlNode parameterKeyNode = deleteObject.AppendChild(tmpNode);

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
