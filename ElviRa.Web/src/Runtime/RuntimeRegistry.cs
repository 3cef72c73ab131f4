/*
 * StructureMap registry that forwards requests for Util.Entities to the runtime Entities type.
 */
using StructureMap;

namespace ElviRa.Web.Runtime
{
	public class RuntimeRegistry : Registry
	{
		public RuntimeRegistry()
		{
			Forward<Entities, Util.Entities>();
		}
	}
}
