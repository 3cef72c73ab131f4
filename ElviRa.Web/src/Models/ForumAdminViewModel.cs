/*
 * Wraps one ForumAdminMember for display, mostly forwarding its values. Links come from the
 * inherited Resolver. Inactive styling and removal eligibility are derived from the member and the
 * read-only flag.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Models
{
    public class ForumAdminViewModel : SmartViewModel
    {
        private readonly ForumAdminMember _member;
        private readonly bool _readOnly;

        public ForumAdminViewModel(ForumAdminMember member, bool readOnly)
        {
            _member = member;
            _readOnly = readOnly;
        }

        public string OidToken
        {
            get { return _member.Oid.Token; }
        }

        public string DisplayName
        {
            get { return _member.DisplayName; }
        }

        public string Email
        {
            get { return _member.Email; }
        }

        public string MemberPermalinkUrl
        {
            get { return Resolver.Permalink(_member.Oid); }
        }

        public string MemberHoverUrl
        {
            get { return Resolver.HoverPath(_member.Oid); }
        }

        public bool IsLinked
        {
            get { return _member.IsLinked; }
        }

        public string CssClass
        {
            // Inactive members get the "disabledname" class. Active ones get an empty string.
            get {  return !_member.Active ? "disabledname" : "";}
        }

        public bool CanRemove
        {
            // All three conditions must hold. An active member in an editable list whose first
            // Ideas role is "Ideas Administrator" still cannot be removed.
            get { return _member.Active && _readOnly == false && _member.IdeasUserRole != "Ideas Administrator"; }
        }

        public ButtonClass.ButtonType ButtonType
        {
            get { return ButtonClass.ButtonType.delete; }
        }
    }
}
