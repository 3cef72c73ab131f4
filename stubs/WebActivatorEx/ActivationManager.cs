// Stand-in for WebActivatorEx, which no registry serves: written from its callers in the web
// application. ASP.NET calls ActivationManager.Run before the application starts (through the
// System.Web attribute below); it finds every [assembly: WebActivatorEx.PreApplicationStartMethod]
// in the referenced assemblies and calls the named public static method, in Order, then by type name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Web.Compilation;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class PreApplicationStartMethodAttribute : Attribute
	{
		public PreApplicationStartMethodAttribute(Type type, string methodName)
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
		}

		public static void RunPreStartMethods(IEnumerable<Assembly> assemblies)
		{
			var attributes = new List<PreApplicationStartMethodAttribute>();
			foreach (var assembly in assemblies)
			{
				if (assembly.IsDynamic)
					continue;
				try
				{
					attributes.AddRange(assembly.GetCustomAttributes(typeof(PreApplicationStartMethodAttribute), false).Cast<PreApplicationStartMethodAttribute>());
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
}
