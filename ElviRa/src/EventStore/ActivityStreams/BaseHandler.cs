/*
 * Shared helpers for activity handlers: building a base activity from a meta event, resolving the
 * actor and object as DTOs, and finding which other streams an activity belongs in. Services come
 * from the locator on first use and are cached in static fields. Fan-out reads related assets and
 * matching rooms as of the event's moment, including deleted assets. The Stream methods then add
 * the activity to each found stream on the given batch, and StreamForBlockedItems repeats that
 * fan-out for the items an issue blocks.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.EventStore.MetaStream;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;

namespace ElviRa.EventStore.ActivityStreams
{
    public abstract class BaseHandler
    {
        /// <summary>
        /// Only assets of these types are matched against rooms; assets of other types get no room
        /// streams.
        /// </summary>
        private static readonly string[] _teamroomAssetTypes = new[] { "Story", "Defect", "TestSet", "Test", "Task" };

        private static IMetaModel _metaModel;
        protected static IMetaModel MetaModel
        {
            get
            {
                return _metaModel ?? (_metaModel = Locator.Resolve<IMetaModel>());
            }
        }

        private static IRetrieveData _dataRetriever;
        private static IRetrieveData DataRetriever
        {
            get
            {
                return _dataRetriever ?? (_dataRetriever = Locator.Resolve<IRetrieveData>());
            }
        }

        private static IMappingBuilder _mappingBuilder;
        private static IMappingBuilder MappingBuilder
        {
            get
            {
                return _mappingBuilder ?? (_mappingBuilder = Locator.Resolve<IMappingBuilder>());
            }
        }

        /// <summary>
        /// Drops the moment from an Oid token, so two tokens for the same asset at different
        /// moments compare equal.
        /// </summary>
        protected static string MomentlessOid(string oid)
        {
            return Oid.FromToken(oid, MetaModel).Momentless.Token;
        }

        #region Activity Helpers

        /// <summary>
        /// Actor, time and object come from the event body, and provider and project come from its
        /// headers. SecurityMask is the asset type's view rights mask, which the read side tests
        /// against each member's ACL rights.
        /// </summary>
        protected static Activity CreateBaseActivity(MetaEvent source)
        {
            var @object = GetActivityObject(source.Body.Asset);
            var assetType = MetaModel.GetAssetType(@object.assetType);
            var activity = new Activity
            {
                Body = new ActivityBody
                {
                    actor = GetActor(source.Body.Member),
                    time = source.Body.Timestamp,
                    provider = new ActivityProvider
                    {
                        Stream = source.Headers.SourceStream,
                        GUID = source.Headers.GUID,
                    },
                    @object = @object,
                },
                Headers = new ActivityHeaders
                {
                    Project = source.Headers.Project,
                    Version = 1,
                    SourceGUID = source.Headers.GUID,
                    SecurityMask = assetType.ViewRights.Mask,
                },
            };
            return activity;
        }

        /// <summary>
        /// Falls back to a placeholder member when the lookup yields anything other than a
        /// MemberDTO, so callers still get an actor object for summaries.
        /// </summary>
        protected static MemberDTO GetActor(string actorId)
        {
            var actor = GetActivityObject(actorId) as MemberDTO;
            if (actor == null)
            {
                actor = new MemberDTO();
                actor.id = actorId;
                actor.assetType = "Member";
                actor.displayName = "[missing]";
                actor.email = "[missing]";
                actor.username = "[missing]";
                actor.avatar = Oid.Null.Token;
            }
            return actor;
        }

        protected static IActivityObject GetActivityObject(string id)
        {
            Oid oid;
            // The success flag is ignored and the resulting oid is passed on;
            // RetrieveActivityObject returns null for a null oid or a null asset type.
            Oid.TryFromToken(id, MetaModel, out oid);
            return GetActivityObject(oid);
        }

        protected static IActivityObject GetActivityObject(Oid id)
        {
            try
            {
                return RetrieveActivityObject(id);
            }
            catch (AssetMissingException)
            {
                // An asset that cannot be found still yields an object carrying its token and
                // asset type, with the display name '[missing]'.
                return (new GenericDTO { id = id.Token, assetType = id.AssetType.Token, displayName = "[missing]" });
            }
        }

        protected static IActivityObject RetrieveActivityObject(Oid id)
        {
            // The checks run in order, and the first asset type that matches with Is picks the
            // DTO; unmatched types give null. Every lookup considers deleted assets.
            if (id == null || id.AssetType == null)
                return null;
            if (id.AssetType.Is(MetaModel.GetAssetType("Member")))
                return MappingBuilder.For<MemberDTO>().ConsiderDeleted().Retrieve(id.Token);
            if (id.AssetType.Is(MetaModel.GetAssetType("Workitem")))
                return MappingBuilder.For<WorkItemDTO>().ConsiderDeleted().Retrieve(id.Token);
            if (id.AssetType.Is(MetaModel.GetAssetType("BaseAsset")))
                return MappingBuilder.For<AssetDTO>().ConsiderDeleted().Retrieve(id.Token);
            if (id.AssetType.Is(MetaModel.GetAssetType("Link")))
                return MappingBuilder.For<LinkDTO>("Link").ConsiderDeleted().Retrieve(id.Token);
            if (id.AssetType.Is(MetaModel.GetAssetType("Attachment")))
                return MappingBuilder.For<GenericDTO>("Attachment").ConsiderDeleted().Retrieve(id.Token);
            if (id.AssetType.Is(MetaModel.GetAssetType("Concept")))
                return MappingBuilder.For<GenericDTO>("Concept").ConsiderDeleted().Retrieve(id.Token);
            if (id.AssetType.Is(MetaModel.GetAssetType("Scheme")))
                return MappingBuilder.For<SchemeDTO>("Scheme").ConsiderDeleted().Retrieve(id.Token);
            if (id.AssetType.Is(MetaModel.GetAssetType("OkrSession")))
                return MappingBuilder.For<OkrSessionDTO>().ConsiderDeleted().Retrieve(id.Token);
            return null;
        }

        #endregion

        #region Blocker Map Helpers

        private static bool IsRelationOfInterest(IAttributeDefinition attr)
        {
            string[] relevantRelatedAssetTypes = new[] { "BaseAsset" };
            string[] relevantRelationNames = new[] { "Prior", "Now" };
            string[] relevantTokens = new[] { "Member.Followers" };
            // Keeps relations to types derived from BaseAsset, excluding attributes named Prior or
            // Now and the Member.Followers token.
            return attr.AttributeType == AttributeType.Relation
                && attr.RelatedAssetType != null
                && !relevantRelationNames.Contains(attr.Name)
                && !relevantTokens.Contains(attr.Token)
                && relevantRelatedAssetTypes.Any(assetType => attr.RelatedAssetType.Is(MetaModel.GetAssetType(assetType)));
        }

        private static AttributeSelection GetRelations(Oid assetOid)
        {
            var keyRelations = new[] { "BlockedPrimaryWorkitems", "BlockedEpics", "Scope" };
            var relations = assetOid.AssetType.GetBasicAttributeDefinitions().Where(IsRelationOfInterest).ToList();
            IAttributeDefinition attrDef;
            // Key relations are added only when this asset type defines them.
            foreach (string attr in keyRelations)
            {
                if (assetOid.AssetType.TryGetAttributeDefinition(attr, out attrDef))
                    relations.Add(attrDef);
            }
            return new AttributeSelection(relations);
        }

        protected static ICollection<Oid> GetRelatedAssets(string oidToken, int moment)
        {
            var assetOid = Oid.FromToken(oidToken, MetaModel);
            var query = new Query2(assetOid)
            {
                Selection = GetRelations(assetOid),
                ConsiderDeleted = true,
                MomentSlice = moment
            };
            // One queried asset gives one result. Every value of every selected relation is
            // collected, except the null Oid.
            var related = DataRetriever.Retrieve(query).Assets[0];
            var relatedOids = new List<Oid>();
            foreach (var relatedOidObject in related.Attributes.Select(attr => related.GetAttributeValues(attr.Definition)))
            {
                relatedOids.AddRange(relatedOidObject.Cast<object>().Where(val => val.ToString() != Oid.Null.ToString()).Select(val => (Oid)val));
            }
            return relatedOids;
        }

        protected static ICollection<Oid> GetRelatedRooms(string oidToken, int moment)
        {
            var assetOid = Oid.FromToken(oidToken, MetaModel);
            if (!_teamroomAssetTypes.Contains(assetOid.AssetType.Token))
                return new List<Oid>();
            // A room matches when its scope tree holds the item and each of schedule, scope label
            // and team is either unset or includes the item. The team test is skipped when
            // FilterByTeam is false.
            var mapping = MappingBuilder.For<RoomDTO>()
                                        .AsOf(moment)
                                        .Where("Scope.ChildrenMeAndDown.Workitems", assetOid)
                                        .Where(f => f.Or().Where("Schedule", Oid.Null)
                                                     .Or().Where("Schedule.ScheduledScopes.Workitems", assetOid))
                                        .Where(f => f.Or().Where("ScopeLabel", Oid.Null)
                                                     .Or().Where("ScopeLabel.Scopes.ChildrenMeAndDown.Workitems", assetOid))
                                        .Where(f => f.Or().Where("FilterByTeam", false)
                                                     .Or().Where("Team", Oid.Null)
                                                     .Or().Where("Team.Workitems", assetOid));
            var rooms = mapping.Retrieve().ToList();

            // If filter by team = true, and team is struck out, then team = NULL.
            if (rooms.Any(room => room.FilterByTeam && room.Team.IsNull))
            {
                // As of the given moment, did the asset have a team?
                string assetTeamAsOfTime = MappingBuilder.For<WorkItemDTO>().ConsiderDeleted().AsOf(moment).Retrieve(assetOid.Token).team;
                // Rooms that filter by team but have no team are dropped, unless the asset's team
                // as of the moment reads exactly 'NULL'.
                if (assetTeamAsOfTime == null || assetTeamAsOfTime != "NULL")
                    rooms = rooms.Where(x =>
                            !x.FilterByTeam || !x.Team.IsNull
                        ).ToList();
            }

            return rooms.Select(x => Oid.FromToken(x.ID, MetaModel)).ToList();
        }

        protected static void StreamForAllRelations(string oidToken, int moment, Activity ev, StreamBatch batch)
        {
            var relatedAssets = GetRelatedAssets(oidToken, moment);
            foreach (var assetOid in relatedAssets)
                batch.AddToStream(assetOid.Token, ev);
        }

        protected static void StreamForAllRooms(string oidToken, int moment, Activity ev, StreamBatch batch)
        {
            var relatedRooms = GetRelatedRooms(oidToken, moment);
            foreach (var assetOid in relatedRooms)
                batch.AddToStream(assetOid.Token, ev);
        }

        protected static void StreamForBlockedItems(Activity activity, int moment, StreamBatch batch)
        {
            // Only issues fan out to blocked items.
            if (activity.Body.@object.assetType != "Issue")
                return;
            var assetOid = Oid.FromToken(activity.Body.@object.id, MetaModel);
            var query = new Query2(assetOid) { ConsiderDeleted = true, MomentSlice = moment };
            // Non-deleted blocked workitems and epics are read as of the moment. Each blocked item
            // passes the activity to its rooms' and related assets' streams, but not to its own
            // stream.
            var blockedPrim = assetOid.AssetType.GetAttributeDefinition("BlockedPrimaryWorkitems[IsDeleted='false']");
            query.Select(blockedPrim);
            var blockedEpic = assetOid.AssetType.GetAttributeDefinition("BlockedEpics[IsDeleted='false']");
            query.Select(blockedEpic);
            var asset = DataRetriever.Retrieve(query).Assets[0];
            var blockedAssets = asset.GetAttribute(blockedPrim).Values.Cast<object>().Concat(
                asset.GetAttribute(blockedEpic).Values.Cast<object>());
            foreach (var blockedOidObject in blockedAssets)
            {
                StreamForAllRooms(blockedOidObject.ToString(), moment, activity, batch);
                StreamForAllRelations(blockedOidObject.ToString(), moment, activity, batch);
            }
        }

        #endregion

    }
}
