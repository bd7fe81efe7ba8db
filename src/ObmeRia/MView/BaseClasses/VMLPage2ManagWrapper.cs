using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ObmeRia.MView.BaseClasses
{
	/// <summary>
	/// Forwards page lifecycle calls to an optional page manager; with no manager each call falls
	/// back to a fixed default.
	/// </summary>
	public class VMLPage2ManagWrapper
	{
		public VMLPageManagBase _PM;

		/// <summary>
		/// used in ObmeRia/MView/BaseClasses
		/// </summary>
		public void PageCalledOnInitPage( VMLPageBase page )
		{
			if ( _PM != null )
				_PM.PageCalledOnInitPage( page );
		}

		/// <summary>
		/// used in ObmeRia/MView/BaseClasses
		/// </summary>
		/// <param name="page"></param>
		public bool PageCalledOnSetActive( VMLPageBase page )
		{
			// Without a manager, activation is allowed.
			bool b = true;		// vorgabe true,
			if ( _PM != null )
				if ( !_PM.PageCalledOnSetActive( page ) )
					b = false;
			return b;
		}

		/// <summary>
		/// used in ObmeRia/MView/BaseClasses
		/// </summary>
		/// <param name="page"></param>
		public void PageCalledOnShowPage( VMLPageBase page )
		{
			if ( _PM != null )
				_PM.PageCalledOnShowPage( page );
		}

		/// <summary>
		/// used in ObmeRia/MView/BaseClasses
		/// </summary>
		/// <param name="page"></param>
		public bool PageCalledOnKillActive( VMLPageBase page )
		{
			// Without a manager, leaving the page is allowed.
			bool b = true;		// vorgabe true,
			if ( _PM != null )
				if ( !_PM.PageCalledOnKillActive( page ) )
					b = false;
			return b;
		}

		/// <summary>
		/// used in ObmeRia/MView/BaseClasses
		/// </summary>
		/// <param name="page"></param>
		public void PageCalledOnHidePage( VMLPageBase page )
		{
			if ( _PM != null )
				_PM.PageCalledOnHidePage( page );
		}

		/// <summary>
		/// used in ObmeRia/MView/BaseClasses
		/// </summary>
		/// <param name="page"></param>
		public void PageCalledOnCleanupPage( VMLPageBase page )
		{
			if ( _PM != null )
				_PM.PageCalledOnCleanupPage( page );
		}

        /// <summary>
        /// used in ObmeRia/MView/BaseClasses
        /// </summary>
        /// <param name="page"></param>
        public void PageCalledPostOnLoaded(VMLPageBase page)
        {
            if (_PM != null)
                _PM.PageCalledPostOnLoaded(page);
        }

		/// <summary>
		/// used in ObmeRia/MView/BaseClasses
		/// </summary>
		/// <param name="page"></param>
		public bool PageCalledOnQueryIsModified( VMLPageBase page )
		{
			// Without a manager, a page counts as unmodified, whatever its own IsModified says.
			bool b = false;		// vorgabe false
			if ( _PM != null )
				b = _PM.PageCalledOnQueryIsModified( page );
			return b;
		}

		/// <summary>
		/// used in ObmeRia/MView/BaseClasses
		/// </summary>
		/// <param name="page"></param>
		public bool PageCalledOnQueryCancel( VMLPageBase page )
		{
			// Without a manager, cancel is allowed.
			bool b = true;		// vorgabe true,
			if ( _PM != null )
				b = _PM.PageCalledOnQueryCancel( page );
			return b;
		}

		/// <summary>
		/// used in ObmeRia/MView/BaseClasses
		/// </summary>
		/// <param name="page"></param>
		public void PageCalledOnCancel( VMLPageBase page )
		{
			if ( _PM != null )
				_PM.PageCalledOnCancel( page );
		}

		/// <summary>
		/// used in ObmeRia/MView/BaseClasses
		/// </summary>
		/// <param name="page"></param>
		public bool PageCalledOnApply( VMLPageBase page )
		{
			bool b = true;		// vorgabe true,
			if ( _PM != null )
				b = _PM.PageCalledOnApply( page );
			return b;
		}

		/// <summary>
		/// used in ObmeRia/MView/BaseClasses
		/// </summary>
		/// <param name="page"></param>
		public void PageCalledOnOK( VMLPageBase page )
		{
			if ( _PM != null )
				_PM.PageCalledOnOK( page );
		}
		/// <summary>
		/// used in ObmeRia/MView/BaseClasses
		/// </summary>
		/// <param name="page"></param>
		public bool PageCalledOnNext( VMLPageBase page )
		{
			// Without a manager, moving forward succeeds.
			bool b = true;		// vorgabe true,
			if ( _PM != null )
				b = _PM.PageCalledOnNext( page );
			return b;
		}

        /// <summary>
        /// used in ObmeRia/MView/BaseClasses
        /// </summary>
        /// <param name="actPage"></param>
        /// <param name="addPrevPage2Stack">the page from which the wizard is called will be added to the history stack</param>
        /// <param name="clearPageStack">the history stack will be cleared, so no back navigation will be possible any more</param>
        public bool PageCalledOnNext(VMLPageBase actPage, bool addPrevPage2Stack, bool clearPageStack)
        {
            bool b = true;		// vorgabe true,
            if (_PM != null)
                b = _PM.PageCalledOnNext(actPage, addPrevPage2Stack, clearPageStack);
            return b;
        }

		/// <summary>
		/// used in ObmeRia/MView/BaseClasses
		/// </summary>
		/// <param name="page"></param>
		public bool PageCalledOnBack( VMLPageBase page )
		{
			bool b = true;		// vorgabe true,
			if ( _PM != null )
				b = _PM.PageCalledOnBack( page );
			return b;
		}

		/// <summary>
		/// used in ObmeRia/MView/BaseClasses
		/// </summary>
		/// <param name="page"></param>
		public bool PageCalledOnFinish( VMLPageBase page )
		{
			bool b = true;		// vorgabe true,
			if ( _PM != null )
				b = _PM.PageCalledOnFinish( page );
			return b;
		}

		/// <summary>
		/// used in ObmeRia/MView/BaseClasses
		/// </summary>
		/// <param name="page"></param>
		public void PageCalledOnNotifyPage( VMLPageBase page, object payload )
		{
			if ( _PM != null )
				_PM.PageCalledOnNotifyPage( page, payload );
		}
		
		/// <summary>
		/// Returns null when no manager is set, so callers must handle a missing owner window.
		/// </summary>
		public Window SafeOwner()
		{
			Window owner = null;
			if ( _PM != null )
				owner = _PM.wndOwnable;

			return owner;
		}

        /// <summary>
        /// Used in ObmeRia.MViewHelper.MResourceAccess.ResourceLoader
        /// </summary>
        /// <param name="pageid"></param>
        /// <param name="key"></param>
        /// <returns></returns>
		public virtual string GetResourceString(int? pageid, string key)
		{
			// Without a manager, an empty string comes back instead of null.
			string strTg = string.Empty;
			if ( _PM != null )
				strTg = _PM.GetResourceString( pageid, key );

			return strTg;
		}

        /// <summary>
        /// Without a manager, this returns null.
        /// </summary>
        protected object GetResouceObject(int? pageID, string key)
        {
            object o = null;
            if (_PM != null)
                o = _PM.GetResourceObject(pageID, key);

            return o;
        }
	}
}
