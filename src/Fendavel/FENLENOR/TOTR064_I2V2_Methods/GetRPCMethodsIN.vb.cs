/*
 * Builds the body of a request that takes no arguments. CreateXML appends one child-less element
 * to the given body node and always returns true. The element's prefix, name and namespace come
 * from the string table.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Xml;
using Common;

namespace FENLENOR.TOTR064_I2V2_Methods
{
	public sealed class GetRPCMethodsIN : TOTR064_I2V2_MethodIn
	{
		public GetRPCMethodsIN()
		{
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool CreateXML(ref XmlNode xmlNodebody, XmlDocument xmldoc)
		{
			XmlNode xmlNode = xmldoc.CreateNode(XmlNodeType.Element, StringTable.at(428), StringTable.at(2161), StringTable.at(478));
			XmlNode xmlNode2 = xmlNodebody.AppendChild(xmlNode);
			return true;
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
