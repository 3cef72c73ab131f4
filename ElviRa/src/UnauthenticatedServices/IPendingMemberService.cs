/*
 * Loads a pending member asset by its oid string and completes it with credentials and profile
 * details.
 */
namespace ElviRa.UnauthenticatedServices
{
	public interface IPendingMemberService
	{
		Asset Get(string memberOid);
		void Complete(string memberOid, string username, string password, string name, string nickname, string phoneNumber);
	}
}
