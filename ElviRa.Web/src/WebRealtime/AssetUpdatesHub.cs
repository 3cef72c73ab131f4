/*
 * SignalR hub through which a client subscribes to asset events for one scope. Registration is
 * allowed only while a security ticket exists. It first queries the Scope asset under the caller's
 * member identity and fails if no row comes back. It then builds a connection whose callback
 * pushes each event to that client alone, and stores it in the registry from the service locator.
 * Disconnecting removes the connection again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using System.Security.Principal;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using ElviRa.Web.Webhook;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Data;
using ElviRa;
using System;

namespace ElviRa.Web.WebRealtime
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    public class AuthorizeAssetUpdatesAttribute : AuthorizeAttribute
    {
        /// <summary>
        /// The principal passed in is ignored; access depends only on Security.Ticket being
        /// non-null.
        /// </summary>
        protected override bool UserAuthorized(IPrincipal user)
        {
            return Security.Ticket != null;
        }
    }

    public class AssetUpdatesHub : Hub<AssetUpdateReceiver>
    {
        private readonly IMetaModel _metaModel;
        private readonly IDataStore _dataStore;
        
        public AssetUpdatesHub()
        {
            _metaModel = ServiceLocator.Locator.Resolve<IMetaModel>();
            _dataStore = ServiceLocator.Locator.Resolve<IDataStore>();
        }

        /// <summary>
        /// Turns a token parse failure into Oid.Null rather than an exception, so the call goes on
        /// to the scope query with Oid.Null as the identity.
        /// </summary>
        private Oid EstablishUserContext(string memberOid)
        {
            try
            {
                return Oid.FromToken(memberOid, _metaModel);
            }
            catch (Exception)
            {
                return Oid.Null;
            }
        }

        [AuthorizeAssetUpdates]
        public async Task RegisterAssetEventHandler(AssetUpdateContextRequest contextRequest)
        {
            // confirm asset context presented is secure for ticket context
            var scopeIds = new List<string> { contextRequest.ScopeId };
            var scopeType = _metaModel.GetAssetType("Scope");
            var query = new Query2(scopeType);
            // The requested scope id is bound as the $ScopeContext parameter that the ID filter
            // below refers to; joining a one-item list yields just that id.
            query.FilterContext["$ScopeContext"] = string.Join(";", scopeIds);
            query.Filter2 = new QueryFilter2("ID=$ScopeContext", scopeType);
            var memberToken = "Member:" + Security.Ticket.MemberID;
            var securityOid = EstablishUserContext(memberToken);
            var dataSource = new ServicesServices(_metaModel, _dataStore, null, securityOid);
            var queryResult = dataSource.Retrieve(query);
            // No rows means the scope does not exist or the member cannot see it; throwing fails
            // the hub call before anything is registered.
            if (queryResult.Assets.Count == 0)
            {
                throw new Exception("User not authorized for connected Scope.");
            }

            // Captured in locals so the callback, which runs later outside this call, still
            // targets this client.
            string connectionId = Context.ConnectionId;
            string scopeId = contextRequest.ScopeId; 
            var scopedTicket = Security.Ticket;
            
            AssetUpdateConnection assetEventHandler = new AssetUpdateConnection
            {
                Id = connectionId,
                ScopeId = scopeId,
                EventTypes = EventTypesFromContextRequest(contextRequest),
                HandleEvent = (assetEvent) =>
                {
                    // The client proxy is looked up each time an event is delivered.
                    AssetUpdateReceiver receiver = Clients.Client(connectionId);
                    if (receiver != null)
                    {
                        receiver.ReceiveAssetUpdate(assetEvent);
                    }
                }
            };

            await Task.Run(() => { ServiceLocator.Locator.Resolve<IAssetEventHandlerRegistry>().RegisterEventConnection(assetEventHandler); });
        }

        /// <summary>
        /// Primary workitem pages are checked first, so a request naming both a primary workitem
        /// and a retrospective gets the workitem configuration. Matching is by substring on each
        /// context oid; the team id is the first oid containing "Team" and is null when none does.
        /// </summary>
        private List<EventType> EventTypesFromContextRequest(AssetUpdateContextRequest contextRequest)
        {
            // Handle Workitem Page events with transient Team
            bool containsPrimaryWorkitem = contextRequest.ContextOids.Any(contextOid => contextOid.Contains("PrimaryWorkitem"));
            if (containsPrimaryWorkitem)
            {
                string teamId = contextRequest.ContextOids.FirstOrDefault(x => x.Contains("Team"));
                return PrimaryWorkitemEventTypesConfiguration.EventStreamConfiguration(contextRequest.ScopeId, teamId);
            }
            bool containsRetrospective = contextRequest.ContextOids.Any(contextOid => contextOid.Contains("Retrospective"));
            if (containsRetrospective)
            {
                string retroId = contextRequest.ContextOids.FirstOrDefault(x => x.Contains("Retrospective")) ??
                                 Oid.Null.Token;
                return RetrospectiveEventTypesConfiguration.EventStreamConfiguration(retroId);
            }
            // otherwise defaults to eventypes supplied in request
            return contextRequest.EventTypes;
        }

        public override Task OnConnected()
        {
            string name = Context.User.Identity.Name;
            return base.OnConnected();
        }

        public override Task OnDisconnected(bool stopCalled)
        {
            // Keeps the registry from holding callbacks for closed connections; an id the registry
            // never saw is ignored there.
            ServiceLocator.Locator.Resolve<IAssetEventHandlerRegistry>().DeregisterEventConnection(Context.ConnectionId);
            return base.OnDisconnected(stopCalled);
        }

        public override async Task OnReconnected()
        {
            await base.OnReconnected();
        }
    }
}
