/*
 * Carries a member's oid with an optional ideas-user id, and exposes that id as a nullable long, a
 * linked flag and a string token. It also defines two effective-role name constants.
 */
namespace ElviRa.Domain.Ideas {
    public class IdeasEffectiveRoles {
        public const string ForumAdministrator = "Forum Administrator";
        public const string IdeasAdministrator = "Ideas Administrator";
    }

    public class IdeasUserInfo {
        /// <summary>
        /// DB.BigInt can hold null. A null id means the member has no linked ideas account.
        /// </summary>
        private DB.BigInt _ideasUserID;
        private readonly Oid _memberOid;

        public IdeasUserInfo(DB.BigInt userID, Oid memberOid) {
            _ideasUserID = userID;
            _memberOid = memberOid;
        }

        public long? IdeasUserID {
            get {
                // IsNull is checked before ToInt64, so a null BigInt becomes C# null.
                return _ideasUserID.IsNull ? null : _ideasUserID.ToInt64();
            }
        }

        public bool IsLinkedToIdeasUser {
            get {
                // Derived from IdeasUserID, so the flag and the id cannot disagree.
                return IdeasUserID != null;
            }
        }

        public string IdeasUserIDToken {
            get {
                // An id of 42 gives "42", and an unlinked member gives null.
                return IdeasUserID == null ? null : IdeasUserID.ToString();
            }
        }

        public Oid MemberOID {
            get {
                return _memberOid;
            }
        }
    }
}
