// Part of the Microsoft.Owin stand-in: the OWIN start discovery of an ASP.NET host, written from the
// web application's SignalR Startup (a class with Configuration(IAppBuilder)). Before the application
// starts, the startup class is found (the appSetting "owin:appStartup" naming a type, else an
// [assembly: OwinStartup] in the referenced assemblies), its Configuration is given a new AppBuilder,
// and the pipeline it builds is kept in OwinStartupLoader.App. No request is passed to it: the host's
// HTTP side is not part of the stand-in.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Compilation;
using Microsoft.Owin.Builder;

[assembly: System.Web.PreApplicationStartMethod(typeof(Microsoft.Owin.OwinStartupLoader), "Run")]

namespace Microsoft.Owin
{
	using AppFunc = Func<IDictionary<string, object>, Task>;

	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class OwinStartupAttribute : Attribute
	{
		public OwinStartupAttribute(Type startupType)
		{
			StartupType = startupType;
		}

		public Type StartupType { get; }
	}

	public static class OwinStartupLoader
	{
		/// <summary>The pipeline the application's startup built, or null when it has none.</summary>
		public static AppFunc App { get; private set; }

		public static void Run()
		{
			if (App != null)
				return;
			var startupType = FindStartup(ConfigurationManager.AppSettings, BuildManager.GetReferencedAssemblies().Cast<Assembly>());
			if (startupType != null)
				App = Load(startupType);
		}

		public static Type FindStartup(NameValueCollection appSettings, IEnumerable<Assembly> assemblies)
		{
			var named = appSettings["owin:appStartup"];
			if (!string.IsNullOrEmpty(named))
				return Type.GetType(named, false) ?? assemblies.Select(a => a.GetType(named, false)).FirstOrDefault(t => t != null)
					?? throw new EntryPointNotFoundException("The OWIN startup class " + named + " was not found.");
			return assemblies.Where(a => !a.IsDynamic).Select(StartupOf).FirstOrDefault(t => t != null);
		}

		private static Type StartupOf(Assembly assembly)
		{
			try
			{
				return assembly.GetCustomAttribute<OwinStartupAttribute>()?.StartupType;
			}
			catch (Exception e) when (e is FileNotFoundException || e is TypeLoadException || e is FileLoadException)
			{
				// An assembly whose attributes cannot be loaded names no startup.
				return null;
			}
		}

		public static AppFunc Load(Type startupType)
		{
			var configuration = startupType.GetMethod("Configuration", new[] { typeof(global::Owin.IAppBuilder) })
				?? throw new EntryPointNotFoundException("The OWIN startup class " + startupType.FullName + " has no Configuration(IAppBuilder).");
			var builder = new AppBuilder();
			configuration.Invoke(configuration.IsStatic ? null : Activator.CreateInstance(startupType), new object[] { builder });
			return (AppFunc)builder.Build(typeof(AppFunc));
		}
	}
}
