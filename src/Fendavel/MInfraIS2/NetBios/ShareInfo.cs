/*
 * Serializable record of one network share: its type, name, local path, remark, use counts,
 * password and permissions, with a tab-separated ToString summary.
 */
using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2.NetBios
{
	[DataContract]
	public sealed class ShareInfo
	{
        public ShareInfo(NetShareEnumShareType type, string name, string localPath, string remark, uint currentUses, uint maxUses, string passwd, uint permissions)
        {
			sharetype = type;
			shareName = name;
			shareLocalPath = localPath;
			shareRemark = remark;
			shareCurrent_uses = currentUses;
			shareMax_uses = maxUses;
			sharePasswd = passwd;
			sharePermissions = permissions;
        }

		/// <summary>
		/// Use this short form when only the type, name and remark are known. The local path and
		/// password stay null, and the use counts and permissions stay 0.
		/// </summary>
		public ShareInfo(NetShareEnumShareType type, string name, string remark)
		{
			sharetype = type;
			shareName = name;
			shareRemark = remark;
		}

        private NetShareEnumShareType _sharetype;

        [DataMember(Order = 1)]
        public NetShareEnumShareType sharetype
		{
			get { return _sharetype; }
			set { _sharetype = value; }
        }

        private string _shareName;

        [DataMember(Order = 2)]
        public string shareName
		{
			get { return _shareName; }
			set { _shareName = value; }
        }

        private string _shareLocalPath;

        [DataMember(Order = 3)]
        public string shareLocalPath
		{
			get { return _shareLocalPath; }
			set { _shareLocalPath = value; }
        }

        private string _shareRemark;

        [DataMember(Order = 4)]
        public string shareRemark
		{
			get { return _shareRemark; }
			set { _shareRemark = value; }
        }

        private uint _shareCurrentUses;

        [DataMember(Order = 5)]
        public uint shareCurrent_uses
		{
			get { return _shareCurrentUses; }
			set { _shareCurrentUses = value; }
        }

        private uint _shareMaxUses;

        [DataMember(Order = 6)]
        public uint shareMax_uses
		{
			get { return _shareMaxUses; }
			set { _shareMaxUses = value; }
        }

        private string _sharePasswd;

        [DataMember(Order = 7)]
        public string sharePasswd
		{
			get { return _sharePasswd; }
			set { _sharePasswd = value; }
        }

        private uint _sharePermissions;

        [DataMember(Order = 8)]
        public uint sharePermissions
		{
			get { return _sharePermissions; }
			set { _sharePermissions = value; }
        }

        public override string ToString()
		{
			// The password and permissions are left out of the summary. Null strings print as
			// empty text, so a share built with the short constructor shows blank path and zero
			// counts.
			return "Shared: " + sharetype + " \tName: " + shareName + " \tShared path: " + shareLocalPath + " \tRemark: " + shareRemark + " \tCurrent uses: " + shareCurrent_uses + " \tMax uses: " + shareMax_uses;
		}


	}//ShareInfo
}//ns
