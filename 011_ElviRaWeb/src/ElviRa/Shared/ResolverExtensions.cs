using System;
using StructureMap;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;

namespace ElviRa.Shared {
	public class Resolver : IResolver {
		public T Resolve<T>(Type type) where T : class {
			return (T)ObjectFactory.GetInstance(type);
		}

		public T Resolve<T>() where T : class {
			return ObjectFactory.GetInstance<T>();
		}

		public T Resolve<T>(string name) where T : class {
			return ObjectFactory.GetNamedInstance<T>(name);
		}

		public void ResetContainer() {
			ObjectFactory.ResetDefaults();
		}

		public IResolver With(Type argType, object a) {
			// The explicit-argument expression is built lazily, so the argument is applied only
			// when the returned resolver resolves.
			Func<ExplicitArgsExpression> argResolver = () => ObjectFactory.With(argType, a);
			return new ElviRaArgumentResolver(argResolver);
		}

		public System.Collections.Generic.IList<T> ResolveAll<T>() where T : class {
			return ObjectFactory.GetAllInstances<T>();
		}
	}
	public static class ResolverExtensions {
		public static void ForTeamRoom<TInterface, TRoom, TScope>(this IInitializationExpression config)
			where TRoom : class, TInterface
			where TScope : class, TInterface {
			// Registers TInterface so the implementation follows whether the current context has a
			// team room.
			config.For<TInterface>().HybridHttpOrThreadLocalScoped().Use(ctx => {
				var contextManager = ctx.GetInstance<IContextManager>();

				// A null room context resolves TScope, otherwise TRoom; the choice is made once
				// per HTTP request or thread, not per call.
				return contextManager.RoomContext.IsNull
						? ctx.GetInstance<TScope>()
						: (TInterface)ctx.GetInstance<TRoom>();
			});
		}

	}
}
