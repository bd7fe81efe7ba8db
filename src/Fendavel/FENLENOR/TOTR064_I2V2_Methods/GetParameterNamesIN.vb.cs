/*
 * Builds the request element for a parameter-name query. CreateXML appends one method element to
 * the caller's body node and gives it two children: one holds ParameterPath as text, and one holds
 * NextLevel as one of two fixed strings, each child with one attribute. Both properties are read
 * when CreateXML runs, so set them before calling it.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml;
using Common;

namespace FENLENOR.TOTR064_I2V2_Methods
{
	public sealed class GetParameterNamesIN : TOTR064_I2V2_MethodIn
	{
		/// <summary>
		/// Copied unchanged into the first child's text.
		/// </summary>
		private string parameterPath;

		private bool nextLevel;

		public GetParameterNamesIN()
		{
		}

		[DefaultValue("")]
		[Category("GetParameterNames")]
		public string ParameterPath
		{
			get
			{
				return parameterPath;
			}
			set
			{
				parameterPath = value;
			}
		}

		[Category("GetParameterNames")]
		[DefaultValue("")]
		public bool NextLevel
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return nextLevel;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				nextLevel = value;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool CreateXML(ref XmlNode xmlNodebody, XmlDocument xmldoc)
		{
			// The method element and both children are created with the same prefix and namespace
			// arguments.
			XmlNode xmlNode = xmldoc.CreateNode(XmlNodeType.Element, StringTable.at(428), StringTable.at(2973), StringTable.at(478));
			XmlNode newChild = xmlNodebody.AppendChild(xmlNode);
			XmlNode xmlNode2 = xmldoc.CreateNode(XmlNodeType.Element, StringTable.at(428), StringTable.at(3008), StringTable.at(478));
			xmlNode2.InnerText = parameterPath;
			// Three-argument overload (prefix, local name, namespace); the second attribute uses
			// the two-argument qualified-name form.
			XmlAttribute xmlAttribute = xmldoc.CreateAttribute(StringTable.at(784), StringTable.at(791), StringTable.at(800));
			xmlAttribute.Value = StringTable.at(883);
			XmlAttribute appendedAttribute = xmlNode2.Attributes.Append(xmlAttribute);
			XmlNode xmlNode3 = xmlNode.AppendChild(xmlNode2);
			XmlNode xmlNode4 = xmldoc.CreateNode(XmlNodeType.Element, StringTable.at(428), StringTable.at(3035), StringTable.at(478));
			// NextLevel is written as the same two boolean strings the response decoder accepts.
			if (true == nextLevel)
			{
				xmlNode4.InnerText = StringTable.at(549);
			}
			else
			{
				xmlNode4.InnerText = StringTable.at(552);
			}
			XmlAttribute xmlAttribute2 = xmldoc.CreateAttribute(StringTable.at(1478), StringTable.at(800));
			xmlAttribute2.Value = StringTable.at(3054);
			XmlAttribute appendedAttribute2 = xmlNode4.Attributes.Append(xmlAttribute2);
			XmlNode newChild2 = xmlNode.AppendChild(xmlNode4);
			// Always true; nothing in this method reports failure.
			return true;
		}
	}
}
