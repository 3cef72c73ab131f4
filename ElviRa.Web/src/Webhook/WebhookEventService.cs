/*
 * Builds the outbound webhook events for one meta event and its matched subscription event types.
 * Every event gets the shared target asset descriptor and instigator, which is the member read at
 * the change's moment. Each event also gets its own filtered change list, with blob values turned
 * into links, and a snapshot from the subscription's structured query run under its user context.
 * Events with no changes or with a null snapshot are filtered out, and links sent to receivers are
 * made absolute with the configured server base URL.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using ElviRa.EventStore.MetaStream;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Eventing;

namespace ElviRa.Web.Webhook {
    /// <summary>
    /// Pairs one triggered event type with the subscription it belongs to; the builder creates one
    /// webhook event per pair.
    /// </summary>
    public class EventTypeSubscription
    {
        public EventType eventType { get; set; }
        public WebhookSubscription subscription { get; set; }
    }

    public class WebhookEventBuilder : IBuildWebhookEvents {
        
        public WebhookEventBuilder(
            Meta.IMetaModel metaModel,            
            Data.IDataStore dataStore,
            Util.ILocalizer loc,
            IUrlResolverWithoutRequest routes,
            IAssetNamingService assetNamingService,
            Util.IWebApplicationConfiguration applicationConfiguration, Config.FeatureToggles features
        ) {
            _metaModel = metaModel;
            _dataStore = dataStore;
            _loc = loc;
            _routes = routes;
            _assetNamingService = assetNamingService;
            _applicationConfiguration = applicationConfiguration;
            _features = features;
        }

        /// <summary>
        /// The target asset and the instigator are built once, eagerly, and shared by every pair;
        /// an exception from either leaves this method before any event is produced. The per-pair
        /// work in Select is deferred, so changes and snapshots are built only when the caller
        /// enumerates the result, and again on each further enumeration.
        /// </summary>
        public IEnumerable<WebhookEvent> BuildWebhookEvents(MetaEvent metaEvent, IEnumerable<EventTypeSubscription> eventTypeSubscriptions) {
            var targetAsset = BuildTargetAsset(metaEvent);
            var instigator = BuildInstigator(metaEvent);

            var webhookEvents = eventTypeSubscriptions
                .Select(eventTypeSubscription => new WebhookEvent {
                    SequenceId = metaEvent.StreamRevision,
                    SubscriptionGuid = eventTypeSubscription.subscription.Guid,
                    TimeStamp = metaEvent.Body.Timestamp,
                    EventType = eventTypeSubscription.eventType.Type,
                    WebhookId = eventTypeSubscription.subscription.WebhookId,
                    Url = eventTypeSubscription.subscription.Url,
                    AuthorizationHeader = eventTypeSubscription.subscription.AuthorizationHeader,
                    TargetAsset = targetAsset,
                    Changes = BuildChanges(eventTypeSubscription, metaEvent),
                    Instigator = instigator,
                    Secret = eventTypeSubscription.subscription.Secret,
                    Snapshot = BuildSnapshot(eventTypeSubscription, targetAsset)
                })
                // Events without changes or without a snapshot are not sent, so webhooks do not
                // fire for every event and run database selects that queue up on the web server.
                .Where(webhookEvent => webhookEvent.Changes.Any()) 
                .Where(webhookEvent => webhookEvent.Snapshot != null);

            return webhookEvents;
        }

        private IEnumerable<WebhookEventChange> BuildChanges(EventTypeSubscription eventTypeSubscription, MetaEvent metaEvent) {
            // No listed attributes means the subscription wants every change; otherwise only
            // changes whose names are listed are kept. For pairs coming from the matcher, a listed
            // attribute already had to change, so the filtered list is not empty in that case.
            var filteredChanges = eventTypeSubscription.eventType.Attributes.IsEmpty()
                ? metaEvent.Body.Changes
                : metaEvent.Body.Changes.Where(attribute => eventTypeSubscription.eventType.Attributes.Contains(attribute.Name));
            
            var changes = filteredChanges
                .Select(change => BuildChange(metaEvent.Body.Asset, metaEvent.Body.HasPrior, metaEvent.Body.AssetType, change));
          
            return changes;
        }

        /// <summary>
        /// The values are copied to locals so AdjustDisplayValues can replace them by reference
        /// before the change object is built.
        /// </summary>
        private WebhookEventChange BuildChange(string assetOidToken, bool hasPrior, string assetTypeToken, MetaChange sourceChange) {
            var oldValue = sourceChange.OldValue;
            var newValue = sourceChange.NewValue;

            AdjustDisplayValues(assetOidToken, hasPrior, assetTypeToken, sourceChange.Name, ref newValue, ref oldValue);

            var change = new WebhookEventChange {
                Name = sourceChange.Name,
                Old = oldValue,
                New = newValue,
                Act = sourceChange.Change
            };

            return change;
        }

        /// <summary>
        /// Only Blob attributes are rewritten: their raw values become URLs of the
        /// "GetWebhookBlobMomented" route, with the new value at the asset oid's moment and the old
        /// value at the moment just before it. Other attribute types, or a missing type token or
        /// attribute name, leave both values as they came.
        /// </summary>
        private void AdjustDisplayValues(string assetOidToken, bool hasPrior, string assetTypeToken, string attributeName, ref string newValue, ref string oldValue) {
            if (assetTypeToken != null && attributeName != null) {
                var assetType = _metaModel.GetAssetType(assetTypeToken);
                var attributeDefinition = assetType.GetAttributeDefinition(attributeName);
                if (attributeDefinition.AttributeType == AttributeType.Blob) {
                    var assetOid = Oid.FromToken(assetOidToken, _metaModel);
                    newValue = assetOid.IsNull ? null : _routes.HttpRouteUrl("GetWebhookBlobMomented", new { assetTypeToken, id = assetOid.Key, moment = assetOid.Moment, attributeName });
                    assetOid = assetOid.JustBeforeMe();
                    // A created asset (no prior) or a null oid has no previous blob to point at,
                    // so the old value becomes null.
                    oldValue = !hasPrior || assetOid.IsNull ? null : _routes.HttpRouteUrl("GetWebhookBlobMomented", new { assetTypeToken, id = assetOid.Key, moment = assetOid.Moment, attributeName });
                }
            }
        }

        /// <summary>
        /// Builds the asset descriptor shared by all events of one meta event.
        /// </summary>
        private TargetAsset BuildTargetAsset(MetaEvent metaEvent) {
            var assetOidToken = metaEvent.Body.Asset;
            Oid assetOid = null;
            // If the token does not parse, the oid token becomes empty and assetOid stays null,
            // and both are still used to build the name and the link.
            try {
                assetOid = Oid.FromToken(assetOidToken, _metaModel); 
                assetOidToken = assetOid.Token;
            }
            catch (System.Exception) {
                assetOidToken = string.Empty;
            }

            var assetName = _assetNamingService.AssetNameFrom(assetOid);

            var href = _routes.MvcActionUrl("Summary", assetName, new {id = assetOidToken});
            // The route resolver gives a relative URL; prefixing ServerBaseUrl makes the link
            // absolute for receivers outside the web server.
            var fullyQualifiedHref = _applicationConfiguration.ServerBaseUrl + href;

            var targetAsset = new TargetAsset {
                AssetType = metaEvent.Body.AssetType,
                Oid = assetOidToken,
                Href = fullyQualifiedHref
            };
            return targetAsset;
        }

        /// <summary>
        /// Runs the subscription's own query against the target asset to give the receiver a view
        /// of it. A null result removes the event in BuildWebhookEvents.
        /// </summary>
        private object BuildSnapshot(EventTypeSubscription eventTypeSubscription, TargetAsset targetAsset)
        {
            var userContextOidToken = eventTypeSubscription.eventType.UserContext;
            // The user context is reduced to its momentless form; a token that fails to parse
            // falls back to the null oid's token, so the query still runs.
            try {
                userContextOidToken = Oid.FromToken(userContextOidToken, _metaModel).Momentless.Token;
            }
            catch (System.Exception) {
                userContextOidToken = Oid.Null.Token;
            }

            var userContextOid = Oid.FromToken(userContextOidToken, _metaModel);
            // The services are scoped to the user-context oid as member and have no event queue.
            var services = new ServicesServices(_metaModel, _dataStore, eventQueue: null, memberOid: userContextOid);
            var sqRunner = new StructuredQuery.Runner(_metaModel, services, _features.QueryKeyValidationEnabled);
            
            // The query starts from the target asset's oid, uses the event type's Select, Filter
            // and With, and sets Deleted to true; it is serialized to JSON because the runner
            // takes query text.
            var q = new QueryV1Shape {
                Select = eventTypeSubscription.eventType.Select,
                Filter = eventTypeSubscription.eventType.Filter,
                From = targetAsset.Oid,
                With = eventTypeSubscription.eventType.With,
                Deleted = true
            };
            
            var serialized = JsonConvert.SerializeObject(q);
            
            try {
                // No result set, or a first set without assets, means there is nothing to
                // snapshot.
                var queryResults = sqRunner.QueryToResults(serialized).ToList();
                if (queryResults.IsEmpty() || queryResults.First().Assets.IsEmpty())
                    return null;
                
                var output = new StringBuilder();
                using (var stringWriter = new StringWriter(output))
                using (var js = new StructuredQuery.Json(stringWriter))
                    js.FromResults(queryResults);
                
                // Results are rendered to structured-query JSON text, parsed back as a list of
                // lists and flattened, and the first object becomes the snapshot; any failure
                // while querying or rendering yields null instead of throwing.
                return JsonConvert.DeserializeObject<IEnumerable<IEnumerable<object>>>(output.ToString()).DefaultIfEmpty().SelectMany(x => x).FirstOrDefault();
            }
            catch (System.Exception) {
                return null; // Case x#:83617016 (data rot), will likely only have affect to Custom views
            }
        }

        /// <summary>
        /// The member is read as of the asset oid's moment, so the name, role and avatar reflect
        /// the time of the change.
        /// </summary>
        private Instigator BuildInstigator(MetaEvent metaEvent) {
            var atMoment = Oid.FromToken(metaEvent.Body.Asset, _metaModel).Moment;
            var memberOid = Oid.FromToken(metaEvent.Body.Member, _metaModel);
            
            // The relation attribute definitions are resolved on the member's own asset type and
            // selected along with Name, Nickname and Email.
            var roleOidAttributeDefinition = memberOid.AssetType.GetAttributeDefinition("DefaultRole#");
            var roleNameAttributeDefinition = memberOid.AssetType.GetAttributeDefinition("DefaultRole#.Name");
            var avatarOidAttributeDefinition = memberOid.AssetType.GetAttributeDefinition("Avatar#");
            
            var query = new Query2(memberOid);
            query.Select("Name");
            query.Select("Nickname");
            query.Select("Email");
            query.Select(roleOidAttributeDefinition);
            query.Select(roleNameAttributeDefinition);
            query.Select(avatarOidAttributeDefinition);
            query.MomentSlice = atMoment;
            var services = new ServicesServices(_metaModel, _dataStore, eventQueue: null, memberOid: memberOid);
            QueryResult result = services.Retrieve(query);
            
            // The query targets one oid, so the first asset is the member; an empty result makes
            // this index throw, and BuildWebhookEvents fails with it.
            var member = result.Assets[0];
            
            // The role name is passed through the localizer before it is sent.
            var roleName = _loc.Resolve(member.GetAttributeValue(roleNameAttributeDefinition).ToString());
	        
            var avatarOid = Helper.ToOid(member.GetAttributeValue(avatarOidAttributeDefinition));

            // The member link uses the raw member token from the event, not a re-parsed one; both
            // links are made absolute with ServerBaseUrl.
            var memberRelativeUrl = _routes.AssetPermalinkBaseUrl + "?oid=" + metaEvent.Body.Member;
            var avatarAction = _routes.MvcActionUrl("Show", "Image", new {oid = avatarOid});
            var memberHref = _applicationConfiguration.ServerBaseUrl + memberRelativeUrl;
            var avatarHref = _applicationConfiguration.ServerBaseUrl + avatarAction;
            
            var instigator = new Instigator {
                Oid = metaEvent.Body.Member,
                Name = member.GetAttributeValue("Name").ToString(),
                NickName = member.GetAttributeValue("Nickname").ToString(),
                Email = member.GetAttributeValue("Email").ToString(),
                Role = Helper.ToOid(member.GetAttributeValue(roleOidAttributeDefinition)).Token,
                RoleName = roleName,
                Href = memberHref,
                Avatar = avatarHref
            };

            return instigator;
        }

        private readonly Meta.IMetaModel _metaModel;
        private readonly Data.IDataStore _dataStore;
        private readonly Util.ILocalizer _loc;
        private readonly IUrlResolverWithoutRequest _routes;
        private readonly IAssetNamingService _assetNamingService;
        private readonly Util.IWebApplicationConfiguration _applicationConfiguration;
        private readonly Config.FeatureToggles _features;
    }
}
