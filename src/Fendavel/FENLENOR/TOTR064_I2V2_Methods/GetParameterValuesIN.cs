/*
 * Builds the request body for a parameter-value query from an array of parameter names. CreateXML
 * adds the method element under the body node and, when names are set, a container element. The
 * container carries a SOAP-style array-type attribute holding the name count, and one child
 * element per name in array order. With no names set, the method element is left empty. The public
 * list and length fields are not read by anything here.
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

   public sealed class GetParameterValuesIN : TOTR064_I2V2_MethodIn
   {
      #region Felder
      String[] ParameterNamesArrayTmp;

      public System.Collections.ArrayList ParameterNamesTmp = null;

      public Int32 iLength = 0;

      #endregion

      #region Konstruktoren

      /// <summary>
      /// If the list allocation throws, the finally block disposes the base part before the
      /// exception leaves the constructor.
      /// </summary>
      public GetParameterValuesIN()
      {
         Boolean fResult = false;
         try
         {
            ParameterNamesTmp = new System.Collections.ArrayList();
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

      [Category( @"GetParameterValues")]
      [DefaultValue(@"")]
      public String[] ParameterNames
      {
         get
         {
            return ParameterNamesArrayTmp;
         }
         set
         {
            ParameterNamesArrayTmp = value;
         }
      }
      #endregion

      #region Methoden

      /// <summary>
      /// Always returns true. Failures appear only as exceptions from the XML calls.
      /// </summary>
      [return: MarshalAs( UnmanagedType.U1)]
      public override Boolean CreateXML(ref XmlNode xmlNodebody, XmlDocument xmldoc)
      {
         #region Lokale Variablen

         XmlAttribute arrayType;
         String[] ParameterNamesCopy;
         System.Collections.IEnumerator myEnumParameterNamesTmp;
         XmlNode child = null;
         XmlNode parameternodes;

         #endregion
         XmlNode rootnode2 = xmldoc.CreateNode(
            XmlNodeType.Element,
            StringTable.at(428),
            StringTable.at(3351),
            StringTable.at(478));
         xmlNodebody.AppendChild(rootnode2);
         parameternodes = xmldoc.CreateNode(
            XmlNodeType.Element,
            StringTable.at(428),
            StringTable.at(3388),
            StringTable.at(478));

         ParameterNamesCopy = this.ParameterNamesArrayTmp;
         // When ParameterNames is null, the container is never attached, so the request holds only
         // the empty method element.
         if (null != ParameterNamesCopy)
         {
            arrayType = xmldoc.CreateAttribute(
               StringTable.at(1098), StringTable.at(1115),
               StringTable.at(1134));
            // The count is inserted between two string-table parts. For example, three names
            // produce the first part, then "3", then the second part.
            arrayType.Value = string.Concat(
               StringTable.at(3417), ParameterNamesCopy.GetLength( 0), StringTable.at(1260));
            XmlAttribute elementAttribute2 = parameternodes.Attributes.Append( arrayType);
            XmlNode paramlist2 = rootnode2.AppendChild(parameternodes);

            #region Zaehlschleife

            myEnumParameterNamesTmp = ParameterNamesArrayTmp.GetEnumerator();
            // MoveNext is called before the loop, so an empty array yields a container with a
            // count of 0 and no children.
            if (myEnumParameterNamesTmp.MoveNext())
            {
               while (true)
               {
                  child = xmldoc.CreateNode(
                     XmlNodeType.Element, StringTable.at(3440), StringTable.at(3447),
                     StringTable.at(3460));
                  // Each name becomes the text of its own child element. A null entry would throw
                  // NullReferenceException at ToString.
                  child.InnerText = myEnumParameterNamesTmp.Current.ToString();
                  XmlNode addnode2 = parameternodes.AppendChild(child);
                  if (false == myEnumParameterNamesTmp.MoveNext())
                  {
                     break;
                  }
               }
            }

            #endregion
         }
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
