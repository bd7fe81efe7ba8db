namespace ObmeRia.View.Controls
{
    /// <summary>
    /// Parameter of the command that SecondaryTopNavigation raises: ID is the index of the chosen entry.
    /// </summary>
    public class TopNavigationButtonCmdParam
    {
        public TopNavigationButtonCmdParam(int id)
        {
            ID = id;
        }

        public int ID { get; private set; }
    }
}
