namespace ObmeRia.View.BaseClasses
{
    /// <summary>
    /// ErrorCode of a window request (CustomEventArgs, ChangeContentEventArgs): 0 when the window
    /// carried it out.
    /// </summary>
    public enum CustomEventArgsError
    {
        Sucessfull = 0,
        NotSucessfull = 1
    }
}
