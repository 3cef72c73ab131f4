/*
 * Exposes a single privilege flag: whether members can be managed.
 */
using ElviRa.Profile;
using System.Web.SessionState;

namespace ElviRa.Web.Util
{
	public interface ICurrentMemberPrivileges
	{
		bool CanManageMembers { get; }
	}
}
