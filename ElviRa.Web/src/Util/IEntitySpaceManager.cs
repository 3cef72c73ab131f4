/*
 * Hands out entity spaces at three scopes (request, user and system), plus the user space store
 * and a Flush call.
 */
using ElviRa.EntityStorage;
using ElviRa.Profile;
using V1 = ElviRa.Web;

namespace ElviRa.Web.Util
{
	public interface IEntitySpaceManager
	{
		IEntitySpace GetRequestEntitySpace();

		IEntitySpace GetUserEntitySpace();

		IEntitySpace GetSystemEntitySpace();

		IEntitySpaceStore GetUserEntitySpaceStore();

		void Flush();
    }
}
