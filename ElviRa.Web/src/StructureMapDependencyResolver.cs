namespace ElviRa.Web {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Web.Http.Dependencies;
	using StructureMap;
	using ElviRa.Shared;

	// Resolves services having constructors with dependencies for Web Api controllers
	// Based on IDependencyResolver with help of StructureMap
	internal class StructureMapDependencyResolver : IDependencyResolver {
		/// <summary>
		/// Returns itself, so every request scope shares the container and Dispose releases
		/// nothing.
		/// </summary>
		public IDependencyScope BeginScope() {
			return this;
		}

		/// <summary>
		/// Abstract types and interfaces may be unregistered, so TryGetInstance yields null and Web
		/// API falls back to its defaults; concrete types are built directly.
		/// </summary>
		public object GetService(Type serviceType) {
			if(serviceType.IsAbstract || serviceType.IsInterface) {
				return ElviRaResolver.Container.TryGetInstance(serviceType);
			}
			return ElviRaResolver.Container.GetInstance(serviceType);
		}

		/// <summary>
		/// Matches the exact runtime type only, so instances of subclasses or interface
		/// implementations are not returned.
		/// </summary>
		public IEnumerable<object> GetServices(Type serviceType) {
			return ElviRaResolver.Container.GetAllInstances<object>().Where(s => s.GetType() == serviceType);
		}

		public void Dispose() // implements IDisposable
		{}
	}
}
