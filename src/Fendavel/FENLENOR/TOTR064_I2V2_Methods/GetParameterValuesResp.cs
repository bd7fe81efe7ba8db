/*
 * Decodes the reply to a parameter-value query into an array of name/value entries. DecodeXML
 * needs exactly one list element. It then walks each child entry and, inside it, the name and
 * value children. Names are checked through the base class's GetObjectName and values are
 * converted through ConvertMyXML2Object. Only entries that end in success are stored, packed from
 * index 0 upward. The Boolean result and the log show how the last step went.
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

   public sealed class GetParameterValuesResp : TOTR064_I2V2_MethodResponse
   {

      #region Felder

      /// <summary>
      /// Sized to the full number of entries in the reply. Slots beyond the stored entries keep
      /// their default value.
      /// </summary>
      ParameterValueStruct[] ParameterListTmp;
      /// <summary>
      /// The entry count is stored boxed. It counts every child of the list element, including
      /// entries that were rejected.
      /// </summary>
      System.ValueType ParameterListLengthTmp;

      #endregion

      #region Konstruktoren

      public GetParameterValuesResp()
      {

      }
      #endregion

      #region Properties

      [DefaultValue(@"")]
      [Category(@"GetParameterValuesResponse")]
      public ParameterValueStruct[] ParameterList
      {
         get { return ParameterListTmp; }
         set { ParameterListTmp = value; }
      }

      [DefaultValue(@"")]
      [Category(@"GetParameterValuesResponse")]
      public System.ValueType ParameterListLength
      {
         get { return ParameterListLengthTmp; }
         set { ParameterListLengthTmp = value; }
      }
      #endregion

      #region Methoden

      [return: MarshalAs( UnmanagedType.U1)]
      public override Boolean DecodeXML(
         XmlDocument xmlDocuResp)
      {
         Boolean fnResult = true;

         ParameterValueStruct ParameterListReturnTMP;
         Boolean bRetTmp = false;
         Boolean fResult = false;
         XmlNode childNode = null;
         IEnumerator childenum;
         Int32 entries = 0;
         XmlNodeList paramnodelist2;
         IEnumerator param2enum;
         XmlNode param2 = null;
         object value = null;

         XmlNodeList paramnodelist = xmlDocuResp.GetElementsByTagName(
            StringTable.at(1071));
         // With no list element or several of them, the reply is logged and false is returned
         // without touching the existing properties.
         if (1 == paramnodelist.Count)
         {
            paramnodelist2 = paramnodelist[0].ChildNodes;
            param2enum = paramnodelist2.GetEnumerator();
            ParameterValueStruct[] ParameterListtemp1 =
               new ParameterValueStruct[paramnodelist2.Count];
            this.ParameterListTmp = ParameterListtemp1;
            this.ParameterListLengthTmp = (System.ValueType)(paramnodelist2.Count);
            entries = 0;

            // fResult is reset only here, not for each entry. An entry with no children therefore
            // takes on the previous entry's outcome; for a first entry that outcome is false.
            fResult = false;

            while (param2enum.MoveNext())
            {
               childNode = (XmlNode)param2enum.Current;
               childenum = childNode.ChildNodes.GetEnumerator();
               String ParameterInfo = null;
               ParameterListReturnTMP = new ParameterValueStruct();
               if (childenum.MoveNext())
               {
                  while (true)
                  {
                     param2 = (XmlNode)childenum.Current;
                     // A name failure breaks out of this entry's loop, so any value child that
                     // follows it is not read.
                     if (param2.Name.Equals(StringTable.at(529)))
                     {
                        ParameterListReturnTMP.Name = param2.InnerText;
                        fResult = this.GetObjectName(
                           ParameterListReturnTMP.Name,
                           ref ParameterInfo);
                        if (false == fResult)
                        {
                           CHTTPSOAPWebProxy.logstring(StringTable.at(3071));
                           CHTTPSOAPWebProxy.logstring(StringTable.at(2597) + ParameterListReturnTMP.Name);
                           break;
                        }
                     }
                     else
                        if (param2.Name.Equals(StringTable.at(538)))
                        {
                           value = null;
                           fResult = this.ConvertMyXML2Object(
                              param2,
                              ref value);
                           // On a failed conversion the loop stops; Value is assigned only after a
                           // conversion succeeds.
                           if (false == fResult)
                           {
                              CHTTPSOAPWebProxy.logstring(StringTable.at(3071));
                              CHTTPSOAPWebProxy.logstring(StringTable.at(3132) + ParameterListReturnTMP.Name +
                                                    StringTable.at(3245) + ParameterListReturnTMP.Value);
                              break;
                           }
                           else
                           {
                              ParameterListReturnTMP.Value = value;
                              bRetTmp = true;
                           }
                        }
                        else
                        {
                           // An unknown child marks the entry as failed but lets the loop go on.
                           // Because bRetTmp is set true here, a failure is signalled only by the
                           // check after the loop.
                           CHTTPSOAPWebProxy.logstring(StringTable.at(3071));
                           CHTTPSOAPWebProxy.logstring(StringTable.at(2540) +
                                                 param2.OuterXml.ToString());
                           bRetTmp = true;
                           fResult = false;
                        }
                     if (false == childenum.MoveNext())
                     {
                        break;
                     }
                  }
               }

               // fnResult is always true, so this tests whether the entry ended in success.
               if (fnResult == fResult)
               {
                  // entries counts stored items only. If the second of three entries fails, the
                  // third is stored at index 1 and index 2 stays at its default value.
                  this.ParameterListTmp.SetValue(ParameterListReturnTMP, entries);
                  entries++;
               }
               else
               {
                  CHTTPSOAPWebProxy.logstring(StringTable.at(3071));
                  CHTTPSOAPWebProxy.logstring(StringTable.at(2720) +
                                        xmlDocuResp.OuterXml.ToString());
                  // bRetTmp holds the last outcome written. Entries ok, ok, failed return false;
                  // failed then ok return true, because the later value sets it back to true.
                  bRetTmp = false;
               }
            }
         }
         else
         {
            CHTTPSOAPWebProxy.logstring(StringTable.at(3268));
            CHTTPSOAPWebProxy.logstring(StringTable.at(2854) +
                                  xmlDocuResp.OuterXml);
            bRetTmp = false;
         }
         // An empty list element leaves bRetTmp at its initial false, even though the array and
         // length are set to 0.
         return bRetTmp;
      }
      #endregion

      private void Free()
      {
      }

      [HandleProcessCorruptedStateExceptions]
      protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
      {
         if ( A_0)
         {
            try
            {
               Free();

            }
            finally
            {
               base.Dispose( true);
            }
         }
         else
         {
            base.Dispose( false);
         }
      }
   }
}
