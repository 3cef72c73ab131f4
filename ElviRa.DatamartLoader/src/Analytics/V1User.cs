/*
 * Holds one enterprise member read for user synchronization. UserId is left writable so it can be
 * filled from the existing mapping or from the newly created user record.
 */
namespace ElviRa.Morpheus.Analytics
{
    public class V1User
    {
        public readonly int MemberKey;
        public readonly string UserName;
        public readonly string Name;
        public readonly string Email;
        public readonly bool IsLoginDisabled;
        public readonly int DefaultRoleId;
        public int UserId;

        public V1User(int memberKey, string userName, string name, string email, bool isLoginDisabled, int defaultRoleId)
        {
            MemberKey = memberKey;
            UserName = userName;
            Name = name;
            Email = email;
            IsLoginDisabled = isLoginDisabled;
            DefaultRoleId = defaultRoleId;
        }

        /// <summary>
        /// FirstName and LastName split Name at the first space, so "Ann Lee Ross" gives first
        /// "Ann" and last "Lee Ross". A name with no space gives the whole name as first and an
        /// empty last.
        /// </summary>
        public string FirstName
        {
            get
            {
                var index = Name.IndexOf(' ');
                return (index < 0) ? Name : Name.Substring(0, index);
            }
        }

        public string LastName
        {
            get
            {
                var index = Name.IndexOf(' ');
                return (index < 0) ? string.Empty : Name.Substring(index + 1);
            }
        }
    }
}
