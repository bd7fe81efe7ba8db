/*
 * Holds one fault reported for a single parameter when parameter values are set: the parameter's
 * name, a numeric fault code and a fault text, each a plain get/set property with no checks.
 */
using System;
using System.ComponentModel;

namespace FENLENOR.TOTR064_I2V2_Methods
{
	public sealed class SetParameterValuesFault : IDisposable
	{
		private string parameterName;

		private uint faultCode;

		private string faultString;

		[Category("SetParameterValuesFault")]
		[DefaultValue("")]
		public string ParameterName
		{
			get
			{
				return this.parameterName;
			}
			set
			{
				this.parameterName = value;
			}
		}

		[Category("SetParameterValuesFault")]
		[DefaultValue("")]
		public uint FaultCode
		{
			get
			{
				return this.faultCode;
			}
			set
			{
				this.faultCode = value;
			}
		}

		[Category("SetParameterValuesFault")]
		[DefaultValue("")]
		public string FaultString
		{
			get
			{
				return this.faultString;
			}
			set
			{
				this.faultString = value;
			}
		}

		private void ReleaseManagedResources()
		{
		}

		/// <summary>
		/// Dispose() calls this with true, but ReleaseManagedResources is empty, so disposing
		/// changes nothing and the three values stay readable.
		/// </summary>
		protected void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.ReleaseManagedResources();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
