/*
 * Gives a page typed access to its view model and parameter, and looks up resources keyed by the
 * page's own ID through the page manager.
 */
using ObmeRia.View.Helper;

namespace ObmeRia.MView.BaseClasses
{
    public class VMLPageBaseEx<VM, PARAM> : VMLPageBase
        where VM : VMPageBase
        where PARAM : ParameterBase
    {
        public VM vm
        {
            get { return GetVM<VM>(); }
        }
        public PARAM param
        {
            // Yields null, with a debug assertion, when the stored parameter is missing or of
            // another type.
            get { return GetParam<PARAM>(); }
            set { SetParam( value ); }
        }
        public string GetResourceString( string key )
        {
            return base.GetResourceString( this.ID, key );
        }
        public object GetResourceObject( string key )
        {
            return this.GetResouceObject( this.ID, key );
        }
    }
}
