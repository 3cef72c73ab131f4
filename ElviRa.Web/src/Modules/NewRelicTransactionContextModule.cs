/*
 * At the end of every request, attaches the signed-in member, the request id, the current room and
 * the planning-context values as named attributes on the transaction trace resolved from the
 * locator. Init hooks EndRequest once per application instance, and the handler resolves all of
 * its services at that point, so the values are whatever the request left in place. Filter tokens
 * go through AddFilterContext, which drops the "-" placeholder, while the other values are added
 * as they are.
 */
using System.Web;
using ElviRa.EventTracing;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.EventTracing;
using ElviRa.Web.Models.TeamRoom;
using ElviRa.Web.Util;

namespace ElviRa.Web.Modules
{
    /// <summary>
    /// Adds user, room and planning-context attributes to the monitoring transaction at the end of
    /// each request.
    /// </summary>
    public class NewRelicTransactionContextModule : IHttpModule
    {
        public void Init(HttpApplication app)
        {
            // The sender and event arguments are ignored; EndRequest fires last in the pipeline,
            // so values set anywhere during the request are visible here.
            app.EndRequest += (a, b) => EnrichTransactionContext();
        }

        private void EnrichTransactionContext()
        {
            // Anonymous requests have no member or room to report, so nothing is added.
            if (!Security.IsLoggedIn)
            {
                return;
            }

            // The module keeps no fields, so each run resolves its services from the locator at
            // EndRequest time rather than at Init.
            var currentContext = Locator.Resolve<ContextManagerSettings>();
            var room = Locator.Resolve<IRoom>();
            var userService = Locator.Resolve<IUserService>();
            var requestContext = Locator.Resolve<IWebRequestService>();
            var newRelicTransaction = Locator.Resolve<TransactionTrace>();

            // The auth type is read from the current HTTP context, which is still available during
            // EndRequest.
            newRelicTransaction.AddContext("v1.authType", Security.TryGetUserAuthType(HttpContext.Current));
            newRelicTransaction.AddContext("v1.member", userService.MemberId);
            newRelicTransaction.AddContext("v1.member.role", userService.MemberRole);
            newRelicTransaction.AddContext("v1.requestId", requestContext.RequestID);

            // Room attributes are recorded only when the room is significant; otherwise its
            // contexts are not read.
            if (room.HasSignificance)
            {
                newRelicTransaction.AddContext("v1.room", room.Oid.Token);
                newRelicTransaction.AddContext("v1.room.primaryScope", room.PrimaryScopeContext.Token);
                newRelicTransaction.AddContext("v1.room.schedule", room.ScheduleContext.Token);
                newRelicTransaction.AddContext("v1.room.program", room.ProgramContext.Token);
                newRelicTransaction.AddContext("v1.room.team", room.TeamContext.Token);
                newRelicTransaction.AddContext("v1.room.teamFilter", room.FilterByTeam);
            }

            // These three tokens are recorded unconditionally, even when one holds "-"; only the
            // filter tokens below skip that placeholder.
            newRelicTransaction.AddContext("v1.ctx.primaryScope", currentContext.PrimaryScopeContextToken);
            newRelicTransaction.AddContext("v1.ctx.asset", currentContext.AssetContextToken);
            newRelicTransaction.AddContext("v1.ctx.bubble", currentContext.BubbleToken);
            AddFilterContext(newRelicTransaction, "v1.ctx.scopeRollup", currentContext.SingleLevelToken);
            AddFilterContext(newRelicTransaction, "v1.ctx.showClosedScopes", currentContext.ShowClosedToken);
            AddFilterContext(newRelicTransaction, "v1.ctx.scopeLabel", currentContext.ScopeLabelToken);
            AddFilterContext(newRelicTransaction, "v1.ctx.schedule", currentContext.ScheduleToken);
            AddFilterContext(newRelicTransaction, "v1.ctx.team", currentContext.PlanningTeamToken);
            AddFilterContext(newRelicTransaction, "v1.ctx.timebox", currentContext.PlanningIterationToken);
        }

        /// <summary>
        /// Example: a ScheduleToken of "-" adds nothing, while any other string is passed to
        /// AddContext; a null value is not equal to "-", so it is passed on as well.
        /// </summary>
        private static void AddFilterContext(TransactionTrace transaction, string key, string value)
        {
            // "-" marks an unset filter token, so it is left out rather than recorded as a value.
            if (value != "-")
            {
                transaction.AddContext(key, value);
            }
        }

        /// <summary>
        /// Nothing needs releasing, because the module keeps no state and its only subscription is
        /// the lambda added in Init.
        /// </summary>
        public void Dispose() {}
    }
}
