/*
 * Builds and reads SOAP parameter XML for device method calls. ParameterValueStruct pairs a name
 * with an untyped value. TOTR064_I2V2_MethodIn writes an array of these under one list element and
 * has each entry write itself through its createXML. TOTR064_I2V2_MethodResponse is a base for
 * decoding replies: it turns an element into a .NET value according to its xsi:type attribute, and
 * cuts a dotted parameter path down to its object part. Failures go to CHTTPSOAPWebProxy.logstring
 * and come back as false rather than as exceptions.
 */
using System;
using System.Xml;
using System.Resources;
using System.ComponentModel;

namespace FENLENOR
{
	namespace TOTR064_I2V2_Methods
	{
        public sealed partial class ParameterValueStruct : IDisposable
        {
            //============================
            //--- Attribut
            //============================
            private string sName;
            /// <summary>
            /// Typed as object, so the same struct can carry an int, uint, bool, DateTime or
            /// string, depending on what the caller or the decoder puts into it.
            /// </summary>
            private object inValue_Out;

            //============================
            //--- Property
            //============================
            [CategoryAttribute("ParameterValueStruct"), DefaultValue("")]
            public string Name {
                get { return sName;}
                set { sName = value;}
            }

            [CategoryAttribute("ParameterValueStruct"), DefaultValue("")]
            public object Value {
                get { return inValue_Out;}
                set { inValue_Out = value;}
            }

            //============================
            //--- Konstruktor
            //============================
            public ParameterValueStruct()
            {
            }

            //============================
            //--- Dektruktor
            //============================
            private void Dispose_(){

            }

            protected void Dispose(bool bDisp){
                if (bDisp) {
                    this.Dispose_();
                }
            }

            #region IDisposable Members

            /// <summary>
            /// Runs the empty cleanup through Dispose(true), then suppresses finalization, since
            /// nothing remains to release.
            /// </summary>
            public void Dispose() {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            #endregion
        }

		public class TOTR064_I2V2_MethodIn : IDisposable
		{			
			/// <summary>
			/// Writes one list element under newnodePara and then one child per entry;
			/// listParameter must not be null, because its length is read before the loop starts.
			/// </summary>
			public bool createParameterValueStructList_XML(XmlDocument xmldoc, XmlNode newnodePara, ParameterValueStruct[] listParameter){
				bool bOk = true;
                XmlNode xnArrayValueStruct;
                XmlAttribute xNewAttribut;

                xnArrayValueStruct = xmldoc.CreateNode(XmlNodeType.Element,
                                        "soapenc",
                                        "ParameterValueStructList",
                                        "http://www.soapdevice.example");
                xNewAttribut = xmldoc.CreateAttribute("enc",
                                        "arrayType",
                                        "http://schemas.xmlsoap.org/soap/encoding/");
                // The count in the declared array type matches the array length: three entries
                // give "xsd:anyType[3]". An empty array gives "[0]", adds no children and returns
                // true.
                xNewAttribut.Value = "xsd:anyType["+listParameter.GetLength(0) +"]";
                xnArrayValueStruct.Attributes.Append(xNewAttribut);
                                
                // Children are appended afterwards to the same xnArrayValueStruct object, so they
                // end up inside the element that is already attached here.
                XmlNode xn_result = newnodePara.AppendChild(xnArrayValueStruct);

				foreach(object oParameterValueStruct in listParameter) {
                    // Each element is already a ParameterValueStruct, so the cast does not change
                    // it; a null entry would throw on the createXML call below.
                    ParameterValueStruct newParameter = oParameterValueStruct as ParameterValueStruct;
					bOk   = newParameter.createXML(xmldoc, xnArrayValueStruct);
                    if(!bOk)
                    {
                        CHTTPSOAPWebProxy.logstring("ERROR: Create ParaValueStruct Failed");
                        CHTTPSOAPWebProxy.logstring(" Type: " +
                            newParameter.Value.GetType() +
                            " Name: " + newParameter.Name +
                            " Wert: " + newParameter.Value);
                        // Stops at the first entry that fails, so the entries written before it
                        // stay in the document and the method returns false.
                        break;
                    }
				};
				return bOk;
			}

            /// <summary>
            /// Hook for derived request types to fill the SOAP body; the base version adds nothing
            /// and reports success.
            /// </summary>
            public virtual Boolean CreateXML (ref XmlNode xmlNodebody , XmlDocument xmldoc)
            {
                return true;
            }

            void Dispose_()
            {

            }

            protected virtual void Dispose(Boolean disposing)
            {
                if (disposing)
                    Dispose_();
            }

            #region IDisposable Members

            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            #endregion
        }

        public class TOTR064_I2V2_MethodResponse : IDisposable
		{
			/// <summary>
			/// Hook for derived response types; the base version reads nothing and reports success.
			/// </summary>
			public virtual Boolean DecodeXML(XmlDocument xmlDocResp){
                return true;
			}

            

            #region Help functions

            //--- Convert my attribut value in his Datatype
            public Boolean ConvertMyXML2Object(XmlNode xStructElement, ref object obj)
            {
                Boolean bOk = true;
                // Looks the attribute up by its prefixed name "xsi:type". If it is absent,
                // nodeType is null and the comparison below throws, because that line is outside
                // any try block.
                XmlNode nodeType = xStructElement.Attributes.GetNamedItem("xsi:type");

                if (String.Equals(nodeType.Value, "xsd:dateTime"))
                {
                    // Plain xsd:dateTime is kept as the raw text string, while the iso8601 branch
                    // below parses it into a DateTime.
                    obj = xStructElement.InnerText;
                }
                else if (String.Equals(nodeType.Value, "sparam:i4"))
                {                    
                    try
                    {
                        // Parses in base 10, so "-5" gives -5. Text that is not a number, or that
                        // overflows, is caught, leaves obj unchanged and gives false.
                        obj = Convert.ToInt32(xStructElement.InnerText, 10);
                    }
                    catch (System.Exception)
                    {
                        CHTTPSOAPWebProxy.logstring("ERROR: Convert Type Failed");
                        CHTTPSOAPWebProxy.logstring(" sparam:i4 XML: " + xStructElement.InnerXml);
                        bOk = false;
                    }
                }
                else if (String.Equals(nodeType.Value, "sparam:ui4"))
                {
                    try
                    {
                        // Base-10 unsigned parse; "4294967295" fits, but anything beyond it throws
                        // and is caught below.
                        obj = Convert.ToUInt32(xStructElement.InnerText, 10);
                    }
                    catch (System.Exception)
                    {
                        CHTTPSOAPWebProxy.logstring("ERROR: Convert Type Failed");
                        CHTTPSOAPWebProxy.logstring(" sparam:ui4 XML: " + xStructElement.InnerXml);
                        bOk = false;
                    }
                }				
                else if (String.Equals(nodeType.Value, "sparam:boolean"))
                {
                    try
                    {
                        // The boolean arrives as a number: "1" gives true and "0" gives false.
                        // Text such as "true" does not parse as an Int32, so it goes to the catch.
                        Int32 dummy = Convert.ToInt32(xStructElement.InnerText);
                        switch (dummy)
                        {
                            case 0:                            
                                    obj = Convert.ToBoolean("false");
                                break;
                            case 1:
                                obj = Convert.ToBoolean("true");
                                break;
                            // Any other number, for example "2", sets obj to an empty string while
                            // bOk stays true, so the caller gets a string instead of a bool.
                            default:
                                obj = "";
                                break;
                        }
                    }
                    catch (System.Exception)
                    {
                        CHTTPSOAPWebProxy.logstring("ERROR: Convert Type Failed");
                        CHTTPSOAPWebProxy.logstring(" sparam:Boolean XML: " + xStructElement.InnerText + " " + xStructElement.InnerText);
                        bOk = false;
                    }
                }                
                else if (String.Equals(nodeType.Value, "sparam:dateTime.iso8601"))
                {
                    try
                    {
                        // Utc mode converts a value that carries an offset into UTC, and parse
                        // failures go to the catch.
                        DateTime dt = XmlConvert.ToDateTime(xStructElement.InnerText, XmlDateTimeSerializationMode.Utc);
                        obj = dt;
                    }
                    catch (System.Exception)
                    {
                        CHTTPSOAPWebProxy.logstring("ERROR: Convert Type Failed");
                        CHTTPSOAPWebProxy.logstring(" sparam:dateTime.iso8601 XML: " + xStructElement.InnerXml);
                        bOk = false;
                    }
                }
                else
                {
                    // An unrecognised type is written to the console as well as logged. obj keeps
                    // whatever it held before.
                    Console.WriteLine("Datatyp {0} is unknow{1}{2}", nodeType.Value, " Value: ", xStructElement.InnerText);
                    CHTTPSOAPWebProxy.logstring("ERROR: Convert Type Failed");
                    CHTTPSOAPWebProxy.logstring(" XML: " + xStructElement.InnerXml);
                    bOk = false;
                }
                // obj is assigned only on a successful branch, so after a false result the
                // caller's variable keeps its previous value.
                return bOk;
            }

            //--- Split parameter in objectName.PropertyName
            public Boolean GetObjectName(string strParameter, ref string strObjectName)
            {
                Boolean bOk;

                //--- finde the last serperator '.' in objectName.PropertyName
                int pos = strParameter.LastIndexOf('.');
                if (pos != -1)
                {
                    strObjectName = strParameter.Substring(0, pos);
                    bOk = true;
                }
                else
                {
                    // Without any dot the input is not split; strObjectName is left unchanged and
                    // false is returned.
                    CHTTPSOAPWebProxy.logstring("ERROR: Parameter is not in the correct format");
                    CHTTPSOAPWebProxy.logstring(" PARA:" + strParameter);
                    bOk = false;
                }                
                return bOk;
            }

            #endregion

            void Dispose_()
            {
                
            }

            /// <summary>
            /// Virtual, so derived responses can add their own cleanup on top of the empty base
            /// step.
            /// </summary>
            protected virtual void Dispose(Boolean disposing)
            {
                if (disposing)
                    Dispose_();
            }

            #region IDisposable Members

            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            #endregion

		}
	}
}
