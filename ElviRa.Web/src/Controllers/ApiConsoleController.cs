/*
 * Builds the page for an HTTP API console. It puts stylesheet paths, script paths, a logo, a help
 * icon and a contextual help link into ViewData, then renders the default view. The URL resolver
 * injected here supplies only the help link; every other path comes from static PathHelpers calls.
 */
using System.Linq;
using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;

namespace ElviRa.Web.Controllers
{
    public class ApiConsoleController : IceNineController
    {
        private readonly IUrlResolver _urlResolver;

        public ApiConsoleController(IUrlResolver urlResolver)
        {
            _urlResolver = urlResolver;
        }

        public ActionResult Index()
        {
            const string basePath = "httpTool";

            var cssFilesList = new[]
            {
                "phoenix.css",
                basePath + "/bootstrap.min.css",
                "httpTool.css"
            };

            // Each tool script gets the httpTool folder prefix and is resolved through JSPath, so
            // "ace-editor/ace.js" becomes JSPath("httpTool/ace-editor/ace.js"), and list order is
            // kept.
            var jsFilesList = new[]
                {
                    "angular.min.js", "http-tool.js", "bootstrap.min.js", "vkbeautify.0.99.00.beta.js", "ui-ace.min.js",
                    "ace-editor/ace.js", "ace-editor/mode-xml.js", "ace-editor/mode-json.js",
                    "ace-editor/theme-eclipse.js", "ace-editor/worker-json.js", "ace-editor/worker-xml.js"
                }     .Select(file => PathHelpers.JSPath(basePath + "/" + file))
                .ToList();
            // The SignalR library and the hubs path are appended after the tool scripts and lie
            // outside the httpTool folder. The hubs path goes through ResourcePath rather than
            // JSPath.
            jsFilesList.Add(PathHelpers.JSPath("jslibs/jquery.signalR-2.3.0.min.js"));
            jsFilesList.Add(PathHelpers.ResourcePath("signalr/hubs"));

            // The CSS list is mapped lazily by Select; the first and last entries have no httpTool
            // prefix.
            ViewData["cssFiles"] = cssFilesList.Select(c => PathHelpers.CssPath(c));
            ViewData["jsFiles"] = jsFilesList;
            ViewData["logoUrl"] = PathHelpers.CssPath(basePath + "/elvira-logo-horizontal-color.png");
            ViewData["helpLogo"] = PathHelpers.CssPath(basePath + "/help.png");
            ViewData["helpURL"] = _urlResolver.ContextualCommunitySiteUrl("API");

            return View();
        }
    }
}
