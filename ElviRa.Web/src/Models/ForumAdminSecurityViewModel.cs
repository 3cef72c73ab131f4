/*
 * Page model for a forum's administrator list. It holds the forum's OID token and a read-only
 * flag, both fixed at construction. Callers fill the public Administrators list.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models
{
    public class ForumAdminSecurityViewModel
    {
        public List<ForumAdminViewModel> Administrators = new List<ForumAdminViewModel>();
        private readonly bool _readOnly;
        private readonly string _forumOID;
        
        public ForumAdminSecurityViewModel(string forumOidToken, bool readOnly)
        {
            _forumOID = forumOidToken;
            _readOnly = readOnly;
        }

        #pragma warning disable
        public string ForumOID { get { return _forumOID; } }
        #pragma warning restore

        public bool IsReadOnly{ get { return _readOnly; }}
    }
}
