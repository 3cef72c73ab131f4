// Stand-in for RazorGenerator.Mvc, which no registry serves: written from its caller
// (RazorGeneratorMvcStart) and the precompiled views in the web application (classes deriving from
// WebPageRenderingBase with [PageVirtualPath("~/Views/...cshtml")]). The engine finds views, partial
// views and layouts by the usual MVC location formats among those virtual paths, and, registered with
// VirtualPathFactoryManager, creates the precompiled _ViewStart and layout pages too. With
// UsePhysicalViewsIfNewer a .cshtml on disk that is newer than the assembly is left to the next
// engine (and to the build manager).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.WebPages;

namespace RazorGenerator.Mvc
{
	public class PrecompiledMvcEngine : VirtualPathProviderViewEngine, IVirtualPathFactory
	{
		private readonly IDictionary<string, Type> _mappings;
		private readonly DateTime _assemblyLastWriteTimeUtc;

		public PrecompiledMvcEngine(Assembly assembly) : this(assembly, null) { }

		public PrecompiledMvcEngine(Assembly assembly, string baseVirtualPath)
		{
			AreaViewLocationFormats = new[] { "~/Areas/{2}/Views/{1}/{0}.cshtml", "~/Areas/{2}/Views/Shared/{0}.cshtml" };
			AreaMasterLocationFormats = AreaViewLocationFormats;
			AreaPartialViewLocationFormats = AreaViewLocationFormats;
			ViewLocationFormats = new[] { "~/Views/{1}/{0}.cshtml", "~/Views/Shared/{0}.cshtml" };
			MasterLocationFormats = ViewLocationFormats;
			PartialViewLocationFormats = ViewLocationFormats;
			FileExtensions = new[] { "cshtml" };

			var basePath = string.IsNullOrEmpty(baseVirtualPath) ? null : baseVirtualPath.TrimEnd('/');
			_mappings = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
			foreach (var type in GetLoadableTypes(assembly).Where(t => typeof(WebPageRenderingBase).IsAssignableFrom(t) && !t.IsAbstract))
			{
				var attribute = type.GetCustomAttribute<PageVirtualPathAttribute>();
				if (attribute == null)
					continue;
				var path = basePath == null ? attribute.VirtualPath : basePath + attribute.VirtualPath.TrimStart('~');
				_mappings[path] = type;
			}
			_assemblyLastWriteTimeUtc = string.IsNullOrEmpty(assembly.Location) ? DateTime.MaxValue : File.GetLastWriteTimeUtc(assembly.Location);
		}

		public bool UsePhysicalViewsIfNewer { get; set; }

		/// <summary>The virtual paths of the precompiled views, for looking up what the assembly holds.</summary>
		public IEnumerable<string> VirtualPaths => _mappings.Keys;

		protected override bool FileExists(ControllerContext controllerContext, string virtualPath) => Exists(virtualPath);

		protected override IView CreatePartialView(ControllerContext controllerContext, string partialPath)
			=> new PrecompiledMvcView(partialPath, null, _mappings[partialPath], false);

		protected override IView CreateView(ControllerContext controllerContext, string viewPath, string masterPath)
			=> new PrecompiledMvcView(viewPath, masterPath, _mappings[viewPath], true);

		public bool Exists(string virtualPath) => _mappings.ContainsKey(virtualPath) && !IsPhysicalFileNewer(virtualPath);

		public object CreateInstance(string virtualPath)
		{
			var page = (WebPageRenderingBase)Activator.CreateInstance(_mappings[virtualPath]);
			page.VirtualPath = virtualPath;
			return page;
		}

		private bool IsPhysicalFileNewer(string virtualPath)
		{
			if (!UsePhysicalViewsIfNewer || !HostingEnvironment.IsHosted)
				return false;
			var physicalPath = HostingEnvironment.MapPath(virtualPath);
			return File.Exists(physicalPath) && File.GetLastWriteTimeUtc(physicalPath) > _assemblyLastWriteTimeUtc;
		}

		private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null);
			}
		}
	}

	public class PrecompiledMvcView : IView
	{
		private static readonly PropertyInfo OverriddenLayoutPath =
			typeof(WebViewPage).GetProperty("OverridenLayoutPath", BindingFlags.Instance | BindingFlags.NonPublic);

		private readonly string _virtualPath;
		private readonly string _masterPath;
		private readonly Type _type;
		private readonly bool _runViewStartPages;

		public PrecompiledMvcView(string virtualPath, string masterPath, Type type, bool runViewStartPages)
		{
			_virtualPath = virtualPath;
			_masterPath = masterPath;
			_type = type;
			_runViewStartPages = runViewStartPages;
		}

		public string VirtualPath => _virtualPath;

		public void Render(ViewContext viewContext, TextWriter writer)
		{
			if (!(Activator.CreateInstance(_type) is WebViewPage page))
				throw new InvalidOperationException($"The precompiled view {_virtualPath} ({_type.FullName}) is not a WebViewPage.");

			page.VirtualPath = _virtualPath;
			page.ViewContext = viewContext;
			page.ViewData = viewContext.ViewData;
			page.InitHelpers();
			if (!string.IsNullOrEmpty(_masterPath))
			{
				// Like RazorView: the master chosen by the controller wins over the layout set by _ViewStart.
				if (OverriddenLayoutPath != null)
					OverriddenLayoutPath.SetValue(page, _masterPath);
				else
					page.Layout = _masterPath;
			}

			WebPageRenderingBase startPage = null;
			if (_runViewStartPages)
				startPage = StartPage.GetStartPage(page, "_ViewStart", new[] { "cshtml" });

			page.ExecutePageHierarchy(new WebPageContext(viewContext.HttpContext, null, null), writer, startPage);
		}
	}
}
