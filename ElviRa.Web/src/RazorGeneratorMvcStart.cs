using System.Web;
using System.Web.Mvc;
using System.Web.WebPages;
using RazorGenerator.Mvc;

[assembly: WebActivatorEx.PostApplicationStartMethod(typeof(ElviRa.Web.RazorGeneratorMvcStart), "Start")]

namespace ElviRa.Web
{
    /// <summary>
    /// Registers the precompiled Razor views once the application has started, ahead of the engines
    /// that Application_Start sets.
    /// </summary>
    public static class RazorGeneratorMvcStart
    {
        public static void Start()
        {
            // On local requests, views on disk that are newer than the compiled ones are used
            // instead, so edits show without rebuilding.
            var engine = new PrecompiledMvcEngine(typeof(RazorGeneratorMvcStart).Assembly)
            {
                UsePhysicalViewsIfNewer = HttpContext.Current.Request.IsLocal
            };

            // Inserted at index 0 so precompiled views are found before those of any other engine.
            ViewEngines.Engines.Insert(0, engine);

            // StartPage lookups are done by WebPages. 
            VirtualPathFactoryManager.RegisterVirtualPathFactory(engine);
        }
    }
}
