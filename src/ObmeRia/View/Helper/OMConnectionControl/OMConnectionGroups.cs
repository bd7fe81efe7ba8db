/*
 * A GroupedList of OMConnection values keyed by OMConnectionType, used by the connection model.
 */
namespace ObmeRia.View.Helper.OMConnectionControl
{
    public class OMConnectionGroups : Fendavel.MSystemHlp.Container.GroupedList<OMConnectionType, OMConnection>
    {
        #region Constructor

        public OMConnectionGroups()
        {
        }

        #endregion

    }
}
