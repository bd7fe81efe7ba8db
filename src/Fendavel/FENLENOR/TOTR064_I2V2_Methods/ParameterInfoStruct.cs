/*
 * Holds one parameter's name and whether it is writable, as filled in by
 * GetParameterNamesResp.DecodeXML. Name starts null and Writable starts false; Writable marshals
 * as a one-byte bool.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace FENLENOR.TOTR064_I2V2_Methods
{
	public sealed class ParameterInfoStruct
	{
		private string name;

		private bool writable;

		public ParameterInfoStruct()
		{
		}

		[DefaultValue("")]
		[Category("ParameterInfoStruct")]
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		[Category("ParameterInfoStruct")]
		[DefaultValue("")]
		public bool Writable
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return writable;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				writable = value;
			}
		}
	}
}
