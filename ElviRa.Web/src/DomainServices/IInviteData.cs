/*
 * Exposes the member and project oids, as strings, that CompleteInvitation hands back.
 */
namespace ElviRa.Web.DomainServices {
	public interface IInviteData {
		string MemberOid { get; }
        string ProjectOid { get; }
	}
}
