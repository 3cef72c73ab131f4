/*
 * Exposes the logged-in user's identity to the web layer. MemberId gives the user's OID token, or
 * the token of Oid.Null when no one is logged in. MemberRole gives the localized name of the
 * user's default role.
 */
using ElviRa.Security;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices {
    public class UserService : IUserService {

        private readonly IMemberAccountTracker _members;
        private ILocalizer _localizer;

        public string MemberId {
            get { return (Security.LoggedInUser ?? Oid.Null).Token; }
        }

        public string MemberRole {
            get {
                var oid = Security.LoggedInUser;
                if(oid == null) {
                    // With no logged-in user the literal string "NULL" is returned instead of a
                    // role name.
                    return "NULL";
                }
                // The OID key is cast to int because the tracker looks up the default role by
                // integer key.
                var key = (int)oid.Key;
                var roleName = _members.DefaultRoleName(key);
                return _localizer.Resolve(roleName);
            }
        }

        public UserService(IMemberAccountTracker members, ILocalizer localizer) {
            _members = members;
            _localizer = localizer;
        }
    }
}
