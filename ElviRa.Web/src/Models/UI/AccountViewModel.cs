/*
 * Exposes a member's account details to a view, reading from the wrapped member on every access
 * instead of storing separate values. Links are built through Resolver and UrlHelper from the
 * member's identifier and avatar token. The constructor flags decide whether logout is offered and
 * whether password changes are allowed, with single sign-on turning password changes off.
 */
namespace ElviRa.Web.Models.UI
{
	using Controllers;
	using Helpers;

	public class AccountViewModel : SmartViewModel
	{
		private readonly Member _member;
		private readonly bool _isUsingSingleSignOn;
		private readonly bool _allowLogout;
		
		public AccountViewModel(Member member, bool isUsingSingleSignOn, bool allowLogout)
		{
			_member = member;
			_isUsingSingleSignOn = isUsingSingleSignOn;
			_allowLogout = allowLogout;
		}

		public string OidToken { get { return _member.OidToken; } }

		public string Name { get { return _member.Nickname; } }

		public bool IsCollaborator { get { return _member.IsCollaborator; } }

		public bool IsLogoutEnabled { get { return _allowLogout; } }

		public bool PasswordChangable { get { return !_isUsingSingleSignOn; } }

		public string AvatarUrl { get { return UrlHelper.Avatar(_member.Avatar.Token); } }

		public string Hover { get { return Resolver.HoverPath(_member.Oid); } }

		public string Permalink { get { return Resolver.Permalink(_member.Oid); } }

		public string Summarylink { get { return Resolver.DetailPath(_member.Oid); } }
	}
}
