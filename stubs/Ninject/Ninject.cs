// Stand-in for Ninject, which no registry serves: a small kernel written from its callers.
// Bindings map a service type to a type, a constant or a method, transient or one instance per
// binding (InSingletonScope; constants are singletons). A concrete class with no binding binds to
// itself. The constructor with the most parameters that can all be resolved is used; an
// IEnumerable<T> parameter gets every binding of T. After construction, public methods marked
// [Inject] are called with resolved arguments (also through Inject(object)). Load(assemblies)
// loads every concrete NinjectModule with a parameterless constructor. Dispose disposes the
// singletons that the kernel built.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Ninject.Activation;
using Ninject.Modules;
using Ninject.Syntax;

namespace Ninject
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property)]
	public sealed class InjectAttribute : Attribute
	{
	}

	public class ActivationException : Exception
	{
		public ActivationException(string message) : base(message) { }
	}

	public interface IKernel : IResolutionRoot, IDisposable
	{
		BindingSyntax<T> Bind<T>();
		BindingSyntax<T> Rebind<T>();
		void Inject(object instance);
	}

	public class StandardKernel : IKernel
	{
		private readonly Dictionary<Type, List<Binding>> _bindings = new Dictionary<Type, List<Binding>>();
		private readonly List<object> _built = new List<object>();

		public StandardKernel()
		{
			Bind<IKernel>().ToConstant(this);
		}

		public BindingSyntax<T> Bind<T>()
		{
			var binding = new Binding();
			List<Binding> list;
			if (!_bindings.TryGetValue(typeof(T), out list))
				_bindings.Add(typeof(T), list = new List<Binding>());
			list.Add(binding);
			return new BindingSyntax<T>(binding);
		}

		public BindingSyntax<T> Rebind<T>()
		{
			_bindings.Remove(typeof(T));
			return Bind<T>();
		}

		public void Load(IEnumerable<Assembly> assemblies)
		{
			var modules = assemblies.Where(assembly => !assembly.IsDynamic)
				.SelectMany(assembly => assembly.GetExportedTypes())
				.Where(type => typeof(NinjectModule).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters && type.GetConstructor(Type.EmptyTypes) != null);
			foreach (var type in modules.ToList())
				((NinjectModule)Activator.CreateInstance(type)).OnLoad(this);
		}

		public T Get<T>()
		{
			return (T)Get(typeof(T));
		}

		public object Get(Type service)
		{
			List<Binding> list;
			if (_bindings.TryGetValue(service, out list)) {
				if (list.Count > 1)
					throw new ActivationException("More than one matching bindings are available for " + service.FullName + ".");
				return Activate(list[0]);
			}
			var element = ElementType(service);
			if (element != null)
				return GetAll(element);
			if (!IsSelfBindable(service))
				throw new ActivationException("No matching bindings are available, and the type is not self-bindable: " + service.FullName + ".");
			return Create(service);
		}

		public void Inject(object instance)
		{
			// Only public methods marked [Inject] are called. The attribute may also sit on
			// properties, but Ninject sets such properties and this stub leaves them unset.
			var methods = instance.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.Where(method => method.IsDefined(typeof(InjectAttribute), true));
			foreach (var method in methods)
				Unwrapped(() => method.Invoke(instance, method.GetParameters().Select(parameter => Get(parameter.ParameterType)).ToArray()));
		}

		public void Dispose()
		{
			foreach (var disposable in _built.OfType<IDisposable>().Reverse())
				disposable.Dispose();
			_built.Clear();
			_bindings.Clear();
		}

		private Array GetAll(Type service)
		{
			List<Binding> list;
			var values = _bindings.TryGetValue(service, out list) ? list.Select(Activate).ToList() : new List<object>();
			var array = Array.CreateInstance(service, values.Count);
			for (var i = 0; i < values.Count; i++)
				array.SetValue(values[i], i);
			return array;
		}

		private object Activate(Binding binding)
		{
			if (binding.Singleton && binding.HasInstance)
				return binding.Instance;
			object instance;
			if (binding.Method != null)
				instance = binding.Method(new Context());
			else
				instance = Create(binding.Implementation);
			if (binding.Singleton) {
				binding.Instance = instance;
				binding.HasInstance = true;
				if (binding.Implementation != null)
					_built.Add(instance);
			}
			return instance;
		}

		private object Create(Type type)
		{
			// The mark is ignored here, unlike Ninject, which prefers a constructor marked
			// [Inject]. The resolvable constructor with the most parameters wins, and on a tie the
			// first one listed wins.
			var constructor = type.GetConstructors()
				.Where(c => c.GetParameters().All(p => CanResolve(p.ParameterType)))
				.OrderByDescending(c => c.GetParameters().Length)
				.FirstOrDefault();
			if (constructor == null)
				throw new ActivationException("No constructor of " + type.FullName + " has parameters that can all be resolved.");
			// There is no cycle check. Two types that need each other recurse until the stack
			// overflows, while Ninject throws an ActivationException naming the cyclical
			// dependency.
			var instance = Unwrapped(() => constructor.Invoke(constructor.GetParameters().Select(p => Get(p.ParameterType)).ToArray()));
			Inject(instance);
			return instance;
		}

		// An exception thrown by a constructor or an [Inject] method reaches the caller as it is.
		private static object Unwrapped(Func<object> call)
		{
			try {
				return call();
			}
			catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		private bool CanResolve(Type service)
		{
			return _bindings.ContainsKey(service) || ElementType(service) != null || IsSelfBindable(service);
		}

		private static Type ElementType(Type service)
		{
			if (service.IsArray)
				return service.GetElementType();
			return service.IsGenericType && service.GetGenericTypeDefinition() == typeof(IEnumerable<>) ? service.GetGenericArguments()[0] : null;
		}

		private static bool IsSelfBindable(Type service)
		{
			return !service.IsInterface && !service.IsAbstract && !service.IsValueType && service != typeof(string) && !service.ContainsGenericParameters;
		}

		/// <summary>
		/// Empty here, so a ToMethod method gets no kernel or request from it. Ninject's IContext
		/// carries both.
		/// </summary>
		private class Context : IContext
		{
		}
	}
}

namespace Ninject.Activation
{
	public interface IContext
	{
	}
}

namespace Ninject.Syntax
{
	public interface IResolutionRoot
	{
		T Get<T>();
		object Get(Type service);
	}

	internal class Binding
	{
		public Type Implementation;
		public Func<IContext, object> Method;
		public bool Singleton;
		public bool HasInstance;
		public object Instance;
	}

	public class BindingSyntax<T>
	{
		private readonly Binding _binding;

		internal BindingSyntax(Binding binding) { _binding = binding; }

		public BindingSyntax<T> To<TImplementation>() where TImplementation : T
		{
			return To(typeof(TImplementation));
		}

		public BindingSyntax<T> To(Type implementation)
		{
			_binding.Implementation = implementation;
			return this;
		}

		public BindingSyntax<T> ToSelf()
		{
			return To(typeof(T));
		}

		public BindingSyntax<T> ToConstant(T value)
		{
			_binding.Instance = value;
			_binding.HasInstance = true;
			_binding.Singleton = true;
			return this;
		}

		public BindingSyntax<T> ToMethod(Func<IContext, T> method)
		{
			_binding.Method = context => method(context);
			return this;
		}

		public BindingSyntax<T> InSingletonScope()
		{
			_binding.Singleton = true;
			return this;
		}
	}
}

namespace Ninject.Modules
{
	public abstract class NinjectModule
	{
		public IKernel Kernel { get; private set; }

		public abstract void Load();

		internal void OnLoad(IKernel kernel)
		{
			Kernel = kernel;
			Load();
		}

		protected BindingSyntax<T> Bind<T>()
		{
			return Kernel.Bind<T>();
		}
	}
}
