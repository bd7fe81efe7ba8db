/*
 * Data-contract types for a device's icons and its device documents, each list with a Merge that
 * brings a stored list in line with a newer source list. Both list merges work the same way.
 * Entries are matched by a key compared ordinal ignoring case: URL for icons, DevClass for
 * documents. Matched stored entries are updated in place through their own Merge and kept,
 * unmatched stored entries are dropped, and unmatched source entries are appended. A list Merge
 * returns true when anything changed; an entry Merge returns the mask passed through
 * CMIOB_BaseOb.ch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MInfraIS2.Info
{
	[Serializable]
	[System.Runtime.Serialization.DataContract()]
	public sealed class UPnPIconList
	{
		public UPnPIconList()
		{
			Icons = null;
		}

		[System.Runtime.Serialization.DataMember(Order = 1)]
		public UPnPIcon[] Icons { get; set; }
		
		#region methods

		public override string ToString()
		{
			// A null array prints "-"; otherwise only the count is shown, not the icons
			// themselves.
			if (Icons == null)
				return "-";

			StringBuilder asb = new StringBuilder();
			asb.Append("n=" + Icons.Length.ToString());
			return asb.ToString(); 
		}
				
		#endregion

		/// <summary>
		/// Returns true if Icons changed. A null source clears Icons, and a source with null Icons
		/// sets Icons to null. A null Icons takes source.Icons, so both lists then hold the same
		/// array object.
		/// </summary>
		public bool Merge(UPnPIconList source)
		{
			 bool HasChanged = false;

			if (source == null)
			{
				if (Icons != null)
				{
					Icons = null;
					HasChanged = true;
				}

				return HasChanged;
			}

			if (source.Icons == null)
			{
				if (Icons != null)
				{
					Icons = source.Icons;
					HasChanged = true;
				}

				return HasChanged;
			}
			else if (Icons == null)
			{
				Icons = source.Icons;
				HasChanged = true;
				return HasChanged;
			}


			// The list is rebuilt from stored icons that have a DBEqual match in source, merged in
			// place and kept in stored order, followed by source icons with no stored match. E.g.
			// stored [a, b] and source [b2, c], where b and b2 share a URL, gives [b, c]: b merged
			// from b2, a dropped, c appended.
			List<UPnPIcon> TMP_lst = new List<UPnPIcon>();
			int ChangeBitMask = 0;

			foreach (var icon_temp in Icons)
			{
				foreach (var icon_source in source.Icons)
				{
					if (icon_temp.DBEqual(icon_source))
					{
						ChangeBitMask = icon_temp.Merge(icon_source);
						if (ChangeBitMask != 0)
							HasChanged = true;

						TMP_lst.Add(icon_temp);
						break;
					}
				}
			}
			// A stored icon with no match in source was left out, so the shorter list counts as a
			// change even if no field merge changed anything.
			if (TMP_lst.Count != Icons.Length)
				HasChanged = true;

			// Matches against the original Icons, not TMP_lst, so a source icon is appended only
			// when no stored icon shares its URL; two source icons with the same new URL are both
			// appended.
			foreach (var icon_source in source.Icons)
			{
				bool found = false;
				foreach (var icon_temp in Icons)
				{
					if (icon_source.DBEqual(icon_temp))
					{
						found = true;
						break;
					}
				}
				if (found)
					continue;

				TMP_lst.Add(icon_source);
				HasChanged = true;
			}

			Icons = TMP_lst.ToArray();
			return HasChanged;
		}


	}


	[Serializable]
	[System.Runtime.Serialization.DataContract()]
	public sealed class UPnPIcon : IDBHelper<UPnPIcon>
	{
		public UPnPIcon()
		{
		}

		//=========== in schema:
		[System.Runtime.Serialization.DataMember(Order = 1)]
		public string URL { get; set; }
		[System.Runtime.Serialization.DataMember(Order = 2)]
		public string MimeType { get; set; }
		[System.Runtime.Serialization.DataMember(Order = 3)]
		public int Width { get; set; }
		[System.Runtime.Serialization.DataMember(Order = 4)]
		public int Height { get; set; }
		[System.Runtime.Serialization.DataMember(Order = 5)]
		public int Depth { get; set; }

		//=============================

		[System.Runtime.Serialization.DataMember(Order = 6)]
		public string LocalPath { get; set; }

		//=============== info

		[System.Runtime.Serialization.DataMember(Order = 7)]
		public SystemErrorCodes DownloadError { get; set; }


		public override string ToString()
		{
			StringBuilder asb = new StringBuilder();
			asb.Append("url=" + URL);
			asb.Append(" mime=" + MimeType);
			asb.Append(" H=" + Height + " x W=" + Width);
			asb.Append(" D=" + Depth);
			asb.Append(" path=" + LocalPath);
			asb.Append(" dlerr=" + DownloadError);
			return asb.ToString();
		}

		/// <summary>
		/// Identity used for merging: URLs compared ordinal ignoring case, and two null URLs count
		/// as equal. source must be non-null.
		/// </summary>
		public bool DBEqual(UPnPIcon source)
		{
			if (URL == null && source.URL == null)
				return true;
			if (URL == null && source.URL != null)
				return false;
			if (URL != null && source.URL == null)
				return false;
			return URL.Equals(source.URL, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// URL is not merged because it is the key DBEqual already matched on. The other fields go
		/// through ch with one shared mask, which is returned; a non-zero result marks the list as
		/// changed.
		/// </summary>
		public int Merge(UPnPIcon source)
		{
			int ChangeBitMask = 0;
			MimeType = CMIOB_BaseOb.ch(MimeType, source.MimeType, ref ChangeBitMask);
			Width = CMIOB_BaseOb.ch(Width, source.Width, ref ChangeBitMask);
			Height = CMIOB_BaseOb.ch(Height, source.Height, ref ChangeBitMask);
			Depth = CMIOB_BaseOb.ch(Depth, source.Depth, ref ChangeBitMask);
			LocalPath = CMIOB_BaseOb.ch(LocalPath, source.LocalPath, ref ChangeBitMask);
			DownloadError = CMIOB_BaseOb.ch(DownloadError, source.DownloadError, ref ChangeBitMask);
			return ChangeBitMask;
		}

	}



	[Serializable]
	[System.Runtime.Serialization.DataContract()]
	public sealed class DLNADeviceDocList
	{
		public DLNADeviceDocList()
		{
			DeviceDocs = null;
		}

		[System.Runtime.Serialization.DataMember(Order = 1)]
		public DLNADeviceDoc[] DeviceDocs { get; set; }

		#region methods

		public override string ToString()
		{
			if (DeviceDocs == null)
				return "-";

			StringBuilder asb = new StringBuilder();
			asb.Append("n=" + DeviceDocs.Length.ToString());
			foreach (var doc in DeviceDocs)
			{

				// Null entries print as {null} instead of being dereferenced.
				if (doc != null)
					asb.Append(" " + doc.ToString());
				else
					asb.Append(" {null}");
			}

			return asb.ToString();
		}

		#endregion

		/// <summary>
		/// Returns true if DeviceDocs changed. A null source clears the list, and stored docs
		/// missing from source are dropped.
		/// </summary>
		public bool Merge(DLNADeviceDocList source)
		{
			bool HasChanged = false;
			if (source != null)
			{
				if (source.DeviceDocs == null)
				{
					if (DeviceDocs != null)
					{
						DeviceDocs = source.DeviceDocs;
						HasChanged = true;
					}
				}
				else if (DeviceDocs == null)
				{
					DeviceDocs = source.DeviceDocs;
					HasChanged = true;
				}
				else
				{

					// The same rebuild as UPnPIconList.Merge: matched stored docs are merged and
					// kept in order, unmatched stored docs are dropped, and source docs with no
					// stored match are appended.
					List<DLNADeviceDoc> TMP_lst = new List<DLNADeviceDoc>();
					int ChangeBitMask = 0;

					foreach (var doc_temp in DeviceDocs)
					{
						foreach (var doc_source in source.DeviceDocs)
						{
							if (doc_temp.DBEqual(doc_source))
							{
								ChangeBitMask = doc_temp.Merge(doc_source);
								if (ChangeBitMask != 0)
									HasChanged = true;

								TMP_lst.Add(doc_temp);
								break;
							}
						}
					}
					// A dropped stored doc shortens the list, which counts as a change on its own.
					if (TMP_lst.Count != DeviceDocs.Length)
						HasChanged = true;

					foreach (var doc_source in source.DeviceDocs)
					{
						bool found = false;
						foreach (var doc_temp in DeviceDocs)
						{
							if (doc_source.DBEqual(doc_temp))
							{
								found = true;
								break;
							}
						}
						if (found)
							continue;

						TMP_lst.Add(doc_source);
						HasChanged = true;
					}

					DeviceDocs = TMP_lst.ToArray();
				}
			}
			else
			{
				if (DeviceDocs != null)
				{
					DeviceDocs = null;
					HasChanged = true;
				}
			}
			return HasChanged;
		}

	}


	/// <summary>
	/// http://upnp.org/specs/arch/UPnP-arch-DeviceArchitecture-v2.0.pdf
	/// http://upnp.org/specs/dm/UPnP-dm-DeviceProtection-v1-Service.pdf
	/// </summary>
	[Serializable]
	[System.Runtime.Serialization.DataContract()]
	public sealed class DLNADeviceDoc : IDBHelper<DLNADeviceDoc>
	{
		public DLNADeviceDoc()
		{
		}

		//=========== in schema:

		/// <summary>
		/// contains both device type and at most one device protection type
		/// </summary>
		[System.Runtime.Serialization.DataMember(Order = 1)]
		public string DevClass { get; set; }


		/// <summary>
		/// Capability is a requirement that a device (or its service) must address
		/// current device type + referenced device protection type
		/// see section 3.2.
		/// </summary>
		[System.Runtime.Serialization.DataMember(Order = 2)]
		public string DevCapability { get; set; }		

		[System.Runtime.Serialization.DataMember(Order = 3)]
		public int MajorVersion { get; set; }

		[System.Runtime.Serialization.DataMember(Order = 4)]
		public int MinorVersion { get; set; }


		public override string ToString()
		{
			StringBuilder asb = new StringBuilder();
			asb.Append("" + DevClass);
			// A null DevCapability prints as "-"; DevClass is appended as it is, and null gives an
			// empty string.
			asb.Append("" + ((DevCapability == null) ? "-" : DevCapability));
			asb.Append(" " + MajorVersion + "." + MinorVersion);
			return asb.ToString();
		}

		/// <summary>
		/// Documents match on DevClass, ordinal ignoring case, and two null values count as a
		/// match; source must be non-null.
		/// </summary>
		public bool DBEqual(DLNADeviceDoc source)
		{
			if (DevClass == null && source.DevClass == null)
				return true;
			if (DevClass == null && source.DevClass != null)
				return false;
			if (DevClass != null && source.DevClass == null)
				return false;
			return DevClass.Equals(source.DevClass, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// DevClass, the match key, is not merged; capability and both version numbers go through
		/// ch with a shared mask that is returned to the list merge.
		/// </summary>
		public int Merge(DLNADeviceDoc source)
		{
			int ChangeBitMask = 0;

			DevCapability = CMIOB_BaseOb.ch(DevCapability, source.DevCapability, ref ChangeBitMask);
			MajorVersion = CMIOB_BaseOb.ch(MajorVersion, source.MajorVersion, ref ChangeBitMask);
			MinorVersion = CMIOB_BaseOb.ch(MinorVersion, source.MinorVersion, ref ChangeBitMask);

			return ChangeBitMask;
		}

	}


}
