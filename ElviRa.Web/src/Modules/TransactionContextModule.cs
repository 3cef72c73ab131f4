/*
 * When a request ends, this adds keyed values to the current telemetry transaction trace
 * describing the caller and what they are working in. Init attaches one handler to the
 * application's EndRequest event. For a caller who is not logged in, the handler returns at once.
 * Otherwise it resolves settings, room, user and request services from the locator and adds keys
 * in three groups: member and request keys every time, room tokens only for a significant room,
 * and context-manager tokens, six of which pass through AddFilterContext and are dropped when
 * equal to "-".
 */
using System.Web;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.EventTracing;
using ElviRa.Web.Models.TeamRoom;
using ElviRa.Web.Util;

namespace ElviRa.Web.Modules
{
    public class TransactionContextModule : IHttpModule
    {
        private HttpApplication _app;

        public void Init(HttpApplication app)
        {
            // Stored because the EndRequest handler reads _app.Context for the auth type long
            // after Init has returned.
            _app = app;
            // The lambda ignores sender and event arguments, so every EndRequest raised by this
            // application instance runs the enrichment once.
            _app.EndRequest += (a, b) => EnrichTransactionContext();
        }

        private void EnrichTransactionContext()
        {
            // Anonymous requests leave here before any service is resolved, so their traces carry
            // none of the keys below.
            if (!Security.IsLoggedIn)
            {
                return;
            }

            // Resolved inside the handler on every call rather than once in Init, so the values
            // come from whatever the locator hands out at the end of that request.
            var contextManagerSettings = Locator.Resolve<ContextManagerSettings>();
            var room = Locator.Resolve<IRoom>();
            var userService = Locator.Resolve<IUserService>();
            var requestService = Locator.Resolve<IWebRequestService>();

            // Add a context we want with every request to a transaction trace
            ElviRa.EventTracing.TelemetryTransactionTrace.AddContext("v1.authType", Security.TryGetUserAuthType(_app.Context));
            ElviRa.EventTracing.TelemetryTransactionTrace.AddContext("v1.member", userService.MemberId);
            ElviRa.EventTracing.TelemetryTransactionTrace.AddContext("v1.member.role", userService.MemberRole);
            ElviRa.EventTracing.TelemetryTransactionTrace.AddContext("v1.requestId", requestService.RequestID);

            // When HasSignificance is false, the room's Oid and context tokens are never read and
            // no v1.room keys are added.
            if (room.HasSignificance)
            {
                // Add room context
                ElviRa.EventTracing.TelemetryTransactionTrace.AddContext("v1.room", room.Oid.Token);
                ElviRa.EventTracing.TelemetryTransactionTrace.AddContext("v1.room.primaryScope", room.PrimaryScopeContext.Token);
                ElviRa.EventTracing.TelemetryTransactionTrace.AddContext("v1.room.schedule", room.ScheduleContext.Token);
                ElviRa.EventTracing.TelemetryTransactionTrace.AddContext("v1.room.program", room.ProgramContext.Token);
                ElviRa.EventTracing.TelemetryTransactionTrace.AddContext("v1.room.team", room.TeamContext.Token);
                ElviRa.EventTracing.TelemetryTransactionTrace.AddContext("v1.room.teamFilter", room.FilterByTeam);
            }
            
            // These three keys are added whatever their value, even "-", unlike the six added
            // through AddFilterContext below.
            ElviRa.EventTracing.TelemetryTransactionTrace.AddContext("v1.ctx.primaryScope", contextManagerSettings.PrimaryScopeContextToken);
            ElviRa.EventTracing.TelemetryTransactionTrace.AddContext("v1.ctx.asset", contextManagerSettings.AssetContextToken);
            ElviRa.EventTracing.TelemetryTransactionTrace.AddContext("v1.ctx.bubble", contextManagerSettings.BubbleToken);
            
            // Add notable session context
            AddFilterContext("v1.ctx.scopeRollup", contextManagerSettings.SingleLevelToken);
            AddFilterContext("v1.ctx.showClosedScopes", contextManagerSettings.ShowClosedToken);
            AddFilterContext("v1.ctx.scopeLabel", contextManagerSettings.ScopeLabelToken);
            AddFilterContext("v1.ctx.schedule", contextManagerSettings.ScheduleToken);
            AddFilterContext("v1.ctx.team", contextManagerSettings.PlanningTeamToken);
            AddFilterContext("v1.ctx.timebox", contextManagerSettings.PlanningIterationToken);
        }

        /// <summary>
        /// Adds the pair only when value differs from "-" by string content. For example, a
        /// ShowClosedToken of "-" produces no v1.ctx.showClosedScopes key, while a null value is
        /// not equal to "-" and is passed on to AddContext.
        /// </summary>
        private static void AddFilterContext(string key, string value)
        {
            if (value != "-")
            {
                ElviRa.EventTracing.TelemetryTransactionTrace.AddContext(key, value);
            }
        }
        
        public void Dispose()
        {
        }
    }
}
