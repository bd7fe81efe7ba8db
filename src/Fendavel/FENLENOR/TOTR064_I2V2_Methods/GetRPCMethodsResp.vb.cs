/*
 * Decodes the reply to a method-list request. DecodeXML finds the single result element by tag
 * name and copies each child's inner text into MethodList, in document order. Zero or several
 * matching elements are logged and give false, leaving MethodList as it was.
 */
using System.Collections;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Xml;
using Common;

namespace FENLENOR.TOTR064_I2V2_Methods
{
	public sealed class GetRPCMethodsResp : TOTR064_I2V2_MethodResponse
	{
		private string[] methodList;

		public GetRPCMethodsResp()
		{
		}

		[Category("GetRPCMethodsResponse")]
		[DefaultValue("")]
		public string[] MethodList
		{
			get
			{
				return methodList;
			}
			set
			{
				methodList = value;
			}
		}

		public void CopyData(GetRPCMethodsResp source)
		{
			// Copies the array reference, so both objects then share one array.
			methodList = source.methodList;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool DecodeXML(XmlDocument xmlDocResp)
		{
			int num = 0;
			// The tag is searched across the whole document, so a match anywhere counts toward the
			// one-match check.
			XmlNodeList elementsByTagName = xmlDocResp.GetElementsByTagName(StringTable.at(2188));
			bool result;
			if (elementsByTagName.Count == 1)
			{
				XmlNodeList childNodes = elementsByTagName.Item(0).ChildNodes;
				// One slot per child node, so text and comment children take a slot too; an empty
				// list gives a zero-length array.
				string[] value = new string[childNodes.Count - 1 + 1];
				methodList = value;
				IEnumerator enumerator = childNodes.GetEnumerator();
				checked
				{
					if (enumerator.MoveNext())
					{
						do
						{
							object current = enumerator.Current;
							// Each child's inner text becomes a method name, in document order.
							methodList.SetValue(((XmlNode)current).InnerText.ToString(), num);
							// num follows the child index, so 3 children fill slots 0, 1 and 2 and
							// never overrun the array.
							num++;
						}
						while (enumerator.MoveNext());
					}
					result = true;
				}
			}
			else
			{
				CHTTPSOAPWebProxy.logstring(StringTable.at(2209));
				CHTTPSOAPWebProxy.logstring(StringTable.at(2282) + xmlDocResp.OuterXml);
				result = false;
			}
			return result;
		}

		private void DisposeManaged()
		{
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			// With false, local cleanup is skipped and only the base disposal runs.
			if (A_0)
			{
				try
				{
					this.DisposeManaged();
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
