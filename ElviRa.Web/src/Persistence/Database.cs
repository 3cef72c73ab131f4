/*
 * Facade over persistence that routes each request one of three ways. Typed entity operations go
 * to the mapper registered for the type. Ad-hoc reads build a fresh mapping that the UI mapping
 * builder fills in before retrieval. Calls that take an oid token work directly on assets and
 * meta-model operations through the services. FindById prefers a registered mapper and falls back
 * to the generic mapping.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Persistence
{
    public class Database : IDatabase
    {
        private readonly IServices _services;
        private readonly IRetrieveData _retriever;

        private readonly IMetaModel _meta;
        private readonly IDataMapperRegistry _registry;
        private readonly UIMappingBuilder _uiMappingBuilder;


        public Database(IServices service, IMetaModel meta, IDataMapperRegistry registry, IRetrieveData retriever, UIMappingBuilder uiMappingBuilder)
        {
            _services = service;
            _retriever = retriever;
            _uiMappingBuilder = uiMappingBuilder;

            _meta = meta;
            _registry = registry;
        }

        public T FindById<T>(string oid) where T : new()
        {
            IMapper<T> mapper;
            // A registered mapper takes priority. Only types without one reach the generic mapping
            // path below.
            if (_registry.TryGetMapper(out mapper))
            {
                return mapper.FindById(oid);
            }

            // A new MappingBuilder is created on every call, so mappings from separate calls are
            // built independently.
            var mappingBuilder = new MappingBuilder(_retriever, _meta);
            var mapping = mappingBuilder.For<T>();

            // MapColumns and then Map let the UI mapping builder add its mappings to this mapping.
            // Both run before Retrieve.
            _uiMappingBuilder.MapColumns(mapping);
            _uiMappingBuilder.Map(mapping);

            return mapping.Retrieve(oid);
        }

        public IEnumerable<T> FindAllFiltered<T>(Action<IMapping<T>> filterBy) where T : new()
        {
            var mappingBuilder = new MappingBuilder(_retriever, _meta);
            var mapping = mappingBuilder.For<T>();

            // The caller's filter is applied first, then the UI mappings are added, and only after
            // that is the data retrieved.
            filterBy(mapping);

            _uiMappingBuilder.MapColumns(mapping);
            _uiMappingBuilder.Map(mapping);

            return mapping.Retrieve();
        }

        public T FindByIdIncludingDeleted<T>(string oid, string assetTypeToken = null) where T : new()
        {
            var mappingBuilder = new MappingBuilder(_retriever, _meta);
            // A null assetTypeToken is passed through to For unchanged. ConsiderDeleted allows
            // deleted assets to be returned.
            var mapping = mappingBuilder.For<T>(assetTypeToken).ConsiderDeleted();

            _uiMappingBuilder.MapColumns(mapping);
            _uiMappingBuilder.Map(mapping);

            return mapping.Retrieve(oid);
        }

        public void Save<T>(T entity)
        {
            // GetMapper throws when T has no registered mapper, so Save, Delete<T> and New only
            // work for types listed in the registry.
            var mapper = _registry.GetMapper<T>();
            mapper.Save(entity);
        }

        public PagedResult<T> ExecutePagedQuery<T>(IPagedQuery<T> query)
        {
            return query.Execute(_retriever, _meta);
        }

        public void Delete<T>(string oid)
        {
            var mapper = _registry.GetMapper<T>();
            mapper.Delete(oid);
        }

        public void Delete(string oidToken)
        {
            var asset = Oid.FromToken(oidToken, _meta);
            IOperation deleteOperation;
            // An asset type that has no Delete operation is skipped without raising an error.
            if (asset.AssetType.TryGetOperation("Delete", out deleteOperation))
            {
                _services.Execute(deleteOperation, asset, null, "delete");
            }

        }

        public void Execute(string oidToken, string operationName)
        {
            var asset = Oid.FromToken(oidToken, _meta);

            // Unlike Delete(string), this uses GetOperation rather than a Try form, so an unknown
            // operation name is not silently skipped.
            _services.Execute(asset.AssetType.GetOperation(operationName), asset, null, operationName);
        }

        public T New<T>(string contextOid)
        {
            var mapper = _registry.GetMapper<T>();
            return mapper.New(contextOid);
        }

        public string ConvertOidToKey(string oid)
        {
            var newOid = Oid.FromToken(oid, _meta);
            // Only the key part of the parsed oid is returned, as a string.
            return newOid.Key.ToString();
        }

        public IList<T> ExecuteQuery<T>(INamedQuery<T> query)
        {
            return query.Execute(_retriever, _meta);
        }

        public string Save(string oidToken, NameValueCollection updates)
        {
            var asset = ReconstituteAsset(oidToken, updates);

            // The Momentless token of the saved oid is returned to the caller.
            return _services.Save(asset).Momentless.Token;
        }

        /// <summary>
        /// Builds an unsaved asset from a token and form values. A token that parses as an oid
        /// gives an asset for that existing oid. A token that throws OidException is treated as an
        /// asset type name and gives a new asset of that type. Form keys that are not attribute
        /// definitions of the type are ignored, and multivalue attributes are skipped. Each
        /// remaining attribute is set to its raw form string.
        /// </summary>
        private Asset ReconstituteAsset(string oidToken, NameValueCollection form)
        {
            Asset asset;
            IAssetType assetType;
            try
            {
                var oid = Oid.FromToken(oidToken, _meta);
                assetType = oid.AssetType;
                asset = new StandardAsset(oid);
            }
            catch (OidException)
            {
                assetType = _meta.GetAssetType(oidToken);
                asset = new StandardAsset(assetType);
            }

            foreach (string key in form.Keys)
            {
                IAttributeDefinition definition;
                if (assetType.TryGetAttributeDefinition(key, out definition))
                {
                    if (definition.IsMultivalue)
                    {
                        continue;
                    }
                    
                    asset.SetAttributeValue(definition, form[key]);
                }
            }

            return asset;
        }
    }
}
