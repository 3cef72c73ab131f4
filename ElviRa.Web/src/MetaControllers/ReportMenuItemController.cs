/*
 * Builds the URL that opens a report menu item in a modal. The Report controller's Page action
 * receives the report, serialized filter values that force inline display, a type of Redux or Old,
 * and optional settings.
 */
using System.Collections.Generic;
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    public class ReportMenuItemController : IMenuItemController, INeedEntity
    {
        private Helpers.IUrlHelper UrlHelper { get; }
        private IJsonSerializer Serializer { get; }

        private ReportMenuItem MenuItem { get; set; }
        /// <summary>
        /// The entity set here must be a ReportMenuItem, or the cast throws InvalidCastException;
        /// GetUrl needs it set first.
        /// </summary>
        public IEntity Entity { set { MenuItem = (ReportMenuItem)value; } }

        public ReportMenuItemController(Helpers.IUrlHelper urlHelper, IJsonSerializer serializer)
        {
            UrlHelper = urlHelper;
            Serializer = serializer;
        }

        public string GetUrl()
        {
            // Serialized in MVC style, this becomes a single route value, not separate parameters.
            var filterValues = new { display = new { mode = "inline" } };

            var values = new Dictionary<string, object>
            {
                {"report", MenuItem.Report},
                {"filterValues", Serializer.Serialize(filterValues, JsonSerializerStyle.MvcStyle)}
            };

            // IsRedux picks the type: true gives Redux, false gives Old.
            values["type"] = MenuItem.IsRedux ? "Redux" : "Old";

            // The settings value is added only when inline defaults apply; otherwise the key is
            // absent rather than false.
            if (MenuItem.ApplyInlineDefaults)
            {
                var settings = new Dictionary<string, object> { { "applyInlineDefaults", true } };
                values["settings"] = Serializer.Serialize(settings, JsonSerializerStyle.MvcStyle);
            }

            return UrlHelper.Action("Page", "Report", values);
        }

        public DisplayMode DisplayMode => DisplayMode.Modal;
    }
}
