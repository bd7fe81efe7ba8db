/*
 * Gives static access to mobile broadband PIN management through MbnApiHelper, opening the shared
 * API on first use. Each PIN method runs its call through callMbnApi4PINManagement, which opens
 * the API when it is not open and then returns the call's HRESULT. Outcomes are reported through a
 * PinStateEventSink, which forwards each IPinStateEvent callback unchanged to a caller-supplied
 * IPinPukState. The API stays open across calls until ClearApiUsage closes it.
 */
using System;

using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Mbn;

namespace BELVOLIA.Shared.MView
{
	public class VMLMbnHelper {

			public VMLMbnHelper()
			{
			}

			/// <summary>
			/// Closes only when open, so calling it with nothing open does nothing. A later PIN
			/// call will reopen the API.
			/// </summary>
			public static void ClearApiUsage()
			{
				if (MbnApiHelper.IsOpen)
				{
					MbnApiHelper.Close();
				}
			}

			#region PIN-Management

			/// <summary>
			/// The interface is implemented explicitly, so these handlers are reachable only
			/// through an IPinStateEvent reference. The sink adds no logic of its own.
			/// </summary>
			public class PinStateEventSink : IPinStateEvent
			{
				readonly IPinPukState _cb;
				public PinStateEventSink(IPinPukState cb)
				{
					_cb = cb;
				}

				void Fendavel.MSystemHlp.Mbn.IPinStateEvent.PinInvalidEnterPin(uint attemptsRemaining, Fendavel.MSystemHlp.Mbn.MbnPinType  PinType)
				{
          _cb.PinInvalidEnterPin(attemptsRemaining, PinType);
				}

				void Fendavel.MSystemHlp.Mbn.IPinStateEvent.PinInvalidEnterPuk(uint attemptsRemaining, Fendavel.MSystemHlp.Mbn.MbnPinType  PinType)
				{
          _cb.PinInvalidEnterPuk(attemptsRemaining, PinType);
				}

				void Fendavel.MSystemHlp.Mbn.IPinStateEvent.PinValidReady(Fendavel.MSystemHlp.Mbn.MbnPinType PinType)
				{
          _cb.PinValidReady(PinType);
				}

				void Fendavel.MSystemHlp.Mbn.IPinStateEvent.OnChangeComplete(Fendavel.MSystemHlp.Mbn.MbnPinType PinType, HRESULT status)
				{
          _cb.OnChangeComplete(PinType, status);
				}

				void Fendavel.MSystemHlp.Mbn.IPinStateEvent.OnDisableComplete(Fendavel.MSystemHlp.Mbn.MbnPinType PinType, HRESULT status)
				{
          _cb.OnDisableComplete(PinType, status);
				}

				void Fendavel.MSystemHlp.Mbn.IPinStateEvent.OnEnableComplete(Fendavel.MSystemHlp.Mbn.MbnPinType PinType, HRESULT status)
				{
          _cb.OnEnableComplete(PinType, status);
				}
			}

		/// <summary>
		/// No exception is caught here, so failures from Open or from the call itself reach the
		/// caller instead of an HRESULT.
		/// </summary>
		private static HRESULT callMbnApi4PINManagement(Func<HRESULT> act) {
			if (!MbnApiHelper.IsOpen)
			{
				MbnApiHelper.Open();
			}
			return act();
    }

		public static HRESULT GetPinState(string MbnInterfaceID, PinStateEventSink callback)
		{
			return callMbnApi4PINManagement(() => MbnApiHelper.GetPinState(MbnInterfaceID, callback));
		}

		/// <summary>
		/// The arguments are reordered for MbnApiHelper, which expects the interface ID after the
		/// PIN and PIN type. The other wrappers follow the same pattern.
		/// </summary>
		public static HRESULT EnterPin(string MbnInterfaceID, string PIN, MbnPinType PinType, PinStateEventSink callback)
		{
			return callMbnApi4PINManagement(() => MbnApiHelper.EnterPin(PIN, PinType, MbnInterfaceID, callback));
		}

		/// <summary>
		/// The PUK call also carries the new PIN that is set once the PUK is accepted.
		/// </summary>
		public static HRESULT EnterPuk(string MbnInterfaceID, string Puk, MbnPinType PinType, string newPIN, PinStateEventSink callback)
		{
			return callMbnApi4PINManagement(() => MbnApiHelper.EnterPuk(Puk, PinType, newPIN, MbnInterfaceID, callback));
		}

		public static HRESULT ChangePin(string MbnInterfaceID, string PIN, string newPIN, MbnPinType PinType, PinStateEventSink callback)
		{
			return callMbnApi4PINManagement(() => MbnApiHelper.ChangePin(PIN, newPIN, PinType, MbnInterfaceID, callback));
		}

		public static HRESULT EnablePin(string MbnInterfaceID, string PIN, MbnPinType PinType, PinStateEventSink callback)
		{
			return callMbnApi4PINManagement(() => MbnApiHelper.EnablePin(PIN, PinType, MbnInterfaceID, callback));
		}

		public static HRESULT DisablePin(string MbnInterfaceID, string PIN, MbnPinType PinType, PinStateEventSink callback)
		{
			return callMbnApi4PINManagement(() => MbnApiHelper.DisablePin(PIN, PinType, MbnInterfaceID, callback));
		}

		#endregion
	}
}
