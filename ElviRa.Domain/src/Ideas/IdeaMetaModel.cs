/*
 * Extends a wrapped meta model with asset types, attribute definitions, operations and
 * initializers registered here, each keyed by token. Every lookup checks these dictionaries first
 * and then falls back to the wrapped model, so a local entry hides a wrapped one with the same
 * token. Rights, privileges, event definitions and time functions come straight from the wrapped
 * model. Select statements and batches for local types are built here, with services resolved from
 * the Locator on each call. Four string maps turn tokens into the names used for filters,
 * ordering, selects and API paths, and fall back to the definition's own name or token.
 */
namespace ElviRa.Domain.Ideas
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using ElviRa.Meta;
    using ElviRa.ServiceLocator;

    public class IdeaMetaModel : IIdeaMetaModel
    {
        /// <summary>
        /// Wrapped model that every fallback and every delegated member calls.
        /// </summary>
        private readonly IMetaModel _other;
        private readonly IDictionary<string, IAssetType> _assetTypes = new Dictionary<string, IAssetType>();
        private readonly IDictionary<string, IAttributeDefinition> _attributeDefinitions = new Dictionary<string, IAttributeDefinition>();
        private readonly IDictionary<string, IOperation> _operations = new Dictionary<string, IOperation>();
        private readonly IDictionary<string, IAssetInitializer> _initializers = new Dictionary<string, IAssetInitializer>();
        /// <summary>
        /// The filter, order, select and type-name maps hold one name per source token; a later Add
        /// for the same token replaces the earlier name.
        /// </summary>
        private readonly IDictionary<string, string> _filterMapping = new Dictionary<string, string>();
        private readonly IDictionary<string, string> _orderMapping = new Dictionary<string, string>();
        private readonly IDictionary<string, string> _apiMapping = new Dictionary<string, string>();
        private readonly IDictionary<string, string> _selectMapping = new Dictionary<string, string>();

        public IdeaMetaModel(IMetaModel other)
        {
            _other = other;
        }

        /// <summary>
        /// Gives the type a "Type" text attribute definition before registering it, and a later
        /// call with the same token replaces the earlier type.
        /// </summary>
        public void AddAssetType(IdeaAssetType type)
        {
            var typeAttribute = new IdeaAttributeDefinition(this, type, "Type", AttributeType.Text, true, false, false, false, "ID", false);
            type.AddAttributeDefinition(typeAttribute);
            _assetTypes[type.Token] = type;
        }

        public void AddAttributeDefinition(IAttributeDefinition attributeDefinition)
        {
            _attributeDefinitions[attributeDefinition.Token] = attributeDefinition;
        }

        public void AddOperation(IdeaOperation operation)
        {
            _operations[operation.Token] = operation;
        }

        /// <summary>
        /// Keyed by the asset type's token, so each type has at most one initializer here.
        /// </summary>
        public void AddInitializer(IAssetType assetType, IAssetInitializer initializer)
        {
            _initializers[assetType.Token] = initializer;
        }

        #region INameResolver Members

        /// <summary>
        /// Search order is attribute definitions, then operations, then asset types, then the
        /// wrapped model, so a token found in two dictionaries resolves to the attribute
        /// definition.
        /// </summary>
        public object ResolveName(string name)
        {
            IAttributeDefinition foundAttributeDefinition;
            if (_attributeDefinitions.TryGetValue(name, out foundAttributeDefinition))
            {
                return foundAttributeDefinition;
            }

            IOperation foundOperation;
            if (_operations.TryGetValue(name, out foundOperation))
            {
                return foundOperation;
            }

            IAssetType foundAssetType;
            return _assetTypes.TryGetValue(name, out foundAssetType) ? foundAssetType : _other.ResolveName(name);
        }

        /// <summary>
        /// Same search order as ResolveName, but the last fallback uses the wrapped model's indexer
        /// instead of its ResolveName.
        /// </summary>
        public object this[string name]
        {
            get
            {
                IAttributeDefinition foundAttributeDefinition;
                if (_attributeDefinitions.TryGetValue(name, out foundAttributeDefinition))
                {
                    return foundAttributeDefinition;
                }

                IOperation foundOperation;
                if (_operations.TryGetValue(name, out foundOperation))
                {
                    return foundOperation;
                }

                IAssetType foundAssetType;
                return _assetTypes.TryGetValue(name, out foundAssetType) ? foundAssetType : _other[name];
            }
        }

        #endregion

        #region IMetaModel Members

        /// <summary>
        /// This explicit interface version falls back to the wrapped model; the public overload
        /// below does not.
        /// </summary>
        IAssetType IMetaModel.GetAssetType(string token)
        {
            IAssetType foundType;
            return _assetTypes.TryGetValue(token, out foundType) ? foundType : _other.GetAssetType(token);
        }

        /// <summary>
        /// Looks only at local types and returns null when the token is absent; the cast cannot
        /// fail because AddAssetType accepts only IdeaAssetType.
        /// </summary>
        public IdeaAssetType GetAssetType(string token)
        {
            IAssetType foundType;
            _assetTypes.TryGetValue(token, out foundType);
            return (IdeaAssetType)foundType;
        }

        /// <summary>
        /// Builds a new list on each call, with the wrapped model's types first and local types
        /// appended; a token present in both appears twice.
        /// </summary>
        public ICollection GetAllAssetTypes()
        {
            ICollection all = _other.GetAllAssetTypes();
            var results = new List<IAssetType>(all.Cast<IAssetType>());
            results.AddRange(_assetTypes.Values);
            return results;
        }

        /// <summary>
        /// Same construction as GetAllAssetTypes, starting from the wrapped model's leaf types.
        /// </summary>
        public ICollection GetAllLeafAssetTypes()
        {
            ICollection all = _other.GetAllLeafAssetTypes();
            var results = new List<IAssetType>(all.Cast<IAssetType>());
            results.AddRange(_assetTypes.Values);
            return results;
        }

        /// <summary>
        /// A missing local entry leaves foundType null, and the ?? then asks the wrapped model;
        /// GetAttributeDefinition and GetOperation follow the same pattern.
        /// </summary>
        public IAssetInitializer GetInitializer(IAssetType assettype)
        {
            IAssetInitializer foundType;
            _initializers.TryGetValue(assettype.Token, out foundType);
            return foundType ?? _other.GetInitializer(assettype);
        }

        public IAttributeDefinition GetAttributeDefinition(string token)
        {
            IAttributeDefinition foundType;
            _attributeDefinitions.TryGetValue(token, out foundType);
            return foundType ?? _other.GetAttributeDefinition(token);
        }

        public IOperation GetOperation(string optoken)
        {
            IOperation foundOp;
            _operations.TryGetValue(optoken, out foundOp);
            return foundOp ?? _other.GetOperation(optoken);
        }

        /// <summary>
        /// Event definitions are never registered locally, so this always delegates.
        /// </summary>
        public IEventDefinition GetEventDefinition(string token)
        {
            return _other.GetEventDefinition(token);
        }

        /// <summary>
        /// For local types only the current moment is allowed: any momentslice other than DB.Null
        /// throws, and considerdeleted is not used. All other types go to the wrapped model with
        /// every argument.
        /// </summary>
        public ISelectStatement GetSelectStatement(IAssetType assettype, bool considerdeleted, object momentslice, Oid instigator)
        {
            if (assettype is IdeaAssetType)
            {
                if (momentslice != DB.Null)
                {
                    throw new InvalidOperationException("IdeaMetaModel.GetSelectStatement cannot take historical queries");
                }

                // A new statement is built per call, so the configuration of one query never
                // carries over to the next.
                var select = new IdeaSelectStatement(
                    this, 
                    Locator.Resolve<IIdeaUserInfoResolver>(),
                    Locator.Resolve<IHTTPAgent>());
                select.Configure((IdeaAssetType)assettype, instigator);
                return select;
            }

            return _other.GetSelectStatement(assettype, considerdeleted, momentslice, instigator);
        }

        /// <summary>
        /// For relations defined here, the statement selects assets of the related type whose
        /// reciprocal relation points at rootoid; considerdeleted, momentslice and filtercontext
        /// are not used in that branch.
        /// </summary>
        public ISelectStatement GetRootRelationSelectStatement(IAttributeDefinition relation, Oid rootoid, bool considerdeleted, object momentslice, IDictionary filtercontext, Oid instigator)
        {
            if (relation is IdeaRelationAttributeDefinition)
            {
                var select = new IdeaSelectStatement(
                    this,
                    Locator.Resolve<IIdeaUserInfoResolver>(),
                    Locator.Resolve<IHTTPAgent>());
                select.Configure((IdeaAssetType)relation.RelatedAssetType, instigator);
                select.Where(true, relation.ReciprocalRelation, rootoid);
                return select;
            }

            return _other.GetRootRelationSelectStatement(relation, rootoid, considerdeleted, momentslice, filtercontext, instigator);
        }

        /// <summary>
        /// Always returns a new IdeaBatch built on the wrapped model and the user info resolver.
        /// </summary>
        public IBatch GetBatch()
        {
            return new IdeaBatch(_other, Locator.Resolve<IIdeaUserInfoResolver>());
        }

        public NamedBitCollection AllRights
        {
            get { return _other.AllRights; }
        }

        public NamedBitCollection AllPrivileges
        {
            get { return _other.AllPrivileges; }
        }

        public NamedBitCollection Privileges(string token)
        {
            return _other.Privileges(token);
        }

        public NamedBitCollection Rights(string token)
        {
            return _other.Rights(token);
        }

        /// <summary>
        /// The || short-circuits: a local hit never calls the wrapped model, and on a local miss
        /// the wrapped model's call overwrites the out value.
        /// </summary>
        public bool TryGetAttributeDefinition(string token, out IAttributeDefinition def)
        {
            return _attributeDefinitions.TryGetValue(token, out def) || _other.TryGetAttributeDefinition(token, out def);
        }

        public bool TryGetOperation(string token, out IOperation op)
        {
            return _operations.TryGetValue(token, out op) || _other.TryGetOperation(token, out op);
        }

        public bool TryGetAssetType(string token, out IAssetType assettype)
        {
            return _assetTypes.TryGetValue(token, out assettype) || _other.TryGetAssetType(token, out assettype);
        }
        #endregion

        public void AddFilterMapping(string sourceAttributeDefinitionToken, string filterName)
        {
            _filterMapping[sourceAttributeDefinitionToken] = filterName;
        }

        /// <summary>
        /// Falls back to the definition's Name when its Token has no filter mapping;
        /// ResolveOrderName and ResolveSelectName work the same way with their own maps.
        /// </summary>
        public string ResolveFilterName(IAttributeDefinition definition)
        {
            string mapped;
            return _filterMapping.TryGetValue(definition.Token, out mapped) ? mapped : definition.Name;
        }

        public void AddOrderMapping(string sourceAttributeDefinitionToken, string orderName)
        {
            _orderMapping[sourceAttributeDefinitionToken] = orderName;
        }

        public string ResolveOrderName(IAttributeDefinition definition)
        {
            string mapped;
            return _orderMapping.TryGetValue(definition.Token, out mapped) ? mapped : definition.Name;
        }

        public void AddTypeMapping(string sourceAssetTypeToken, string name)
        {
            _apiMapping[sourceAssetTypeToken] = name;
        }

        /// <summary>
        /// The fallback here is the type's Token, not a name: after AddTypeMapping("T", "Things"),
        /// a type with Token "T" resolves to "Things" and any other type resolves to its own Token.
        /// </summary>
        public string ResolveTypeName(IAssetType type)
        {
            string mapped;
            return _apiMapping.TryGetValue(type.Token, out mapped) ? mapped : type.Token;
        }

        public void AddSelectMapping(string sourceAttributeDefinitionToken, string selectName)
        {
            _selectMapping[sourceAttributeDefinitionToken] = selectName;
        }

        public string ResolveSelectName(IAttributeDefinition definition)
        {
            string mapped;
            return _selectMapping.TryGetValue(definition.Token, out mapped) ? mapped : definition.Name;
        }

        #region ITimeProvider Members

        /// <summary>
        /// The time zone, the current local time and both conversions all come from the wrapped
        /// model.
        /// </summary>
        public TimeZoneInfo CurrentTimeZone
        {
            get { return _other.CurrentTimeZone; }
        }

        public DateTime LocalNow
        {
            get { return _other.LocalNow; }
        }

        public DateTime ToLocal(DateTime maybeUtc)
        {
            return _other.ToLocal(maybeUtc);
        }

        public DateTime ToUtc(DateTime inputDate)
        {
            return _other.ToUtc(inputDate);
        }

        #endregion
    }
}
