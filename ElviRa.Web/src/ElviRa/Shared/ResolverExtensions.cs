/*
 * Adapts the StructureMap container held by ElviRaResolver to IResolver, and adds a registration
 * helper that picks an implementation depending on whether a team room context is present.
 */
using System;
using StructureMap;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;

namespace ElviRa.Shared {
	public class Resolver : IResolver {
		public T Resolve<T>(Type type) where T : class {
			return (T)ElviRaResolver.Container.GetInstance(type);
		}

		public T Resolve<T>() where T : class {
			return ElviRaResolver.Container.GetInstance<T>();
		}

		public T Resolve<T>(string name) where T : class {
			return ElviRaResolver.Container.GetInstance<T>(name);
		}

		public void ResetContainer() {
			// StructureMap 4 has no ResetDefaults; nothing here injects defaults or sets profiles,
			// so there is nothing to restore.
		}

		public IResolver With(Type argType, object a) {
			// Wrapping the container call in a delegate means With is not called here; the
			// returned ElviRaArgumentResolver decides when to invoke it.
			Func<ExplicitArgsExpression> argResolver = () => ElviRaResolver.Container.With(argType, a);
			return new ElviRaArgumentResolver(argResolver);
		}

		public System.Collections.Generic.IList<T> ResolveAll<T>() where T : class {
			return new System.Collections.Generic.List<T>(ElviRaResolver.Container.GetAllInstances<T>());
		}
	}
	public static class ResolverExtensions {
		public static void ForTeamRoom<TInterface, TRoom, TScope>(this ConfigurationExpression config)
			where TRoom : class, TInterface
			where TScope : class, TInterface {
			// The hybrid scope keeps one instance per HTTP request, or per thread outside a
			// request, so the room check runs once per scope: a null room context yields TScope,
			// otherwise TRoom.
			config.For<TInterface>().HybridHttpOrThreadLocalScoped().Use<TInterface>("ForTeamRoom", ctx => {
				var contextManager = ctx.GetInstance<IContextManager>();

				return contextManager.RoomContext.IsNull
						? ctx.GetInstance<TScope>()
						: ctx.GetInstance<TRoom>();
			});
		}

	}
}
