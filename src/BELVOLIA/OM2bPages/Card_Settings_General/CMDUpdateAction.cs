namespace BELVOLIA.OM2bPages.Card_Settings_General
{
    /// <summary>
    /// Update actions a command can carry; Unknown is zero so a default value means no action was
    /// chosen.
    /// </summary>
    enum CMDUpdateAction
    {
        Unknown = 0,
        UpdateCheck,
        DoUpdate
    }
}
