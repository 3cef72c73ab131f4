/*
 * Registers TInterface so that each resolution checks the current room context: a null room gives
 * TScope, otherwise TRoom. The hybrid scope then caches that instance per HTTP request, or per
 * thread outside one.
 */
using StructureMap;
using StructureMap.Configuration.DSL;
using ElviRa.Web.Config;

namespace ElviRa.Web.Extensions {
	public static class ResolverExtensions {
		public static void ForTeamRoom<TInterface, TRoom, TScope>(this ConfigurationExpression config)
			where TRoom : class, TInterface where TScope : class, TInterface {

			config.For<TInterface>().HybridHttpOrThreadLocalScoped().Use<TInterface>("ForTeamRoom", ctx => {
				var cm = ctx.GetInstance<IContextManager>();
				return cm.RoomContext.IsNull ? ctx.GetInstance<TScope>() : ctx.GetInstance<TRoom>();
			});
		}
	}
}
