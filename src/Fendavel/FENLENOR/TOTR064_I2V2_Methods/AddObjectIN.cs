/*
 * Builds the AddObject request element under a caller-supplied body node. Callers set ObjectName
 * and ParameterKey, then call CreateXML with the body node and the document that owns it.
 * CreateXML appends an outer method element to the body, and inside it the name element followed
 * by the key element. Each of the two children carries one identical typed attribute. Element and
 * attribute prefixes, names and namespaces all come from StringTable indices. Dispose runs the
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
   /// Builds the AddObject request: object name, then ParameterKey.
   /// </summary>
   public sealed class AddObjectIN : TOTR064_I2V2_MethodIn
   {
      #region Felder
      /// <summary>
      /// Backing field for ObjectName; it is null until set, and it is placed as element text, so
      /// markup characters in it are escaped rather than parsed.
      /// </summary>
      String NewObjectNameTmp;
      String ParameterKeyTmp;
      #endregion

      #region Konstruktoren

      /// <summary>
      /// Nothing is initialised here; both fields stay null until the properties are assigned.
      /// </summary>
      public AddObjectIN()
      {
      }
      #endregion

      #region Properties

      [DefaultValue(@"")]
      [Category( @"AddObject")]
      public String ObjectName
      {
         get { return NewObjectNameTmp; }
         set { NewObjectNameTmp = value; }
      }

      [DefaultValue(@"")]
      [Category( @"AddObject" )]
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
      /// xmldoc must be the document that created xmlNodebody, because AppendChild rejects nodes
      /// from another document. Each call appends one more AddObject element to the same body.
      /// </summary>
      [return: MarshalAs( UnmanagedType.U1)]
      public override Boolean CreateXML(
         ref XmlNode xmlNodebody,
         XmlDocument xmldoc)
      {
         XmlNode tmpNode;
         XmlNode addObject = xmldoc.CreateNode(
            XmlNodeType.Element,
            StringTable.at(428),
            StringTable.at(4169),
            StringTable.at(478));
         XmlNode setParaValuesChild = xmlNodebody.AppendChild(addObject);

         // Element order is name then key; both carry the same type attribute.
         tmpNode = xmldoc.CreateNode(
            XmlNodeType.Element,
            StringTable.at(428),
            StringTable.at(4188),
            StringTable.at(478));
         // A null ObjectName yields an empty element; nothing here checks it.
         tmpNode.InnerText = NewObjectNameTmp;
         // Each child gets its own attribute instance rather than sharing one.
         XmlAttribute elemAttr = xmldoc.CreateAttribute(
            StringTable.at(784),
            StringTable.at(791),
            StringTable.at(800));
         elemAttr.Value = StringTable.at(883);
         XmlAttribute s = tmpNode.Attributes.Append(elemAttr);
         XmlNode ObjectNameNode = addObject.AppendChild(tmpNode);

         // tmpNode is reused for the second element after the first is attached.
         tmpNode = xmldoc.CreateNode(
            XmlNodeType.Element,
            StringTable.at(428),
            StringTable.at(3779),
            StringTable.at(478));
         tmpNode.InnerText = ParameterKeyTmp;
         XmlAttribute elemAttr2 = xmldoc.CreateAttribute(
            StringTable.at(784),
            StringTable.at(791),
            StringTable.at(800));
         elemAttr2.Value = StringTable.at(883);
         XmlAttribute s2 = tmpNode.Attributes.Append(elemAttr2);
         XmlNode parameterKeyNode = addObject.AppendChild(tmpNode);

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
         // With true, Free runs first and the finally block still calls the base disposal if Free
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
   }
}
