/*
 * Tracks an object's current visibility state and records the local time of each change between
 * NotInit, Error, Detected and NotDetected. Each change is written to its own DateTime property,
 * twelve in all. The Visibility setter is the only place these times are written.
 * GetLastChangeDateTime reads the three times that lead into a given state and returns the latest.
 * DBInit resets the state and the times without going through the setter. The merge methods take
 * the visibility and then every time from another instance via ch, before passing on to the base
 * class merge.
 */
using System;
using Fendavel.MSystemHlp;

namespace Fendavel.MInfraIS2.Info
{
	/// <summary>
	/// Base class for UPnP objects such as Device, Service, Port.
	/// meanwhile also for AvalancheClient
	/// </summary>
	[Serializable]
	[System.Runtime.Serialization.DataContract()]
	public class CMIOB_VisibilityBaseOb : CMIOB_BaseOb
	{
		[System.Runtime.Serialization.DataMember(Order = 1)]
		public Visibility _Visibility;

		/// <summary>
		///Auto-triggers set of updates of LastVisibility##2##DateTime props and then sets new visibility
		/// </summary>
		public virtual Visibility Visibility
		{
			get
			{
				return _Visibility;
			}
			set
			{
				// Assigning the value already held does nothing: no time is recorded, and
				// _LastVisibility keeps the state from before the previous real change.
				if (!_Visibility.Equals(value))
				{
					// Saved before the switch so the old state is still known after value is
					// stored at the end.
					_LastVisibility = _Visibility;

					// The outer switch picks the old state, the inner switch the new one; e.g.
					// Detected followed by NotDetected sets
					// LastVisibilityDetected2NotDetectedDateTime to DateTime.Now. A pair not
					// listed here records no time, but the new value is still stored below.
					switch (_Visibility)
					{
						case Fendavel.MInfraIS2.Info.Visibility.NotInit:
							switch (value)
							{
								case Fendavel.MInfraIS2.Info.Visibility.Error:
									LastVisibilityNotInit2ErrorDateTime = DateTime.Now;
									break;
								case Fendavel.MInfraIS2.Info.Visibility.Detected:
									LastVisibilityNotInit2DetectedDateTime = DateTime.Now;
									break;
								case Fendavel.MInfraIS2.Info.Visibility.NotDetected:
									LastVisibilityNotInit2NotDetectedDateTime = DateTime.Now;
									break;
							}
							break;
						case Fendavel.MInfraIS2.Info.Visibility.Error:
							switch (value)
							{
								case Fendavel.MInfraIS2.Info.Visibility.NotInit:
									LastVisibilityError2NotInitDateTime = DateTime.Now;
									break;
								case Fendavel.MInfraIS2.Info.Visibility.Detected:
									LastVisibilityError2DetectedDateTime = DateTime.Now;
									break;
								case Fendavel.MInfraIS2.Info.Visibility.NotDetected:
									LastVisibilityError2NotDetectedDateTime = DateTime.Now;
									break;
							}
							break;
						case Fendavel.MInfraIS2.Info.Visibility.Detected:
							switch (value)
							{
								case Fendavel.MInfraIS2.Info.Visibility.NotInit:
									LastVisibilityDetected2NotInitDateTime = DateTime.Now;
									break;
								case Fendavel.MInfraIS2.Info.Visibility.Error:
									LastVisibilityDetected2ErrorDateTime = DateTime.Now;
									break;
								case Fendavel.MInfraIS2.Info.Visibility.NotDetected:
									LastVisibilityDetected2NotDetectedDateTime = DateTime.Now;
									break;

							}
							break;
						case Fendavel.MInfraIS2.Info.Visibility.NotDetected:
							switch (value)
							{
								case Fendavel.MInfraIS2.Info.Visibility.NotInit:
									LastVisibilityNotDetected2NotInitDateTime = DateTime.Now;
									break;
								case Fendavel.MInfraIS2.Info.Visibility.Error:
									LastVisibilityNotDetected2ErrorDateTime = DateTime.Now;
									break;
								case Fendavel.MInfraIS2.Info.Visibility.Detected:
									LastVisibilityNotDetected2DetectedDateTime = DateTime.Now;
									break;
							}
							break;
					}

					// Stored only after the switch, because the switch must still see the old
					// state.
					_Visibility = value;
				}
			}
		}

		//============================
		
		[System.Runtime.Serialization.DataMember(Order = 2)]
		public DateTime LastVisibilityNotInit2ErrorDateTime { get; set; }
		[System.Runtime.Serialization.DataMember(Order = 3)]
		public DateTime LastVisibilityNotInit2DetectedDateTime { get; set; }
		[System.Runtime.Serialization.DataMember(Order = 4)]
		public DateTime LastVisibilityNotInit2NotDetectedDateTime { get; set; }
		
		[System.Runtime.Serialization.DataMember(Order = 5)]
		public DateTime LastVisibilityError2NotInitDateTime { get; set; }
		[System.Runtime.Serialization.DataMember(Order = 6)]
		public DateTime LastVisibilityError2DetectedDateTime { get; set; }
		[System.Runtime.Serialization.DataMember(Order = 7)]
		public DateTime LastVisibilityError2NotDetectedDateTime { get; set; }
		
		[System.Runtime.Serialization.DataMember(Order = 8)]
		public DateTime LastVisibilityDetected2NotInitDateTime { get; set; }
		[System.Runtime.Serialization.DataMember(Order = 9)]
		public DateTime LastVisibilityDetected2ErrorDateTime { get; set; }
		[System.Runtime.Serialization.DataMember(Order = 10)]
		public DateTime LastVisibilityDetected2NotDetectedDateTime { get; set; }
		
		[System.Runtime.Serialization.DataMember(Order = 11)]
		public DateTime LastVisibilityNotDetected2NotInitDateTime { get; set; }
		[System.Runtime.Serialization.DataMember(Order = 12)]
		public DateTime LastVisibilityNotDetected2ErrorDateTime { get; set; }
		[System.Runtime.Serialization.DataMember(Order = 13)]
		public DateTime LastVisibilityNotDetected2DetectedDateTime { get; set; }
		


		/// <summary>
		/// State held before the most recent real change; in this class it is written only by the
		/// Visibility setter and DBInit.
		/// </summary>
		[System.Runtime.Serialization.DataMember(Order = 14)]
		public Visibility _LastVisibility;

		/// <param name="lastVis">mind times of transition to this visibility as MAX of ...datetime of its transition histories</param>
		public DateTime GetLastChangeDateTime(Visibility lastVis)
		{

			// Starts at MinValue, so a lastVis matching no case, or a state never entered since
			// DBInit, returns MinValue. Each case keeps the latest of the three times whose
			// transition ends in lastVis; on a tie the value checked first wins. E.g. for NotInit
			// with Error2NotInit 10:00, Detected2NotInit 11:00 and NotDetected2NotInit MinValue,
			// the first compare picks 11:00 and the second keeps it.
			DateTime ret = DateTime.MinValue;

			switch (lastVis)
			{
				case Fendavel.MInfraIS2.Info.Visibility.NotInit:
					if (LastVisibilityError2NotInitDateTime.CompareTo(LastVisibilityDetected2NotInitDateTime) >= 0)
						ret = LastVisibilityError2NotInitDateTime;
					else
						ret = LastVisibilityDetected2NotInitDateTime;

					if (LastVisibilityNotDetected2NotInitDateTime.CompareTo(ret) >= 0)
						ret = LastVisibilityNotDetected2NotInitDateTime;

					break;
				case Fendavel.MInfraIS2.Info.Visibility.Error:
					if (LastVisibilityNotInit2ErrorDateTime.CompareTo(LastVisibilityDetected2ErrorDateTime) >= 0)
						ret = LastVisibilityNotInit2ErrorDateTime;
					else
						ret = LastVisibilityDetected2ErrorDateTime;

					if (LastVisibilityNotDetected2ErrorDateTime.CompareTo(ret) >= 0)
						ret = LastVisibilityNotDetected2ErrorDateTime;

					break;
				case Fendavel.MInfraIS2.Info.Visibility.Detected:
					if (LastVisibilityNotInit2DetectedDateTime.CompareTo(LastVisibilityError2DetectedDateTime) >= 0)
						ret = LastVisibilityNotInit2DetectedDateTime;
					else
						ret = LastVisibilityError2DetectedDateTime;

					if (LastVisibilityNotDetected2DetectedDateTime.CompareTo(ret) >= 0)
						ret = LastVisibilityNotDetected2DetectedDateTime;

					break;
				case Fendavel.MInfraIS2.Info.Visibility.NotDetected:
					if (LastVisibilityNotInit2NotDetectedDateTime.CompareTo(LastVisibilityError2NotDetectedDateTime) >= 0)
						ret = LastVisibilityNotInit2NotDetectedDateTime;
					else
						ret = LastVisibilityError2NotDetectedDateTime;

					if (LastVisibilityDetected2NotDetectedDateTime.CompareTo(ret) >= 0)
						ret = LastVisibilityDetected2NotDetectedDateTime;

					break;
			}

			return ret;
		}

		#region Merge

		/// <summary>
		/// Visibility goes through the property setter first, so a real change records Now in one
		/// transition field. The twelve time assignments after it run later, so whatever ch gives
		/// for them is what remains. Every call shares ChangesBitMask by ref.
		/// </summary>
		private void MrgVis(CMIOB_VisibilityBaseOb source, ref int ChangesBitMask) {
			Visibility = ch(Visibility, source.Visibility, ref ChangesBitMask);

			LastVisibilityNotInit2ErrorDateTime = ch(LastVisibilityNotInit2ErrorDateTime, source.LastVisibilityNotInit2ErrorDateTime, ref ChangesBitMask);
			LastVisibilityNotInit2DetectedDateTime = ch(LastVisibilityNotInit2DetectedDateTime, source.LastVisibilityNotInit2DetectedDateTime, ref ChangesBitMask);
			LastVisibilityNotInit2NotDetectedDateTime = ch(LastVisibilityNotInit2NotDetectedDateTime, source.LastVisibilityNotInit2NotDetectedDateTime, ref ChangesBitMask);

			LastVisibilityError2NotInitDateTime = ch(LastVisibilityError2NotInitDateTime, source.LastVisibilityError2NotInitDateTime, ref ChangesBitMask);
			LastVisibilityError2DetectedDateTime = ch(LastVisibilityError2DetectedDateTime, source.LastVisibilityError2DetectedDateTime, ref ChangesBitMask);
			LastVisibilityError2NotDetectedDateTime = ch(LastVisibilityError2NotDetectedDateTime, source.LastVisibilityError2NotDetectedDateTime, ref ChangesBitMask);

			LastVisibilityDetected2NotInitDateTime = ch(LastVisibilityDetected2NotInitDateTime, source.LastVisibilityDetected2NotInitDateTime, ref ChangesBitMask);
			LastVisibilityDetected2ErrorDateTime = ch(LastVisibilityDetected2ErrorDateTime, source.LastVisibilityDetected2ErrorDateTime, ref ChangesBitMask);
			LastVisibilityDetected2NotDetectedDateTime = ch(LastVisibilityDetected2NotDetectedDateTime, source.LastVisibilityDetected2NotDetectedDateTime, ref ChangesBitMask);

			LastVisibilityNotDetected2NotInitDateTime = ch(LastVisibilityNotDetected2NotInitDateTime, source.LastVisibilityNotDetected2NotInitDateTime, ref ChangesBitMask);
			LastVisibilityNotDetected2ErrorDateTime = ch(LastVisibilityNotDetected2ErrorDateTime, source.LastVisibilityNotDetected2ErrorDateTime, ref ChangesBitMask);
			LastVisibilityNotDetected2DetectedDateTime = ch(LastVisibilityNotDetected2DetectedDateTime, source.LastVisibilityNotDetected2DetectedDateTime, ref ChangesBitMask);

		}

		/// <summary>
		/// Visibility fields are merged before the base class fields; this method and
		/// MergeWithoutLastModifiedTrigger differ only in which base method they call.
		/// </summary>
		protected void Merge(CMIOB_VisibilityBaseOb source, ref int ChangesBitMask)
		{
			MrgVis(source, ref ChangesBitMask);

			base.Merge(source, ref ChangesBitMask);
		}

		protected void MergeWithoutLastModifiedTrigger(CMIOB_VisibilityBaseOb source, ref int ChangesBitMask)
		{
			MrgVis(source, ref ChangesBitMask);

			base.MergeWithoutLastModifiedTrigger(source, ref ChangesBitMask);
		}
		#endregion //Merge

		/// <summary>
		/// Base state is reset first. Visibility is then written through the backing field rather
		/// than the setter, so the reset records no transition. Every time is set to MinValue,
		/// which GetLastChangeDateTime then returns for any state.
		/// </summary>
		public override void DBInit()
		{
			base.DBInit();

			_Visibility = Visibility.NotInit;

			LastVisibilityNotInit2ErrorDateTime = DateTime.MinValue;
			LastVisibilityNotInit2DetectedDateTime = DateTime.MinValue;
			LastVisibilityNotInit2NotDetectedDateTime = DateTime.MinValue;

			LastVisibilityError2NotInitDateTime = DateTime.MinValue;
			LastVisibilityError2DetectedDateTime = DateTime.MinValue;
			LastVisibilityError2NotDetectedDateTime = DateTime.MinValue;

			LastVisibilityDetected2NotInitDateTime = DateTime.MinValue;
			LastVisibilityDetected2ErrorDateTime = DateTime.MinValue;
			LastVisibilityDetected2NotDetectedDateTime = DateTime.MinValue;

			LastVisibilityNotDetected2NotInitDateTime = DateTime.MinValue;
			LastVisibilityNotDetected2ErrorDateTime = DateTime.MinValue;
			LastVisibilityNotDetected2DetectedDateTime = DateTime.MinValue;

			_LastVisibility = Visibility.NotInit;
		}

		#region adm

		/// <summary>
		/// Calls to this method, arguments included, are dropped unless the ADMIN_DATES symbol is
		/// defined where the call is made; Typ and ID come from the base class.
		/// </summary>
		[System.Diagnostics.Conditional("ADMIN_DATES")]
		private void AdmLogVisChanges(string desc)
		{
			OutputHelper.WriteLine(Typ + " id=" + ID + " date info:" + desc);
		}		
		#endregion //adm
	}

}
