/*
 * Decodes the reply to a parameter-names request into an array of ParameterInfoStruct. It requires
 * the reply element to occur exactly once. Each child of that element becomes one entry, holding a
 * name from its name node and a Writable flag from one of two recognised texts. Entries that fail
 * are logged and left out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Xml;
using Common;

namespace FENLENOR.TOTR064_I2V2_Methods
{
	public sealed class GetParameterNamesResp : TOTR064_I2V2_MethodResponse
	{
		private ParameterInfoStruct[] parameterList;

		/// <summary>
		/// Set to the total child count as a boxed int, even when some children are rejected.
		/// </summary>
		private ValueType parameterListLength;

		public GetParameterNamesResp()
		{
		}

		[Category("GetParameterNamesResponse")]
		[DefaultValue("")]
		public ParameterInfoStruct[] ParameterList
		{
			get
			{
				return parameterList;
			}
			set
			{
				parameterList = value;
			}
		}

		[Category("GetParameterNamesResponse")]
		[DefaultValue("")]
		public ValueType ParameterListLength
		{
			get
			{
				return parameterListLength;
			}
			set
			{
				parameterListLength = value;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool DecodeXML(XmlDocument xmlDocuResp)
		{
			bool flag = true;
			int num = 0;
			// Exactly one match is required; zero or several matches log the whole document and
			// make DecodeXML return false.
			XmlNodeList elementsByTagName = xmlDocuResp.GetElementsByTagName(StringTable.at(1071));
			if (elementsByTagName.Count == 1)
			{
				XmlNodeList childNodes = elementsByTagName.Item(0).ChildNodes;
				IEnumerator enumerator = childNodes.GetEnumerator();
				Dictionary<string, ArrayList> dictionary = new Dictionary<string, ArrayList>();
				// The array is sized to the child count, but num only advances for accepted
				// entries. So rejected children leave null slots at the end. For example, with 3
				// children where the second fails, the array is [first, third, null] while
				// ParameterListLength is 3.
				ParameterInfoStruct[] value = new ParameterInfoStruct[childNodes.Count - 1 + 1];
				parameterList = value;
				parameterListLength = childNodes.Count;
				if (enumerator.MoveNext())
				{
					do
					{
						IEnumerator enumerator2 = ((XmlNode)enumerator.Current).ChildNodes.GetEnumerator();
						string pname = null;
						XmlNode xmlNode = null;
						// Starts false, so a child with no name node, or whose name fails
						// GetObjectName, is never stored.
						bool flag2 = false;
						ParameterInfoStruct parameterInfoStruct = new ParameterInfoStruct();
						while (enumerator2.MoveNext())
						{
							xmlNode = (XmlNode)enumerator2.Current;
							if (xmlNode.Name.Equals(StringTable.at(529)))
							{
								parameterInfoStruct.Name = xmlNode.InnerText;
								flag2 = GetObjectName(parameterInfoStruct.Name, ref pname);
								if (!flag2)
								{
									CHTTPSOAPWebProxy.logstring(StringTable.at(2400));
									CHTTPSOAPWebProxy.logstring(StringTable.at(2597) + parameterInfoStruct.Name);
									// Stops reading this child's remaining nodes; the entry is
									// then rejected below.
									break;
								}
							}
							else if (xmlNode.Name.Equals(StringTable.at(2383)))
							{
								// Only the two recognised texts set Writable; any other text
								// clears flag2 and is logged.
								if (xmlNode.InnerText.Equals(StringTable.at(552)))
								{
									parameterInfoStruct.Writable = false;
								}
								else if (xmlNode.InnerText.Equals(StringTable.at(549)))
								{
									parameterInfoStruct.Writable = true;
								}
								else
								{
									flag2 = false;
									CHTTPSOAPWebProxy.logstring(StringTable.at(2400));
									CHTTPSOAPWebProxy.logstring(StringTable.at(2459) + xmlNode.InnerText.ToString());
								}
							}
							else
							{
								CHTTPSOAPWebProxy.logstring(StringTable.at(2400));
								CHTTPSOAPWebProxy.logstring(StringTable.at(2540) + xmlNode.InnerText.ToString());
								flag2 = false;
							}
						}
						// flag is never changed from true, so this accepts the entry exactly when
						// flag2 ended true.
						if (flag == flag2)
						{
							parameterList.SetValue(parameterInfoStruct, num);
							num++;
						}
						else
						{
							CHTTPSOAPWebProxy.logstring(StringTable.at(2400));
							// Logs the last node read for this child, or an empty string if it had
							// none.
							CHTTPSOAPWebProxy.logstring(StringTable.at(2720) + (xmlNode != null ? xmlNode.OuterXml : string.Empty));
						}
					}
					while (enumerator.MoveNext());
				}
			}
			else
			{
				CHTTPSOAPWebProxy.logstring(StringTable.at(2773));
				CHTTPSOAPWebProxy.logstring(StringTable.at(2854) + xmlDocuResp.OuterXml);
			}
			// The result reports only that the reply element was found once; rejected entries do
			// not make it false.
			return elementsByTagName.Count == 1;
		}

		private void DisposeManaged()
		{
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			if (A_0)
			{
				try
				{
					this.DisposeManaged();
				}
				finally
				{
					// finally makes sure the base class is disposed even if DisposeManaged throws.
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
