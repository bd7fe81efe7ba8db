namespace BELVOLIA.OM2bPages.Card_Apollo
{
    /// <summary>
    /// Values are the order actions a command can carry; Unknown is zero so a default value means
    /// no action was chosen.
    /// </summary>
    enum CMDApolloOrderAction
    {
        Unknown = 0,
        Booked,
        Reactivated
    }
}
