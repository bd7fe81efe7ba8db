using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// Receiver of the result of a PIN request of MbnApiHelper: the PIN state after a query, an entry
    /// or an unblock, and the completion of change, enable and disable.
    /// </summary>
    public interface IPinStateEvent
    {
        void PinInvalidEnterPin(uint attemptsRemaining, MbnPinType PinType);
        void PinInvalidEnterPuk(uint attemptsRemaining, MbnPinType PinType);
        void PinValidReady(MbnPinType PinType);
        void OnChangeComplete(MbnPinType PinType, HRESULT status);
        void OnDisableComplete(MbnPinType PinType, HRESULT status);
        void OnEnableComplete(MbnPinType PinType, HRESULT status);
    }
}
