/*
 * Runtime Entities built from the space manager's system and user entity spaces.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Runtime
{
	public class Entities : Util.Entities
	{
		public Entities(IEntitySpaceManager spaceManager) : base(spaceManager.GetSystemEntitySpace(), spaceManager.GetUserEntitySpace()) {}
	}
}
