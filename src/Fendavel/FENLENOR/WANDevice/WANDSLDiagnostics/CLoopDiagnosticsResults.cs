/*
 * Holds one set of loop-diagnostics results as plain settable properties: four int values split
 * into downstream and upstream, one further downstream int, and five downstream values held as
 * strings. Each property only reads or writes its private field, with no checks or conversion.
 * Disposal releases nothing.
 */
using System.ComponentModel;
using System;
using System.Runtime.InteropServices;

namespace FENLENOR.WANDevice.WANDSLDiagnostics
{
	public sealed class CLoopDiagnosticsResults : IDisposable
	{
		/// <summary>
		/// Each property reads and writes only its own field; unset int fields stay 0.
		/// </summary>
		private int actPsdDs;

		private int actPsdUs;

		private int actAtpDs;

		private int actAtpUs;

		private int hlinScDs;

		/// <summary>
		/// No constructor or initializer sets these string fields, so they start as null, not
		/// empty, until a setter runs.
		/// </summary>
		private string hlinPsDs;

		private string qlnPsDs;

		private string snrPsDs;

		private string bitsPsDs;

		private string gainsPsDs;

		/// <summary>
		/// The shared Category attribute groups all ten properties together when the object is
		/// shown in a component-model property browser.
		/// </summary>
		[DefaultValue("")]
		[Category("NewLoopDiagnosticsResults")]
		public int NewACTPSDds
		{
			get
			{
				return actPsdDs;
			}
			set
			{
				actPsdDs = value;
			}
		}

		[DefaultValue("")]
		[Category("NewLoopDiagnosticsResults")]
		public int NewACTPSDus
		{
			get
			{
				return actPsdUs;
			}
			set
			{
				actPsdUs = value;
			}
		}

		[DefaultValue("")]
		[Category("NewLoopDiagnosticsResults")]
		public int NewACTATPds
		{
			get
			{
				return actAtpDs;
			}
			set
			{
				actAtpDs = value;
			}
		}

		[DefaultValue("")]
		[Category("NewLoopDiagnosticsResults")]
		public int NewACTATPus
		{
			get
			{
				return actAtpUs;
			}
			set
			{
				actAtpUs = value;
			}
		}

		[Category("NewLoopDiagnosticsResults")]
		[DefaultValue("")]
		public int NewHLINSCds
		{
			get
			{
				return hlinScDs;
			}
			set
			{
				hlinScDs = value;
			}
		}

		[DefaultValue("")]
		[Category("NewLoopDiagnosticsResults")]
		public string NewHLINpsds
		{
			get
			{
				return hlinPsDs;
			}
			set
			{
				hlinPsDs = value;
			}
		}

		[DefaultValue("")]
		[Category("NewLoopDiagnosticsResults")]
		public string NewQLNpsds
		{
			get
			{
				return qlnPsDs;
			}
			set
			{
				qlnPsDs = value;
			}
		}

		[Category("NewLoopDiagnosticsResults")]
		[DefaultValue("")]
		public string NewSNRpsds
		{
			get
			{
				return snrPsDs;
			}
			set
			{
				snrPsDs = value;
			}
		}

		[DefaultValue("")]
		[Category("NewLoopDiagnosticsResults")]
		public string NewBITSpsds
		{
			get
			{
				return bitsPsDs;
			}
			set
			{
				bitsPsDs = value;
			}
		}

		[Category("NewLoopDiagnosticsResults")]
		[DefaultValue("")]
		public string NewGAINSpsds
		{
			get
			{
				return gainsPsDs;
			}
			set
			{
				gainsPsDs = value;
			}
		}

		/// <summary>
		/// The body is empty, so disposing releases nothing.
		/// </summary>
		protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			// The call passes true, then tells the garbage collector to skip finalization for this
			// object.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
