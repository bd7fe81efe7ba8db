/*
 * Callbacks for a mobile broadband PIN handler: a PIN or PUK must be entered (with the attempts
 * remaining), the PIN is ready, or a change, disable or enable operation completed with an HRESULT
 * status.
 */
using Fendavel.MSystemHlp.Mbn;
using Fendavel.MSystemHlp.OS;

namespace BELVOLIA.Shared.MView
{
    /// <summary>
    /// Callbacks for PIN/PUK handling of a mobile broadband device
    /// </summary>
    public interface IPinPukState
    {
        void PinInvalidEnterPin(uint attemptsRemaining, MbnPinType PinType);
        void PinInvalidEnterPuk(uint attemptsRemaining, MbnPinType PinType);
        void PinValidReady(MbnPinType PinType);
        void OnChangeComplete(MbnPinType PinType, HRESULT status);
        void OnDisableComplete(MbnPinType PinType, HRESULT status);
        void OnEnableComplete(MbnPinType PinType, HRESULT status);
    }
}
