/*
 * Serves the localizer's template stack to the browser as a script that creates
 * V1.LocalizationTemplates and sets its TemplateStack property to the serialized stack. The
 * browser may cache the response for the longest duration the attribute allows.
 */
using System.Web.Mvc;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class LocalizationTemplateController : Controller
    {
        private readonly System.Web.Script.Serialization.JavaScriptSerializer _json;
        private readonly ILocalizer _localizer;

        public LocalizationTemplateController(ILocalizer localizer)
        {
            // MaxJsonLength is raised to int.MaxValue so that a large template stack does not hit
            // the serializer's default length limit.
            _json = new System.Web.Script.Serialization.JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            _localizer = localizer;
        }

        [OutputCache(Duration = int.MaxValue, Location = System.Web.UI.OutputCacheLocation.Client, VaryByParam = "*")]
        public ActionResult Load()
        {
            var script = "V1.LocalizationTemplates = {};V1.LocalizationTemplates.TemplateStack=" + _json.Serialize(_localizer.GetTemplateStack());
            return JavaScript(script);
        }
    }
}
