/*
 * Before the action runs, finds a room identifier in route data or in a request parameter, applies
 * an asset type prefix, and passes it to the room service's ChangeRoom. The parameterless form
 * reads the RoomContext request value with an empty prefix; the two-argument form reads the named
 * route value with the asset type and a colon as prefix.
 */
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Framework {
    using System;
    using System.Web.Mvc;
    using DomainServices;
    using Models.TeamRoom;
    using ServiceLocator;


    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class EstablishRoomContextAttribute : ActionFilterAttribute {
        public EstablishRoomContextAttribute() {
            this.AssetTypePrefix = "";
            this.RequestParam = "RoomContext";
        }

        /// <summary>
        /// With this constructor RequestParam stays null, so route data is the only source.
        /// </summary>
        public EstablishRoomContextAttribute(string assetType, string routeParam) {
            this.AssetTypePrefix = assetType + ":";
            this.RouteParam = routeParam;
        }

        public string AssetTypePrefix { get; private set; }
        public string RouteParam { get; private set; }
        public string RequestParam { get; private set; }

        public override void OnActionExecuting(ActionExecutingContext filterContext) {
            string timeOrLong = GetValue(filterContext);
            Locator.Resolve<IRoom>().ChangeRoom(timeOrLong);
        }

        private string GetValue(ActionExecutingContext filterContext) {
            String s;

            // RouteParam is checked first; a missing route value throws, while a missing request
            // parameter just yields null.
            if(RouteParam != null) {
                object idObject;
                if(!filterContext.RouteData.Values.TryGetValue(RouteParam, out idObject)) {
                    throw new Exception("Could not establish room context without " + RouteParam);
                }

                s = idObject.ToString();
            } else if(RequestParam != null) {
                s = filterContext.RequestContext.HttpContext.Request.Params[RequestParam];
            }
            else {
                throw new InvalidOperationException("Must specify RouteParam or RequestParam");
            }

            // A null value goes to ChangeRoom unchanged, without any prefix.
            if(s == null)
                return null;

            // The prefix is applied through WithLeading; with the default constructor it is empty.
            return s.WithLeading(AssetTypePrefix);
        }
    }
}
