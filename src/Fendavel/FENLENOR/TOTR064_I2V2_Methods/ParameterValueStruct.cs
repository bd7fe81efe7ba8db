using System;
using System.Globalization;
using System.Xml;

namespace FENLENOR
{
	namespace TOTR064_I2V2_Methods
	{
        public sealed partial class ParameterValueStruct
        {
            /// <summary>
            /// Appends this parameter as ParameterValueStruct{Name, Value} to the list node; the value carries its
            /// xsi:type. False for a value of a type the parameter tree does not know.
            /// </summary>
            public bool createXML(XmlDocument xmldoc, XmlNode xnList)
            {
                string strType;
                string strValue;
                if (inValue_Out is string) { strType = "xsd:string"; strValue = (string)inValue_Out; }
                else if (inValue_Out is int) { strType = "xsd:int"; strValue = ((int)inValue_Out).ToString(CultureInfo.InvariantCulture); }
                else if (inValue_Out is uint) { strType = "xsd:unsignedInt"; strValue = ((uint)inValue_Out).ToString(CultureInfo.InvariantCulture); }
                else if (inValue_Out is bool) { strType = "xsd:boolean"; strValue = ((bool)inValue_Out) ? "1" : "0"; }
                else if (inValue_Out is DateTime) { strType = "xsd:dateTime"; strValue = ((DateTime)inValue_Out).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture); }
                else { return false; }

                XmlElement xnStruct = xmldoc.CreateElement("ParameterValueStruct");
                XmlElement xnName = xmldoc.CreateElement("Name");
                xnName.InnerText = sName;
                XmlElement xnValue = xmldoc.CreateElement("Value");
                XmlAttribute xType = xmldoc.CreateAttribute("xsi", "type", "http://www.w3.org/2001/XMLSchema-instance");
                xType.Value = strType;
                xnValue.Attributes.Append(xType);
                xnValue.InnerText = strValue;
                xnStruct.AppendChild(xnName);
                xnStruct.AppendChild(xnValue);
                xnList.AppendChild(xnStruct);
                return true;
            }
        }
    }
}
