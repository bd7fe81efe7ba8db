using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Data;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Interfaces;

namespace ObmeRia.MView
{
	/// <summary>
	/// Observable collection whose change notifications can be paused and whose selection can be
	/// found again after its items are replaced.
	/// </summary>
	public class CustomObservableCollection<IType> :
		ObservableCollection<IType>
	{
		/// <summary>
		/// Returns the default view for this collection. It is null if that view is not a
		/// ListCollectionView, and the filter methods then throw.
		/// </summary>
		public ListCollectionView View
		{
			get
			{
				return CollectionViewSource.GetDefaultView( this )
					as ListCollectionView;
			}
		}

		public void AddFilter(Predicate<object> predobj)
		{
			this.View.Filter = predobj;
		}

		/// <summary>
		/// Raises a Reset event so bound views rebuild after a batch of changes. It is suppressed
		/// while notifications are disabled.
		/// </summary>
		public void FireCollectionChanged()
		{
			NotifyCollectionChangedEventArgs arg =
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Reset );
			OnCollectionChanged( arg );
		}

		Boolean _signalCollectionChangedAllowed = true;

		public IType SavedSelection
		{
			get;
			set;
		}

		/// <summary>
		/// Finds the item equal to SavedSelection by VMDEquals rather than by reference, so a
		/// selection survives its item being recreated. Returns the default value when nothing is
		/// saved, the saved item offers no IVMDEquals, or nothing matches. When several items
		/// match, the first one is returned.
		/// </summary>
		public IType FindSelectionToRestore()
		{
			IType outType = default( IType );

			if (this.SavedSelection == null)
			{
				return default( IType );
			}

			IVMDEquals eqType = GetIVMDEqualsFromIType( this.SavedSelection );

			if (eqType == null)
			{
				return outType;
			}

			foreach (var innerType in this.Items)
			{
				IVMDEquals eqInnerType = GetIVMDEqualsFromIType( innerType );

				if (eqInnerType != null)
				{
					if (eqInnerType.VMDEquals( eqType ))
					{
						outType = innerType;
						break;
					}
				}
			}
			return outType;
		}

		public Boolean SaveSelection(IType selection)
		{
			// Stores the selection, whether or not it is still in the collection.
			this.SavedSelection = selection;
			return true;
		}

		/// <summary>
		/// Uses the item itself when it implements IVMDEquals, otherwise the last inner value of an
		/// IMViewTypeValueAccessor, and otherwise returns null.
		/// </summary>
		private IVMDEquals GetIVMDEqualsFromIType(IType t)
		{
			IVMDEquals retVal = null;
			retVal = t as IVMDEquals;

			if (retVal != null)
			{
				return retVal;
			}

			IMViewTypeValueAccessor acs = t as IMViewTypeValueAccessor;

			if (acs != null)
			{
				IVMDEquals eqVal = acs.GetLastInnerValueAsObject() as IVMDEquals;

				if (eqVal != null)
				{
					retVal = eqVal;
				}
			}
			return retVal;
		}

		/// <summary>
		/// While disabled, change events are dropped rather than queued, so a FireCollectionChanged
		/// after re-enabling is needed to resync bound views.
		/// </summary>
		protected override void OnCollectionChanged(
			NotifyCollectionChangedEventArgs e)
		{
			if (this._signalCollectionChangedAllowed)
			{
				base.OnCollectionChanged( e );
			}
		}

		protected override void OnPropertyChanged(
			System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (this._signalCollectionChangedAllowed)
			{
				base.OnPropertyChanged( e );
			}
		}

		/// <summary>
		/// Stops raising CollectionChanged and PropertyChanged notifications.
		/// </summary>
		public void DisableCollectionChangedEvents()
		{
			this._signalCollectionChangedAllowed = false;
		}

		/// <summary>
		/// Resumes raising CollectionChanged and PropertyChanged notifications.
		/// </summary>
		public void EnableCollectionChangedEvents()
		{
			this._signalCollectionChangedAllowed = true;
		}
	}
}
