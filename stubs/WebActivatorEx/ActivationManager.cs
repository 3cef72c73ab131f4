// Stand-in for WebActivatorEx, which no registry serves: written from its callers in the web
// application. ASP.NET calls ActivationManager.Run before the application starts (through the
// System.Web attribute below); it finds every [assembly: WebActivatorEx.PreApplicationStartMethod]
// in the referenced assemblies and calls the named public static method, in Order, then by type name.
// It also registers a module whose first Init, after Application_Start, calls the methods named by
// [assembly: WebActivatorEx.PostApplicationStartMethod] the same way.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Web;
using System.Web.Compilation;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class PreApplicationStartMethodAttribute : StartMethodAttribute
	{
		public PreApplicationStartMethodAttribute(Type type, string methodName) : base(type, methodName) { }
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class PostApplicationStartMethodAttribute : StartMethodAttribute
	{
		public PostApplicationStartMethodAttribute(Type type, string methodName) : base(type, methodName) { }
	}

	public abstract class StartMethodAttribute : Attribute
	{
		protected StartMethodAttribute(Type type, string methodName)
		{
			Type = type;
			MethodName = methodName;
		}

		public Type Type { get; }
		public string MethodName { get; }
		public int Order { get; set; }

		public void InvokeMethod()
		{
			var method = Type.GetMethod(MethodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method == null)
				throw new InvalidOperationException($"The type {Type.FullName} has no static method {MethodName}() to start.");
			method.Invoke(null, null);
		}
	}

	public static class ActivationManager
	{
		private static bool _hasRun;

		public static void Run()
		{
			if (_hasRun)
				return;
			_hasRun = true;
			RunPreStartMethods(BuildManager.GetReferencedAssemblies().Cast<Assembly>());
			HttpApplication.RegisterModule(typeof(StartMethodCallingModule));
		}

		public static void RunPreStartMethods(IEnumerable<Assembly> assemblies) => RunStartMethods<PreApplicationStartMethodAttribute>(assemblies);

		public static void RunPostStartMethods(IEnumerable<Assembly> assemblies) => RunStartMethods<PostApplicationStartMethodAttribute>(assemblies);

		private static void RunStartMethods<T>(IEnumerable<Assembly> assemblies) where T : StartMethodAttribute
		{
			var attributes = new List<T>();
			foreach (var assembly in assemblies)
			{
				if (assembly.IsDynamic)
					continue;
				try
				{
					attributes.AddRange(assembly.GetCustomAttributes(typeof(T), false).Cast<T>());
				}
				catch (Exception e) when (e is FileNotFoundException || e is TypeLoadException || e is FileLoadException)
				{
					// An assembly whose attributes cannot be loaded names no start method we can call.
				}
			}
			foreach (var attribute in attributes.OrderBy(a => a.Order).ThenBy(a => a.Type.FullName, StringComparer.Ordinal))
				attribute.InvokeMethod();
		}
	}

	/// <summary>Calls the post-start methods once, when the first application instance initialises its modules.</summary>
	public sealed class StartMethodCallingModule : IHttpModule
	{
		private static readonly object Lock = new object();
		private static bool _started;

		public void Init(HttpApplication context)
		{
			lock (Lock)
			{
				if (_started)
					return;
				_started = true;
				ActivationManager.RunPostStartMethods(BuildManager.GetReferencedAssemblies().Cast<Assembly>());
			}
		}

		public void Dispose() { }
	}
}
