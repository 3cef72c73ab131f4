/*
 * Turns one stored metadata event into AssetEvent payloads and pushes them to realtime
 * connections. NotifyEventHandlers builds the target asset and the instigator once. Then, for each
 * matched event type, it filters the changes and runs that type's query against the asset to get a
 * snapshot. Only events with at least one change and a non-null snapshot reach the connections.
 * Absolute links join the configured ServerBaseUrl to MVC route paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using ElviRa.Data;
using ElviRa.StructuredQuery;
using ElviRa.Utility.Extensions;
using ElviRa.Utility;
using ElviRa.Web.Config;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Eventing;
using ElviRa.Web.Util;
using ElviRa.Web.Webhook;
using Json = ElviRa.StructuredQuery.Json;

namespace ElviRa.Web.WebRealtime {
    public class AssetEventBuilder: IBuildAssetEvents {
        private readonly ElviRa.Meta.IMetaModel _metaModel;
        private readonly IDataStore _dataStore;
        private readonly ILocalizer _loc;
        private readonly IUrlResolverWithoutRequest _routes;
        private readonly IAssetNamingService _assetNamingService;
        private readonly IWebApplicationConfiguration _applicationConfiguration;

        private readonly IExceptionLogger _exceptionLogger;
        private readonly FeatureToggles _features;

        public AssetEventBuilder(ElviRa.Meta.IMetaModel metaModel, IDataStore dataStore, ILocalizer loc, IUrlResolverWithoutRequest routes, IAssetNamingService assetNamingService, IWebApplicationConfiguration applicationConfiguration, IExceptionLogger exceptionLogger, FeatureToggles features) {
            _metaModel = metaModel;
            _dataStore = dataStore;
            _loc = loc;
            _routes = routes;
            _assetNamingService = assetNamingService;
            _applicationConfiguration = applicationConfiguration;
            _exceptionLogger = exceptionLogger;
            _features = features;
        }

        public void NotifyEventHandlers(ElviRa.EventStore.MetaStream.MetaEvent metaEvent, AssetUpdateContext realtimeEventContexts) {

            var targetAsset = BuildTargetAsset(metaEvent);
            var instigator = BuildInstigator(metaEvent);

            realtimeEventContexts.EventTypes.ForEach(eventType => {
                var assetEvent = new AssetEvent {
                    SequenceId = metaEvent.StreamRevision,
                    TimeStamp = metaEvent.Body.Timestamp,
                    EventType = eventType.Type,
                    TargetAsset = targetAsset,
                    Changes = BuildChanges(eventType, metaEvent),
                    Instigator = instigator,
                    Snapshot = BuildSnapshot(eventType, targetAsset)
                };
                // This drops events with no matching changes, and events whose snapshot query
                // returned no asset or threw.
                if(assetEvent.Changes.Any() && assetEvent.Snapshot != null) {
                    realtimeEventContexts.EventConnections.ForEach(member => member.HandleEvent(assetEvent));
                }
            });
        }

        private IEnumerable<WebhookEventChange> BuildChanges(EventType eventType, ElviRa.EventStore.MetaStream.MetaEvent metaEvent) {
            // With no attributes listed, every change passes; otherwise only changes whose Name is
            // in the list pass. The result is a lazy query, evaluated again by Any() and by each
            // handler that enumerates it.
            var filteredChanges = eventType.Attributes.IsEmpty() ? metaEvent.Body.Changes : metaEvent.Body.Changes
                                             .Where(attribute => eventType.Attributes.Contains(attribute.Name));

            return filteredChanges.Select(change => {
                var webhookEventChange= new WebhookEventChange {
                    Name = change.Name,
                    Old = change.OldValue,
                    New = change.NewValue,
                    Act = change.Change
                };
                return webhookEventChange;
            });

        }

        private TargetAsset BuildTargetAsset(ElviRa.EventStore.MetaStream.MetaEvent metaEvent) {
            var assetoid = metaEvent.Body.Asset;

            // A token that Oid.FromToken rejects leaves oid null and sets the returned Oid and the
            // link parameter to empty. A valid token is normalised to oid.Token.
            Oid oid=null;
            try {
                oid = Oid.FromToken(assetoid, _metaModel);
                assetoid = oid.Token;
            } catch(Exception) {assetoid = string.Empty;}

            var assetName = _assetNamingService.AssetNameFrom(oid);
            var assetType = metaEvent.Body.AssetType;
            
            // This is the path of the asset's Summary action; ServerBaseUrl is prefixed below to
            // make an absolute Href.
            var targetAssetPath = _routes.MvcActionUrl("Summary", assetName, new { oidToken = assetoid });
            var fullUrl = _applicationConfiguration.ServerBaseUrl + targetAssetPath;

            return new TargetAsset
            {
                AssetType = assetType,
                Oid = assetoid,
                Href = fullUrl
            };
        }

        private object BuildSnapshot(EventType eventType, TargetAsset targetAsset) {
            var userContextToken = eventType.UserContext;

            // The user context token loses its moment. A token that cannot be parsed falls back to
            // Oid.Null's token.
            try { userContextToken = Oid.FromToken(userContextToken, _metaModel).Momentless.Token; } catch(Exception) {userContextToken = Oid.Null.Token;}

            var userContext = Oid.FromToken(userContextToken, _metaModel);
            // A Runner is built on each call over services bound to that user context, with key
            // validation taken from the feature toggles.
            var queryServices = new ServicesServices(_metaModel, _dataStore, null, userContext);
            var queryRunner = new Runner(_metaModel, queryServices, _features.QueryKeyValidationEnabled);

            //Add the momentless OID for the updated asset into the current set of variables which will be substituted into the select/filter.
            eventType.With["$UpdatedAsset"] = Oid.FromToken(targetAsset.Oid, _metaModel).Momentless.Token;

            // Build the full V1 query
            var querySegments = new QueryV1Shape {
                Select = eventType.Select,
                Filter = eventType.Filter,
                From = Oid.FromToken(targetAsset.Oid, _metaModel).Momentless.Token,
                With = eventType.With,
                Deleted=true // snapshot should return object even if the object has been physically deleted.
            };

            string query;
            // The shape is serialized to JSON because QueryToResults takes the query as text. Its
            // With is the event type's own collection, so the $UpdatedAsset entry stays there and
            // is overwritten on each call.
            query = JsonConvert.SerializeObject(querySegments);

            try {
                var queryResultEnu = queryRunner.QueryToResults(query).ToList();  // a bit overkill but shouldn't hurt - we know these queries are going to return just one record 

                var builder = new StringBuilder();
                var sw = new StringWriter(builder);
                // No result sets, or a first set with no assets, gives null, and
                // NotifyEventHandlers then sends nothing for this event type.
                if(queryResultEnu.IsEmpty() || queryResultEnu.First().Assets.IsEmpty()) {
                    return null;
                }
                using(var jw = new Json(sw)) {
                    jw.FromResults(queryResultEnu);
                }
                // The JSON writer's output is read back as nested lists, flattened across result
                // sets, and only the first asset is kept.
                var assets = JsonConvert.DeserializeObject<IEnumerable<IEnumerable<dynamic>>>(builder.ToString()).DefaultIfEmpty(null).SelectMany(x => x).FirstOrDefault();

                return assets;
            } catch (Exception e) {
                // A query or parse failure is logged and gives null, so only this event type's
                // event is dropped and the other event types still run.
                _exceptionLogger.Log(e);
                return null;
            }
        }

        private Instigator BuildInstigator(ElviRa.EventStore.MetaStream.MetaEvent metaEvent) {
            // The asset's moment becomes the MomentSlice, so the member's details are read as of
            // that moment.
            var assetMoment = Oid.FromToken(metaEvent.Body.Asset, _metaModel).Moment;

            var memberOid =metaEvent.Body.Member;

            var memberToken = Oid.FromToken(memberOid, _metaModel);
			
            // The attribute definitions come from the member's own asset type, so the query and
            // GetAttributeValue use the same definitions.
            var defaultRoleAttribute = memberToken.AssetType.GetAttributeDefinition("DefaultRole#");
            var defaultRoleNameAttribute = memberToken.AssetType.GetAttributeDefinition("DefaultRole#.Name");
            var avatarAttribute = memberToken.AssetType.GetAttributeDefinition("Avatar#");
            var query = new Query2(memberToken);
            query.Select("Name");
            query.Select("Nickname");
            query.Select("Email");
            query.Select(defaultRoleAttribute);
            query.Select(defaultRoleNameAttribute);
            query.Select(avatarAttribute);
            query.MomentSlice = assetMoment;

            var services = new ServicesServices(_metaModel, _dataStore, null, memberToken);
            var memberAssetList = services.Retrieve(query);
            // The query targets a single member oid, and only the first asset in the result is
            // read.
            var memberAsset = memberAssetList.Assets[0];
            // The default role's name goes through the localizer before it is returned.
            var roleName = _loc.Resolve(memberAsset.GetAttributeValue(defaultRoleNameAttribute).ToString());

            var memberAvatar = Helper.ToOid(memberAsset.GetAttributeValue(avatarAttribute));
            var memberAssetName = _assetNamingService.AssetNameFrom(memberToken);
            var path = _routes.MvcActionUrl("Summary", memberAssetName, new { oidToken = memberToken.Token });
            // The avatar link points to the Image controller's Show action with the avatar oid.
            var imagePath = _routes.MvcActionUrl("Show", "Image", new { imageOid = memberAvatar });
            var memberUrl = _applicationConfiguration.ServerBaseUrl + path;
            var fullImagePath = _applicationConfiguration.ServerBaseUrl + imagePath;
            var instigator = new Instigator
            {
                Oid = memberOid,
                Name = memberAsset.GetAttributeValue("Name").ToString(),
                NickName = memberAsset.GetAttributeValue("Nickname").ToString(),
                Email = memberAsset.GetAttributeValue("Email").ToString(),
                Role = Helper.ToOid(memberAsset.GetAttributeValue(defaultRoleAttribute)).Token,
                RoleName = roleName,
                Href = memberUrl,
                Avatar = fullImagePath
            };
            return instigator;
        }

    }
}
