using System.Security.AccessControl;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>One access rule of a folder's ACL (one identity's rights).</summary>
    public class UserAccessRights4Directory
    {
        public string _IdentityReference;
        public string _Pathname;
        public AccessControlType _AccessControlType;
        public FileSystemRights _FileSystemRights;
        public InheritanceFlags _InheritanceFlags;
        public bool _IsInherited;
        public PropagationFlags _PropagationFlags;
    }
}
