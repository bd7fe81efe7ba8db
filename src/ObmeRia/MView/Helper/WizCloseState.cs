namespace ObmeRia.MView.Helper
{
    /// <summary>
    /// How a wizard or dialog was closed. Callers name one state in several ways; each such name
    /// has the value of its state.
    /// </summary>
    public enum WizCloseState
    {
        Cancel = 0,
        Ok,
        HardCancel,
        Error,
        xBackState,
        WizCloseState_Terminated,

        cancel = Cancel,
        ok = Ok,
        Done = Ok,
        Successful = Ok,
        Finish = Ok,
        FinishedSuccess = Ok,
        xFinishedOk = Ok,
        btfOK = Ok,
        ApplyOK = Ok,
        normal = Ok
    }
}
