using System;
using System.Collections.Generic;
using ElviRa.ServiceLocator;

namespace ElviRa.Domain.Tests {
	// What the web application's container would hand the domain code through Locator. Locator is
	// process-wide, so the classes that set it run one after another ([Collection("Locator")]).
	class DictionaryResolver : IResolver {
		public readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();
		public T Resolve<T>() where T : class { return (T)Instances[typeof(T)]; }
		public T Resolve<T>(string name) where T : class { return Resolve<T>(); }
		public T Resolve<T>(Type subType) where T : class { return Resolve<T>(); }
		public IList<T> ResolveAll<T>() where T : class { return new List<T> { Resolve<T>() }; }
		public IResolver With(Type argType, object a) { return this; }
	}
}
