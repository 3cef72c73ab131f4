// Stand-in for the EmbeddedResourceVirtualPathProvider package, which no registry serves: written
// from its caller (EmbeddedResourceVirtualPathProviderStart, which passes the ElviRa.Module.*
// assemblies). A virtual path ~/a/b/c.ext is served from the embedded resource named
// "<something>.a.b.c.ext" in one of the assemblies (case-insensitive; '/' becomes '.'); a path that
// no resource matches goes to the previous provider (the file system).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Caching;
using System.Web.Hosting;

namespace EmbeddedResourceVirtualPathProvider
{
	public class Vpp : VirtualPathProvider
	{
		private readonly List<KeyValuePair<Assembly, string>> _resources;

		public Vpp(params Assembly[] assemblies)
		{
			_resources = assemblies
				.SelectMany(a => a.GetManifestResourceNames().Select(name => new KeyValuePair<Assembly, string>(a, name)))
				.ToList();
		}

		private KeyValuePair<Assembly, string>? Find(string virtualPath)
		{
			var relative = VirtualPathUtility.ToAppRelative(virtualPath).TrimStart('~', '/');
			if (relative.Length == 0)
				return null;
			var suffix = "." + relative.Replace('/', '.');
			foreach (var resource in _resources)
			{
				if (resource.Value.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
					return resource;
			}
			return null;
		}

		public override bool FileExists(string virtualPath) => Find(virtualPath) != null || Previous.FileExists(virtualPath);

		public override VirtualFile GetFile(string virtualPath)
		{
			var resource = Find(virtualPath);
			return resource != null
				? new EmbeddedResourceVirtualFile(virtualPath, resource.Value.Key, resource.Value.Value)
				: Previous.GetFile(virtualPath);
		}

		public override CacheDependency GetCacheDependency(string virtualPath, IEnumerable virtualPathDependencies, DateTime utcStart)
		{
			// An embedded resource changes only with its assembly, which restarts the application.
			return Find(virtualPath) != null ? null : Previous.GetCacheDependency(virtualPath, virtualPathDependencies, utcStart);
		}
	}

	public class EmbeddedResourceVirtualFile : VirtualFile
	{
		private readonly Assembly _assembly;
		private readonly string _resourceName;

		public EmbeddedResourceVirtualFile(string virtualPath, Assembly assembly, string resourceName) : base(virtualPath)
		{
			_assembly = assembly;
			_resourceName = resourceName;
		}

		public override Stream Open() => _assembly.GetManifestResourceStream(_resourceName);
	}
}
