/*
 * Turns a stored query entity into an IQuery2. A subclass's CreateQuery builds the base query,
 * from an asset type or from a root object plus a relation. GetQuery then parses the entity's
 * filter token against that query's asset type and runs each named filter applicator over the
 * query in order. The meta model, entity and modifier retriever are injected through setters and
 * must be set before GetQuery is called.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Web.Injection;
using ElviRa.Web.Filters;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers
{
    public class AssetTypeQueryController : BaseQueryController<AssetTypeQuery>
    {
        protected override IQuery2 CreateQuery()
        {
            // The query covers the asset type named by AssetTypeToken, scoped by the entity's
            // ParentRelation.
            return new Query2(MetaModel.GetAssetType(QueryEntity.AssetTypeToken), QueryEntity.ParentRelation);
        }
    }

    public class PrimaryScopeContextRootRelationQueryController : BaseRootRelationQueryController<PrimaryScopeContextRootRelationQuery>, INeedContextManager
    {
        private IContextManager _contextManager;

        public IContextManager ContextManager
        {
            set { _contextManager = value; }
        }

        protected override Oid GetRootOid()
        {
            // The root object is the user's current primary scope context, read on every GetQuery
            // call.
            return _contextManager.PrimaryScopeContext;
        }
    }

    public abstract class BaseQueryController<QueryType> : INeedMetaModel, INeedEntity, INeedQueryModifierRetriever, IQueryController where QueryType : Query
    {
        private QueryType _queryEntity;
        private IMetaModel _metaModel;
        private IQueryModifierRetriever _queryModifierRetriever;

        protected abstract IQuery2 CreateQuery();

        public IEntity Entity
        {
            set { _queryEntity = (QueryType)value; }
        }

        protected QueryType QueryEntity
        {
            get { return _queryEntity; }
        }

        public IMetaModel MetaModel
        {
            protected get { return _metaModel; }
            set { _metaModel = value; }
        }

        public IQueryModifierRetriever QueryModifierRetriever
        {
            set { _queryModifierRetriever = value; }
        }

        public IQuery2 GetQuery()
        {
            IQuery2 query = CreateQuery();

            // A null or empty Filter2Token leaves the filter as CreateQuery built it; otherwise
            // names in the token are resolved against the query's own asset type.
            if (!String.IsNullOrEmpty(_queryEntity.Filter2Token))
            {
                VirtualNameResolver virtualNameResolver = new VirtualNameResolver(query.AssetType, _metaModel);
                query.Filter2.FromToken(_queryEntity.Filter2Token, virtualNameResolver);
            }

            // Applicators run in the order they are listed, after the token filter, so each sees
            // the query as changed by the ones before it.
            foreach (string filterApplicatorID in _queryEntity.FilterApplicators)
            {
                IQueryModifier filterApplicator = _queryModifierRetriever.GetQueryModifier(filterApplicatorID);
                filterApplicator.ModifyQuery(query);
            }

            return query;
        }
    }

    public abstract class BaseRootRelationQueryController<QueryType> : BaseQueryController<QueryType> where QueryType : RootRelationQuery
    {
        protected abstract Oid GetRootOid();

        protected override IQuery2 CreateQuery()
        {
            // Queries the objects reached from the root oid through the relation named by
            // RelationToken.
            return new Query2(GetRootOid(), MetaModel.GetAttributeDefinition(QueryEntity.RelationToken), false);
        }
    }
}
