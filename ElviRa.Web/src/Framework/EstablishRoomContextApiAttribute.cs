/*
 * Runs as an action filter that sets the current room before every action of the decorated Web API
 * controller. It resolves IRoom and calls ChangeRoom with a token read from one of two places. The
 * parameterless constructor reads the "RoomContext" query parameter, validates it as an oid and
 * adds no prefix. The two-argument constructor reads a named route value and prefixes it with the
 * asset type and a colon. A missing or invalid token throws, so the action never runs without a
 * room change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.TeamRoom;

namespace ElviRa.Web.Framework
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class EstablishRoomContextApiAttribute : ActionFilterAttribute
    {
        public string AssetTypePrefix { get; }
        public string RouteParam { get; }
        public string RequestParam { get; }

        public EstablishRoomContextApiAttribute()
        {
            AssetTypePrefix = string.Empty;
            // RouteParam stays null, so GetValue takes the query-string branch.
            RequestParam = "RoomContext";
        }

        public EstablishRoomContextApiAttribute(string assetType, string routeParam)
        {
            // For example, an asset type of "Room" gives the prefix "Room:". RequestParam stays
            // null, so only the route branch is used.
            AssetTypePrefix = assetType + ":";
            RouteParam = routeParam;
        }

        public override void OnActionExecuting(HttpActionContext filterContext)
        {
            var value = GetValue(filterContext);
            var room = Locator.Resolve<IRoom>();
            room.ChangeRoom(value);
        }

        private string GetValue(HttpActionContext actionContext)
        {
            string roomContextToken;
            // Each constructor sets only one source, and a route value is read first when present.
            if (RouteParam != null)
            {
                object value;
                if (!actionContext.ControllerContext.RouteData.Values.TryGetValue(RouteParam, out value))
                {
                    throw new ArgumentException("Could not establish room context without " + RouteParam);
                }

                roomContextToken = value.ToString();
            }
            else if (RequestParam != null)
            {
                var request = actionContext.Request;
                var roomContext = request.GetQueryNameValuePairs()
                    .FirstOrDefault(kv => RequestParam.EqualsIgnoringCase(kv.Key));
                // FirstOrDefault on key/value pairs returns a default pair with a null key when no
                // parameter name matches case-insensitively; that is how absence is detected.
                if (roomContext.Equals(new KeyValuePair<string, string>()))
                {
                    throw new ArgumentException("Could not establish room context without " + RequestParam);
                }
                // Reject a room token that is not a valid oid
                if (Helper.TryToOid(roomContext.Value).IsNull)
                {
                    // Only the query-string branch checks the token's form; route values are
                    // passed on as they are.
                    throw new ArgumentException("Invalid Room Token");
                }
                roomContextToken = roomContext.Value;
            }
            else
            {
                throw new InvalidOperationException("Must specify RouteParam or RequestParam");
            }


            // WithLeading applies AssetTypePrefix to the token; with the default constructor that
            // prefix is the empty string.
            return roomContextToken?.WithLeading(AssetTypePrefix);
        }
    }
}
