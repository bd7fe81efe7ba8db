/*
 * Builds the request body for a parameter-set call. CreateXML appends the method element under the
 * body node, has the base class's helper fill in the parameter name/value list, and then appends a
 * parameter-key element. The key element carries fixed type-attribute text. The public list and
 * length fields are not read by anything here.
 */
namespace FENLENOR.TOTR064_I2V2_Methods
{
   using System;
   using System.Runtime.CompilerServices;
   using System.Xml;
   using System.ComponentModel;
   using System.Runtime.InteropServices;
   using System.Collections;
   using System.Runtime.ExceptionServices;
   using Common;

   public sealed class SetParameterValuesIN : TOTR064_I2V2_MethodIn
   {
      #region Felder

      /// <summary>
      /// Passed as-is to the base-class helper, which decides how a null or empty array is handled.
      /// </summary>
      ParameterValueStruct[] ParameterListArrayTmp;
      String ParameterKeyTmp;

      public System.Collections.ArrayList ParameterListTmp = null;

      public System.Int32 iLength = 0;

      #endregion

      #region Konstruktoren

      /// <summary>
      /// If the list allocation throws, the finally block disposes the base part before the
      /// exception leaves the constructor.
      /// </summary>
      public SetParameterValuesIN()
      {
         Boolean fResult = false;
         try
         {
            ParameterListTmp = new System.Collections.ArrayList();
            fResult = true;
         }
         finally
         {
            if (false == fResult)
            {
               base.Dispose(true);
            }
         }
      }
      #endregion

      #region Properties

      [DefaultValue(@"")]
      [Category(@"SetParameterValues")]
      public ParameterValueStruct[] ParameterList
      {
         get { return ParameterListArrayTmp; }
         set { ParameterListArrayTmp = value; }
      }

      [DefaultValue(@"")]
      [Category( @"SetParameterValues")]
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

      [return: MarshalAs( UnmanagedType.U1)]
      public override Boolean CreateXML(
         ref XmlNode xmlNodebody,
         XmlDocument xmldoc)
      {
         XmlNode tmpNode;
         XmlNode parameterValues = xmldoc.CreateNode(
            XmlNodeType.Element,
            StringTable.at(428),
            StringTable.at(3742),
            StringTable.at(478));
         // The method element is attached before the list is built. A false result therefore still
         // leaves it in the body.
         XmlNode setParaValuesChild = xmlNodebody.AppendChild(parameterValues);

         // If the helper fails, this method reports false and builds nothing more.
         Boolean fResult =
            createParameterValueStructList_XML(
            xmldoc,
            parameterValues,
            ParameterListArrayTmp);
         if (false == fResult)
         {
            return false;
         }

         // The key is appended after the list, so it comes last among the method element's
         // children.
         tmpNode = xmldoc.CreateNode(
            XmlNodeType.Element,
            StringTable.at(428),
            StringTable.at(3779),
            StringTable.at(478));
         tmpNode.InnerText = ParameterKeyTmp;
         XmlAttribute elemAttr = xmldoc.CreateAttribute(
            StringTable.at(784),
            StringTable.at(791),
            StringTable.at(800));
         // The attribute value is the same fixed string-table entry whatever the key holds.
         elemAttr.Value = StringTable.at(883);
         XmlAttribute s2 = tmpNode.Attributes.Append(elemAttr);
         XmlNode parameterKeyNode = parameterValues.AppendChild(tmpNode);

         // Once the helper has succeeded, the result is always true.
         return true;

      }
      #endregion

      private void Free()
      {
      }

      #region Destructor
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
      #endregion

   }
}
