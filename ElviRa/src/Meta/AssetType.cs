/*
 * Models one node in a tree of asset types and builds the metadata and SQL fragments for that
 * type. The constructor fills unset settings from the base type, merges the base's rights into its
 * own and registers itself as a subtype of the base. Attribute definitions, operations and event
 * definitions are stored in a dictionary keyed by (type, name) pairs, and `Add*` and `Override*`
 * calls flow down to the subtypes that already exist. Dotted, downcast, filtered, now-only and
 * aggregate attribute names are parsed, built on demand and cached, and failures are cached as
 * exceptions. The query methods enlist current or history tables, apply view security and attach
 * standard insert and update rules. Subtypes must all be registered before concrete types are
 * first computed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Meta.Parse;
using ElviRa.Meta.Rules;
using ElviRa.Parsing;
using ElviRa.Relational;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using System.Linq;

namespace ElviRa.Meta 
{
    class AssetType : IAssetType, INameResolver
    {
        /// <summary>
        /// Node type codes from the attribute-name syntax tree. Parsing branches by comparing
        /// `AST.Type` against these values, so each one must equal the code the parser assigns.
        /// </summary>
        private const int TokenEQ = 11;
        private const int TokenNE = 12;
        private const int TokenString = 13;
        private const int TokenLiteral = 14;
        private const int TokenDotRef = 19;
        private const int TokenDownCast = 20;
        private const int TokenFilter = 21;
        private const int TokenNow = 23;
        private const int TokenAnd = 25;
        private const int TokenOr = 26;
        private const int TokenPresent = 29;
        private const int TokenAbsent = 30;
        private const int TokenLT = 31;
        private const int TokenLE = 32;
        private const int TokenGT = 33;
        private const int TokenGE = 34;
        private const int TokenLike = 35;

        private readonly IMetaModel _meta;
        /// <summary>
        /// Each member is stored under `Pair(this, name)` and each primary relation under
        /// `Pair(from, to)`. A failed name resolution is stored here as an exception, so later
        /// lookups fail the same way without parsing again.
        /// </summary>
        private readonly IDictionary _nameMap;
        private readonly string _name;
        private readonly IList<IOperation> _operations;
        private readonly string _shortnameattrib;
        private readonly string _orderbyattrib;
        private readonly string _securityscoperelation;
        private readonly string _newsecurityscoperelation;
        private readonly string _visibleToInstigatorRelations;
        private readonly string _visibleToCollaboratorRelations;
        private readonly string _secureViaRelation;
        private readonly bool _useViewPermissionsForUpdate;
        private readonly string _defaulthierarchy;
        private readonly string[] _nameresolutionattribs;
        private readonly IList<IAttributeDefinition> _attributeDefinitions;
        private readonly IList<IAttributeDefinition> _nativeAttributeDefinitions;
        /// <summary>
        /// A non-empty list marks a type that owns a physical table. Types with an empty list share
        /// an ancestor's table: `PhysicalType`, `EnlistTable` and the insert and update statements
        /// all branch on this count.
        /// </summary>
        private readonly IList<IAttributeDefinition> _coreAttributeDefinitions;
        /// <summary>
        /// Starts as a copy of the core attributes as they are added.
        /// `RegisterBackfillAttributeDefinition` and `UnRegisterBackfillAttributeDefinition` adjust
        /// it afterwards without creating duplicates.
        /// </summary>
        private readonly IList<IAttributeDefinition> _backfillAttributeDefinitions;
        private readonly IList<IAttributeDefinition> _basicAttributeDefinitions;
        private readonly string _assettable;
        private readonly NamedBitCollection _viewrights;
        private readonly NamedBitCollection _updaterights;
        private readonly NamedBitCollection _updateprivileges;
        readonly IList<IBusinessRuleBase> _insertrules;
        readonly IList<IBusinessRuleBase> _updaterules;
        private readonly string _resolvertype;
        private readonly IAssetResolver _resolver;
        private readonly string _numberpattern;
        private readonly string _numberPrefix;
        private readonly bool _iscanned;
        private readonly string _listvalidvaluesfilter;
        private readonly bool _islicensed;

        private readonly AssetType _baseAssetType;
        private readonly IList<AssetType> _derivedAssetTypes; 
        /// <summary>
        /// Stays null until the first request, then holds the cached list of leaf descendants. Once
        /// it is set, `AddDerivedAssetType` throws.
        /// </summary>
        private IList<AssetType> _concreteAssetTypes;

        public AssetType(
            string name, 
            AssetType baseassettype,
	        string shortnameattrib, 
            string orderbyattrib, 
            string securityscoperelation,
	        string newsecurityscoperelation, 
            string visibleToInstigatorRelations, 
            string visibleToCollaboratorRelations, 
            string secureViaRelation,
	        bool useViewRightsForUpdate, 
            string defaulthierarchy, 
            string[] nameresolutionattribs, 
            string resolver, 
            string numberpattern, 
            string assettable,
	        NamedBitCollection viewrights, 
            NamedBitCollection updaterights,
            NamedBitCollection updateprivileges,
            bool iscanned,
	        string listvalidvaluesfilter,
            IDictionary namemap, 
            IMetaModel meta)
        {
            _meta = meta;

            _nameMap = namemap;

            _name = name;
            _baseAssetType = baseassettype;
            _shortnameattrib = shortnameattrib;
            _orderbyattrib = orderbyattrib;
            _securityscoperelation = securityscoperelation;
            _newsecurityscoperelation = newsecurityscoperelation;
            _visibleToInstigatorRelations = visibleToInstigatorRelations;
            _visibleToCollaboratorRelations = visibleToCollaboratorRelations;
            _secureViaRelation = secureViaRelation;
            _useViewPermissionsForUpdate = useViewRightsForUpdate;
            _defaulthierarchy = defaulthierarchy;
            _nameresolutionattribs = nameresolutionattribs;
            _resolvertype = resolver;
            _numberpattern = numberpattern;
            // Only the prefix produced by splitting the pattern at '-' is kept; the suffix is
            // discarded. `_numberPrefix` stays null when there is no pattern.
            if (_numberpattern != null)
            {
                string suffix;
                _numberpattern.SplitPrefix('-', out _numberPrefix, out suffix);
            }
            _viewrights = viewrights;
            _updaterights = updaterights;
            _updateprivileges = updateprivileges;
            _iscanned = iscanned;
            _listvalidvaluesfilter = listvalidvaluesfilter;
            // Licensing is checked by type name here and then ANDed with the base's result further
            // down. A subtype is therefore unlicensed whenever its base is.
            _islicensed = LicensingSettings.IsLicensed(new LicenseQuery(LicenseDimension.AssetType, name));
            
            // A null setting takes the base's value, but an empty string is not null and blocks
            // inheritance. For example, base scope "S" with derived scope "" keeps "" here, and
            // the empty-to-null step below then leaves the derived type with no security scope.
            if (_baseAssetType != null)
            {
                if (_shortnameattrib == null)
                    _shortnameattrib = _baseAssetType._shortnameattrib;
                if (_orderbyattrib == null)
                    _orderbyattrib = _baseAssetType._orderbyattrib;
                if (_securityscoperelation == null)
                    _securityscoperelation = baseassettype._securityscoperelation;
                if (_newsecurityscoperelation == null)
                    _newsecurityscoperelation = baseassettype._newsecurityscoperelation;
                if (_defaulthierarchy == null)
                    _defaulthierarchy = baseassettype._defaulthierarchy;
                if (_nameresolutionattribs == null)
                    _nameresolutionattribs = baseassettype._nameresolutionattribs;
                if (_resolvertype == null)
                    _resolvertype = baseassettype._resolvertype;
                if (_visibleToInstigatorRelations == null)
                    _visibleToInstigatorRelations = baseassettype._visibleToInstigatorRelations;
                if (_visibleToCollaboratorRelations == null)
                    _visibleToCollaboratorRelations = baseassettype._visibleToCollaboratorRelations;
                if (_secureViaRelation == null)
                    _secureViaRelation = baseassettype._secureViaRelation;
                if (_listvalidvaluesfilter == null)
                    _listvalidvaluesfilter = baseassettype._listvalidvaluesfilter;
                // This is OR: if either this type or its base uses view rights for update, this
                // type does too.
                _useViewPermissionsForUpdate = _useViewPermissionsForUpdate | baseassettype._useViewPermissionsForUpdate;
                // Merges the base's view rights into the collection that was passed in, so that
                // object is changed in place.
                _viewrights.Merge(baseassettype._viewrights);
                // The "IgnoreBaseRights" entry acts as a marker: it is removed and the base's
                // update rights are not merged. "IgnoreBasePrivileges" below does the same for
                // privileges.
                if (_updaterights.Contains("IgnoreBaseRights")) {
                    _updaterights.Remove("IgnoreBaseRights");
                }
                else {
                    _updaterights.Merge(baseassettype._updaterights);
                }
                if(_updateprivileges.Contains("IgnoreBasePrivileges")) {
                    _updateprivileges.Remove("IgnoreBasePrivileges");
                }
                else {
                    _updateprivileges.Merge(baseassettype._updateprivileges);
                }
                // The base's concrete-type cache must still be empty at this point, or
                // `AddDerivedAssetType` throws. This runs before the list fields below are
                // created, which is harmless because the base only stores the reference.
                _baseAssetType.AddDerivedAssetType(this);
                _islicensed &= _baseAssetType._islicensed;
            }
            // The new-item scope falls back to the scope relation before empty strings are turned
            // into null. With a scope of "" both values therefore end up null.
            if (_newsecurityscoperelation == null)
                _newsecurityscoperelation = _securityscoperelation;
            if (_securityscoperelation != null && _securityscoperelation.Length == 0)
                _securityscoperelation = null;
            if (_newsecurityscoperelation != null && _newsecurityscoperelation.Length == 0)
                _newsecurityscoperelation = null;

            _derivedAssetTypes = new List<AssetType>();

            _operations = new List<IOperation>();
            
            _attributeDefinitions = new List<IAttributeDefinition>();
            _nativeAttributeDefinitions = new List<IAttributeDefinition>();
            _coreAttributeDefinitions = new List<IAttributeDefinition>();
            _backfillAttributeDefinitions = new List<IAttributeDefinition>();

            _basicAttributeDefinitions = new List<IAttributeDefinition>();

            _assettable = assettable;

            _insertrules = new List<IBusinessRuleBase>();
            _updaterules = new List<IBusinessRuleBase>();

            // A resolver type name, inherited from the base when not set, is loaded by reflection;
            // `Type.GetType` with `true` throws if the type is missing. The type needs a
            // constructor taking (meta model, this type, name-resolution attributes), matching the
            // default resolver's arguments.
            if (_resolvertype != null)
                _resolver = (IAssetResolver) Activator.CreateInstance(Type.GetType(_resolvertype, true), meta, this, _nameresolutionattribs);
            else
                _resolver = new DefaultAssetResolver(meta,this, _nameresolutionattribs);
        }

        internal IMetaModel Meta
        {
            get { return _meta; }
        }

        public AssetType Base
        {
            get { return _baseAssetType; }
        }

        /// <summary>
        /// Walks up the `Base` links from this type to the nearest type (possibly this one) that
        /// has core attributes. That type's table holds the rows for this type and for any types in
        /// between.
        /// </summary>
        public AssetType PhysicalType
        {
            get 
            {
                var type = this;
                while ( type._coreAttributeDefinitions.Count == 0 )
                    type = type._baseAssetType;
                return type;
            }
        }

        public IEnumerable<IAssetType> AssetTypes
        {
            get
            {
                return _derivedAssetTypes.Cast<IAssetType>();
            }
        }

        /// <summary>
        /// Visits this type first, then each subtype's subtree in the order the subtypes were
        /// registered.
        /// </summary>
        public void DoRecursively(Action<AssetType> action)
        {
            action(this);
            foreach (AssetType subtype in _derivedAssetTypes)
                subtype.DoRecursively(action);
        }

        public ICollection<IAssetType> ConcreteAssetTypes
        {
            get
            {
                return GetConcreteAssetTypes().Cast<IAssetType>().ToList();
            }
        }

        /// <summary>
        /// `CompareExchange` stores the result only if the field is still null. If two threads
        /// compute at once, both return the list that was stored first.
        /// </summary>
        IList<AssetType> GetConcreteAssetTypes()
        {
            if (_concreteAssetTypes == null)
                Interlocked.CompareExchange(ref _concreteAssetTypes, CalculateConcreteAssetTypes(), null);
            return _concreteAssetTypes;
        }

        /// <summary>
        /// Adding a subtype after concrete types
        /// were computed is an error, because cached lists up the chain would be stale.
        /// </summary>
        void EnsureConcreteAssetTypesNotComputed()
        {
            // Every ancestor's cached list includes this type's leaves, so adding a subtype later
            // would leave those lists out of date.
            if (_concreteAssetTypes != null)
                throw new Exception("AssetTypes added after Meta loaded");
        }
        
        /// <summary>
        /// A type with no subtypes is its own only concrete type; otherwise the leaves of every
        /// subtree are concatenated. Example: A has subtypes [B, C] and B has [D], so A gives [D,
        /// C].
        /// </summary>
        IList<AssetType> CalculateConcreteAssetTypes()
        {
            var results = new List<AssetType>();
            if (!HasTypes)
                results.Add(this);
            else
                foreach (AssetType assetType in AssetTypes)
                    results.AddRange(assetType.GetConcreteAssetTypes());
            return results;
        }

        public bool HasTypes
        {
            get { return _derivedAssetTypes.Count > 0; }
        }

        /// <summary>
        /// Walks this type and its ancestors, comparing references. A type therefore `Is` itself
        /// and every type above it, but never a subtype.
        /// </summary>
        public bool Is(IAssetType targetType)
        {
            for ( var thistype = this; thistype != null; thistype = thistype.Base )
                if ( thistype == targetType )
                    return true;
            return false;
        }

        void AddDerivedAssetType(AssetType subType)
        {
            // The subtype is added before the check, so when the check throws, the subtype is
            // already in the list.
            _derivedAssetTypes.Add(subType);
            EnsureConcreteAssetTypesNotComputed();
        }

        /// <summary>
        /// The `as` cast returns null both for a missing key and for an entry of another kind,
        /// including a cached exception, unless `T` is `object`.
        /// </summary>
        T Lookup<T>(string name) where T : class
        {
            var key = new Pair(this, name);
            return _nameMap[key] as T;
        }

        void Save<T>(string name, T t)
        {
            var key = new Pair(this, name);
            // `IDictionary.Add` throws when the key already exists, so two members with the same
            // name on one type cannot both be saved.
            _nameMap.Add(key, t);
        }

        public Operation GetOperation(string name)
        {
            var op = Lookup<Operation>(name);
            if ( op != null )
                return op;
            throw new MetaException(string.Format("Unknown Operation '{0}.{1}'", Token, name));
        }

        /// <summary>
        /// Each existing subtype gets its own clone, recursively down the tree. Subtypes registered
        /// afterwards do not receive the operation.
        /// </summary>
        internal void AddOperation(Operation op)
        {
            _operations.Add(op);
            Save(op.Name, op);
            foreach ( AssetType assetType in AssetTypes )
                assetType.AddOperation(op.Clone(assetType));
        }

        internal void AddEventDefinition(IEventDefinition eventDef)
        {
            Save(eventDef.Name, eventDef);
        }

        internal IEventDefinition GetEventDefinition(string name)
        {
            var eventDef = Lookup<IEventDefinition>(name);
            if ( eventDef != null )
                return eventDef;
            throw new MetaException(string.Format("Unknown EventDefinition '{0}.{1}'", Token, name));
        }

        public IEventDefinition ChangedEvent 
        {
            get 
            {
                return Lookup<IEventDefinition>("Changed");
            }
        } 

        AttributeDefinition LookupAttributeDefinition(string name)
        {
            // A cached exception is rethrown here. Any entry that is neither null, an exception
            // nor an attribute definition, such as an operation saved under the same name, fails
            // the cast.
            var ot = Lookup<object>(name);
            if (ot is Exception) throw (Exception) ot;
            return (AttributeDefinition) ot;
        }

        internal void AddAttributeDefinition(AttributeDefinition attribDef)
        {
            AddInternalAttributeDefinition(attribDef, false, true, true);
        }

        internal void AddCoreAttributeDefinition(AttributeDefinition attribDef)
        {
            AddInternalAttributeDefinition(attribDef, true, true, true);
        }

        internal void AddPrivateAttributeDefinition(AttributeDefinition attribDef)
        {
            AddInternalAttributeDefinition(attribDef, false, true, false);
        }

        /// <summary>
        /// `isCore` puts the definition in the core and backfill lists, `isNative` puts it in the
        /// native list, and `doFlow` copies it to existing subtypes. Each copy is made with
        /// `Override(subType)` and added as neither core nor native, with flow still on so it
        /// reaches every depth. Private definitions stay on this type.
        /// </summary>
        void AddInternalAttributeDefinition(AttributeDefinition attribDef, bool isCore, bool isNative, bool doFlow)
        {
            if ( isCore )
            {
                _coreAttributeDefinitions.Add(attribDef);
                _backfillAttributeDefinitions.Add(attribDef);
            }

            if ( isNative )
                _nativeAttributeDefinitions.Add(attribDef);

            _attributeDefinitions.Add(attribDef);

            Save(attribDef.Name, attribDef);

            if ( doFlow )
                foreach ( AssetType subType in AssetTypes )
                    subType.AddInternalAttributeDefinition(attribDef.Override(subType), false, false, true);

            // The basic list is filled after flowing. Each subtype copy is added to its own basic
            // list during its own recursive call, based on that copy's `IsBasic`.
            if (attribDef.IsBasic)
                _basicAttributeDefinitions.Add(attribDef);
        }

        internal void RegisterBackfillAttributeDefinition(AttributeDefinition attribDef)
        {
            if (!_backfillAttributeDefinitions.Contains(attribDef))
                _backfillAttributeDefinitions.Add(attribDef);
        }

        internal void UnRegisterBackfillAttributeDefinition(AttributeDefinition attribDef)
        {
            if (_backfillAttributeDefinitions.Contains(attribDef))
                _backfillAttributeDefinitions.Remove(attribDef);
        }
        
        internal void OverrideCalculation(string name, IAttributeCalculation calculation)
        {
            // The definition on this type receives a null base. Each descendant, at any depth, is
            // given this type's definition as its new base through the private overload.
            var baseAttribDef = GetAttributeDefinition(name);
            baseAttribDef.OverrideCalculation(calculation, null);
            foreach ( AssetType assetType in AssetTypes )
                assetType.OverrideCalculation(name, calculation, baseAttribDef);
        }

        private void OverrideCalculation(string name, IAttributeCalculation calculation, AttributeDefinition newbase)
        {
            GetAttributeDefinition(name).OverrideCalculation(calculation, newbase);
            foreach ( AssetType assetType in AssetTypes )
                assetType.OverrideCalculation(name, calculation, newbase);
        }

        /// <summary>
        /// Applies the flag to this type's definition and recursively to the same-named definition
        /// on every existing descendant. The other `Override*` methods below follow the same
        /// pattern.
        /// </summary>
        internal void OverrideIsRequired(string name, bool isrequired)
        {
            GetAttributeDefinition(name).OverrideIsRequired(isrequired);
            foreach ( AssetType assetType in AssetTypes )
                assetType.OverrideIsRequired(name, isrequired);
        }

        internal void OverrideIsReadOnly(string name, bool isreadonly)
        {
            GetAttributeDefinition(name).OverrideIsReadOnly(isreadonly);
            foreach ( AssetType assetType in AssetTypes )
                assetType.OverrideIsReadOnly(name, isreadonly);
        }

        internal void OverrideIsBasic(string name, bool isbasic)
        {
            GetAttributeDefinition(name).OverrideIsBasic(isbasic);
            foreach ( AssetType assetType in AssetTypes )
                assetType.OverrideIsBasic(name, isbasic);
        }
        
        internal void OverrideValidValuesFilter(string name, string filter)
        {
            GetAttributeDefinition(name).OverrideValidValuesFilter(filter);
            foreach ( AssetType assetType in AssetTypes )
                assetType.OverrideValidValuesFilter(name, filter);
        }

        internal void OverrideRelatedAsset(string name, AssetType relatedasset)
        {
            GetAttributeDefinition(name).OverrideRelatedAsset(relatedasset);
            foreach ( AssetType assetType in AssetTypes )
                assetType.OverrideRelatedAsset(name, relatedasset);            
        }
        internal void OverrideOrderByAttribute(string name, string orderbyname)
        {
            GetAttributeDefinition(name).OverrideOrderByAttribute(orderbyname);
            foreach (AssetType assetType in AssetTypes)
                assetType.OverrideOrderByAttribute(name, orderbyname);
        }
        /// <summary>
        /// The first lookup runs without the lock. On a miss it looks again under the map's
        /// `SyncRoot`, so only one thread parses and creates a given name while the others reuse
        /// the result.
        /// </summary>
        internal AttributeDefinition GetAttributeDefinition(string fullname)
        {
            var attribdef = LookupAttributeDefinition(fullname);
            if ( attribdef != null )
                return attribdef;

            lock ( _nameMap.SyncRoot )
            {
                attribdef = LookupAttributeDefinition(fullname);
                if ( attribdef == null )
                    attribdef = CreateAttributeDefinition(fullname);
            }
            return attribdef;
        }

        AttributeDefinition CreateAttributeDefinition(string fullname)
        {
            AST node;
            AttributeDefinition attribdef;

            try
            {
                node = AttributeTokenParser.ParseAttributeName(fullname);
            }
            catch ( ParseException e )
            {
                // The parse failure is saved under the full name. Later lookups rethrow this same
                // exception instead of parsing again.
                MetaException me = new MetaException("Invalid attribute name", fullname, e);
                Save(fullname, me);
                throw me;
            }

            attribdef = CreateAttributeDefinition(node);

            return attribdef;
        }

        /// <summary>
        /// The source text of the node is used as the cache key, so an identical sub-expression
        /// reuses the definition built earlier.
        /// </summary>
        AttributeDefinition GetAttributeDefinition(AST node)
        {
            var attribdef = LookupAttributeDefinition(node.Match);
            if ( attribdef == null )
                attribdef = CreateAttributeDefinition(node);
            return attribdef;
        }

        /// <summary>
        /// Expected shape under the skipped node: one simple segment, then any number of
        /// dot-reference segments, then at most one trailing node. The trailing node's text names
        /// an aggregate applied to everything before it.
        /// </summary>
        AttributeDefinition CreateAttributeDefinition(AST node)
        {
            // skip phyname node
            node = node.FirstChild;
            
            var attribdef = GetSimpleAttributeDefinition(node);
            node = node.NextSibling;
            // Each dot segment joins through the definition built so far, so A.B.C becomes
            // join(join(A, B), C).
            while ( node != null && node.Type == TokenDotRef )
            {
                attribdef = GetJoinedAttributeDefinition(attribdef, node);
                node = node.NextSibling;
            }

            if ( node != null )
                attribdef = GetAggregationAttributeDefinition(attribdef, node.Text);
            return attribdef;
        }

        AttributeDefinition GetSimpleAttributeDefinition(AST segment)
        {
            var attribdef = LookupAttributeDefinition(segment.Match);
            if ( attribdef == null )
                attribdef = CreateSimpleAttributeDefinition(segment);
            return attribdef;
        }

        /// <summary>
        /// Optional children are checked in a fixed order: now-only, then downcast, then filter.
        /// The first child that does not match ends the checks, so a filter placed before a
        /// downcast is ignored.
        /// </summary>
        AttributeDefinition CreateSimpleAttributeDefinition(AST segment)
        {
            var attribdef = GetNativeAttribute(segment.Text);
            var node = segment.FirstChild;
            if ( node != null && node.Type == TokenNow )
            {
                attribdef = GetNowOnlyAttributeDefinition(attribdef);
                node = node.NextSibling;
            }
            if ( node != null && node.Type == TokenDownCast )
            {
                attribdef = GetDownCastAttributeDefinition(attribdef, node.Text);
                node = node.NextSibling;
            }
            if ( node != null && node.Type == TokenFilter )
                attribdef = GetFilteredAttributeDefinition(attribdef, node);
            return attribdef;
        }

        /// <summary>
        /// The cache key is the base definition's name, a dot and the segment text. A failure is
        /// saved under that key and rethrown, so repeated requests fail without rebuilding.
        /// </summary>
        AttributeDefinition GetJoinedAttributeDefinition(AttributeDefinition baseattribdef, AST segment)
        {
            var name = baseattribdef.Name + "." + segment.Match;
            var attribdef = LookupAttributeDefinition(name);
            if ( attribdef == null )
            {
                try
                {
                    attribdef = CreateJoinedAttributeDefinition(baseattribdef, segment);
                    Save(attribdef.Name, attribdef);
                }
                catch ( MetaException me )
                {
                    Save(name, me);
                    throw;
                }
            }
            return attribdef;
        }

        AttributeDefinition CreateJoinedAttributeDefinition(AttributeDefinition baseattribdef, AST segment)
        {
            // Only relation attributes can be joined through. The next segment is then resolved on
            // the related asset type, using and filling that type's own cache.
            if ( baseattribdef.AttributeType != AttributeType.Relation )
                throw new MetaException("Cannot join through attribute " + baseattribdef.Token);
            var attribdef = baseattribdef.RelatedAssetType.GetSimpleAttributeDefinition(segment);
            return new JoinedAttributeDefinition(baseattribdef, attribdef);
        }

        AttributeDefinition GetNativeAttribute(string name)
        {
            var attribdef = LookupAttributeDefinition(name);
            if ( attribdef == null )
            {
                // An unknown native name is cached as an exception, so later lookups of the same
                // name on this type throw without a second search.
                var me = new MetaException(string.Format("Unknown AttributeDefinition: {0}.{1}", Token, name));
                Save(name, me);
                throw me;
            }
            return attribdef;
        }

        /// <summary>
        /// Now-only variants are keyed by the base name plus "#". Caching and failure handling
        /// match the joined case.
        /// </summary>
        AttributeDefinition GetNowOnlyAttributeDefinition(AttributeDefinition baseattribdef)
        {
            var name = baseattribdef.Name + "#";
            var attribdef = LookupAttributeDefinition(name);
            if ( attribdef == null )
            {
                try
                {
                    attribdef = CreateNowOnlyAttributeDefinition(baseattribdef);
                    Save(attribdef.Name, attribdef);
                }
                catch ( MetaException me )
                {
                    Save(name, me);
                    throw;
                }
            }
            return attribdef;
        }

        AttributeDefinition CreateNowOnlyAttributeDefinition(AttributeDefinition baseattribdef)
        {
            AttributeDefinition attribdef;
            // When the definition is inherited, the variant is built on the type that defines it
            // and then overridden for this type. Variants then form the same base chain as
            // ordinary inherited attributes. Otherwise the definition is cloned under the "#" name
            // and switched to now-only.
            if ( baseattribdef.Base != null )
            {
                attribdef = baseattribdef.Base.AssetType.GetNowOnlyAttributeDefinition(baseattribdef.Base).Override(this);
                attribdef.VariantOf = baseattribdef.VariantOf;
            }
            else
            {
                attribdef = baseattribdef.Clone(baseattribdef.Name + "#");
                attribdef.OverrideNow();
            }
            return attribdef;
        }

        AttributeDefinition GetDownCastAttributeDefinition(AttributeDefinition baseattribdef, string assettype)
        {
            // Downcast variants are keyed by the base name, ":" and the target type token.
            var name = baseattribdef.Name + ":" + assettype;
            var attribdef = LookupAttributeDefinition(name);
            if ( attribdef == null )
            {
                try
                {
                    attribdef = CreateDownCastAttributeDefinition(baseattribdef, assettype);
                    Save(attribdef.Name, attribdef);
                }
                catch ( MetaException me )
                {
                    Save(name, me);
                    throw;
                }
            }
            return attribdef;
        }

        AttributeDefinition CreateDownCastAttributeDefinition(AttributeDefinition baseattribdef, string assettype)
        {
            AttributeDefinition attribdef;
            // Like the now-only case: inherited definitions build the downcast on the defining
            // type and override it for this type, while root definitions call `Downcast` directly.
            if ( baseattribdef.Base != null )
            {
                attribdef = baseattribdef.Base.AssetType.GetDownCastAttributeDefinition(baseattribdef.Base, assettype)
                    .Override(this);
                attribdef.VariantOf = baseattribdef.VariantOf;
            }
            else
                attribdef = baseattribdef.Downcast(assettype);
            return attribdef;
        }

        AttributeDefinition GetFilteredAttributeDefinition(AttributeDefinition baseattribdef, AST filter)
        {
            // The filter's source text is appended to the base name, so the same attribute with
            // different filter text gets separate cache entries.
            var name = baseattribdef.Name + filter.Match;
            var attribdef = LookupAttributeDefinition(name);
            if ( attribdef == null )
            {
                try
                {
                    attribdef = CreateFilteredAttributeDefinition(baseattribdef, filter);
                    Save(attribdef.Name, attribdef);
                }
                catch ( MetaException me )
                {
                    Save(name, me);
                    throw;
                }
            }
            return attribdef;
        }

        AttributeDefinition CreateFilteredAttributeDefinition(AttributeDefinition baseattribdef, AST filter)
        {
            AttributeDefinition attribdef;
            if ( baseattribdef.Base != null )
            {
                attribdef = baseattribdef.Base.AssetType.GetFilteredAttributeDefinition(baseattribdef.Base, filter)
                    .Override(this);
                attribdef.VariantOf = baseattribdef.VariantOf;
            }
            else
            {
                // Filter terms are resolved against the relation's related asset type, not against
                // this type. Attribute names inside the filter therefore refer to members of the
                // target.
                attribdef = baseattribdef.Clone(baseattribdef.Name + filter.Match);
                var filterclause = new AndFilterTermGroup();
                ProcessFilter(filter, filterclause, attribdef.RelatedAssetType);
                attribdef.Override(filterclause, filter.Match);
            }

            return attribdef;
        }

        /// <summary>
        /// And and Or nodes recurse into the clause's `And` and `Or` sub-groups; any other node is
        /// a leaf comparison. The caller supplies the top-level group, which is an AND group when
        /// this file builds the filter.
        /// </summary>
        internal static void ProcessFilter(AST filter, IFilter filterclause, AssetType relatedasset)
        {
            for ( var term = filter.FirstChild; term != null; term = term.NextSibling )
                if ( term.Type == TokenAnd )
                    ProcessFilter(term, filterclause.And, relatedasset);
                else if ( term.Type == TokenOr )
                    ProcessFilter(term, filterclause.Or, relatedasset);
                else
                    ProcessAttributeTerm(term, filterclause, relatedasset);
        }

        private static void ProcessAttributeTerm(AST term, IFilter filterclause, AssetType relatedasset)
        {
            // `pos` marks whether the comparison is used as-is or negated. `TermToOpType` maps
            // each negated term to its counterpart: NE is not Equal, Absent is not Exists, LE is
            // not Greater and GE is not Less. Example: "x<=5" becomes Greater with `pos` false,
            // meaning "not greater than 5".
            bool pos;
            switch ( term.Type )
            {
                case TokenEQ:
                case TokenPresent:
                case TokenLT:
                case TokenGT:
                case TokenLike:
                    pos = true;
                    break;
                case TokenNE:
                case TokenAbsent:
                case TokenLE:
                case TokenGE:
                    pos = false;
                    break;
                default:
                    throw new NotSupportedException("Unsupported Filter Term: " + term.Match);
            }

            var node = term.FirstChild;
            var attribdef = relatedasset.GetAttributeDefinition(node);

            // Presence tests carry no values, so the operand list is skipped and null values and
            // matches are passed.
            if ( term.Type == TokenPresent || term.Type == TokenAbsent ) // EXISTS
            {
                filterclause.Attribute(OpType.Exists, pos, attribdef, null, null);
                return;
            }

            IList values = new ArrayList();
            IList<string> matches = new List<string>();

            // Operands after the attribute node are split by kind. String nodes keep their raw
            // text in `matches`, while literal nodes are decoded and converted to the attribute's
            // type through `Coerce`. Any other node type is rejected.
            for ( node = node.NextSibling; node != null; node = node.NextSibling )
            {
                if ( node.Type == TokenString )
                    matches.Add(node.Text);
                else if ( node.Type == TokenLiteral )
                    values.Add(attribdef.Coerce(node.Text.FilterTokenDecode()));
                else
                    throw new NotSupportedException("Unsupported Filter Value: " + node.Match);
            }

            filterclause.Attribute(TermToOpType(term), pos, attribdef, values, matches);
        }

        /// <summary>
        /// Pairs each operator with the base operation that `pos` negates. EQ and NE both map to
        /// Equal, LT and GE to Less, and GT and LE to Greater.
        /// </summary>
        private static OpType TermToOpType(AST term)
        {
            switch ( term.Type )
            {
                case TokenEQ:
                case TokenNE:
                    return OpType.Equal;
                case TokenLT:
                case TokenGE:
                    return OpType.Less;
                case TokenGT:
                case TokenLE:
                    return OpType.Greater;
                case TokenLike:
                    return OpType.Like;
                case TokenPresent:
                case TokenAbsent:
                    return OpType.Exists;
            }
            throw new NotSupportedException("Unsupported Filter Term: " + term.Match);
        }
        
        /// <summary>
        /// Aggregates are keyed by the base name, a dot and the aggregate text. Caching and the way
        /// failures are saved and rethrown match the joined case.
        /// </summary>
        AttributeDefinition GetAggregationAttributeDefinition(AttributeDefinition baseattribdef, string agg)
        {
            string name = baseattribdef.Name + "." + agg;
            AttributeDefinition attribdef = LookupAttributeDefinition(name);
            if ( attribdef == null )
            {
                try
                {
                    attribdef = CreateAggregationAttributeDefinition(baseattribdef, agg);
                    Save(attribdef.Name, attribdef);
                }
                catch ( MetaException me )
                {
                    Save(name, me);
                    throw;
                }
            }
            return attribdef;
        }

        private static AttributeDefinition CreateAggregationAttributeDefinition(AttributeDefinition baseattribdef, string agg)
        {
            return baseattribdef.DeriveAggregate(agg);
        }

        internal ICollection<IAttributeDefinition> BackfillAttributes
        {
            get { return _backfillAttributeDefinitions; }
        }

        internal ICollection<IAttributeDefinition> CoreAttributes
        {
            get { return _coreAttributeDefinitions; }
        }

        internal ICollection<IAttributeDefinition> NativeAttributes
        {
            get { return _nativeAttributeDefinitions; }
        }

        internal ICollection<IAttributeDefinition> AttributeDefinitions
        {
            get { return _attributeDefinitions; }
        }

        /// <summary>
        /// Tries each ancestor of this type, nearest first, against the related type and each of
        /// its ancestors, and returns the first stored name, resolved to a definition. Example:
        /// this type D with base A and related R with base Q try (D,R), (D,Q), (A,R), (A,Q) in that
        /// order. Null means no pair was found.
        /// </summary>
        public IAttributeDefinition PrimaryRelation(IAssetType relatedtype)
        {
            for ( var subtype = this; subtype != null; subtype = subtype.Base )
                for ( var reltype = relatedtype; reltype != null; reltype = reltype.Base )
                {
                    var name = LookupPrimaryRelation(subtype, reltype);
                    if ( name != null )
                        return GetAttributeDefinition(name);
                }
            return null;
        }

        /// <summary>
        /// Primary relations are stored as names under (from, to) type pairs, not as definitions.
        /// The caller resolves the name.
        /// </summary>
        string LookupPrimaryRelation(IAssetType from, IAssetType to)
        {
            var key = new Pair(from, to);
            return (string) _nameMap[key];
        }

        public IAttributeDefinition NameAttribute
        {
            get { return Lookup<AttributeDefinition>("Name"); }
        }

        public IAttributeDefinition DescriptionAttribute
        {
            get { return Lookup<AttributeDefinition>("Description"); }
        }

        public IAttributeDefinition ShortNameAttribute
        {
            get { return _shortnameattrib == null ? null : Lookup<AttributeDefinition>(_shortnameattrib); }
        }

        public IAttributeDefinition DefaultOrderByAttribute
        {
            get
            {
                // A configured order-by name is looked up directly; otherwise the Name attribute
                // is used, falling back to ID when there is no Name.
                return _orderbyattrib == null ? NameAttribute ?? IDAttribute : Lookup<AttributeDefinition>(_orderbyattrib);
            }
        }

        public IAttributeDefinition DefaultDisplayByAttribute
        {
            get
            {
                return NameAttribute ?? ShortNameAttribute;
            }
        }

        public IAttributeDefinition DefaultHierarchyAttribute
        {
            get
            {
                return _defaulthierarchy == null ? null : Lookup<AttributeDefinition>(_defaulthierarchy);
            }
        }

        public IAttributeDefinition ExternalReferenceAttribute
        {
            get { return Lookup<AttributeDefinition>("ExternalReference"); }
        }

        public AttributeDefinition IDAttribute
        {
            get { return Lookup<AttributeDefinition>("ID"); }
        }
        IAttributeDefinition IAssetType.IDAttribute {get { return IDAttribute; }}
        public AttributeDefinition StateAttribute
        {
            get { return Lookup<AttributeDefinition>("AssetState"); }
        }

        public AttributeDefinition TypeAttribute
        {
            get { return Lookup<AttributeDefinition>("AssetType"); }
        }

        public IAttributeDefinition ReadOnlyAttribute
        {
            get { return Lookup<AttributeDefinition>("IsReadOnly"); }
        }

        public IAttributeDefinition DeletableAttribute
        {
            get { return Lookup<AttributeDefinition>("IsDeletable"); }
        }

        IAttributeDefinition IAssetType.SecurityScopeRelation { get { return SecurityScopeRelation; } }
        internal AttributeDefinition SecurityScopeRelation
        {
            // Reads only from the cache. A dotted or not-yet-built name yields null here instead
            // of being parsed, unlike the `GetAttributeDefinition` call used in
            // `ApplyViewSecurity`.
            get { return _securityscoperelation == null ? null : Lookup<AttributeDefinition>(_securityscoperelation); }
        }

        IAttributeDefinition IAssetType.SecureViaRelation { get { return SecureViaRelation; } }
        internal AttributeDefinition SecureViaRelation
        {
            get { return _secureViaRelation == null ? null : Lookup<AttributeDefinition>(_secureViaRelation); }
        }

        public IAttributeDefinition ScopeRelation { get; set; }

        public override string ToString()
        {
            return Token;
        }

        internal void AddInsertRule(IBusinessRuleBase rule)
        {
            _insertrules.Add(rule);
        }

        internal void AddUpdateRule(IBusinessRuleBase rule)
        {
            _updaterules.Add(rule);
        }

        internal ICollection<IBusinessRuleBase> InsertRules
        {
            get { return _insertrules; }
        }

        internal ICollection<IBusinessRuleBase> UpdateRules
        {
            get { return _updaterules; }
        }

        public string DisplayName
        {
            // For example, the token "Task" gives "AssetType'Task".
            get { return "AssetType'" + Token; }
        }

        public string Token
        {
            get { return _name; }
        }

        IAssetType IAssetType.Base
        {
            get { return _baseAssetType; }
        }

        IAssetType IAssetType.Root
        {
            get { return this.LastOf(t => t.Base); }
        }

        IAttributeDefinition IAssetType.GetAttributeDefinition(string name)
        {
            return GetAttributeDefinition(name);
        }

        ICollection<IAttributeDefinition> IAssetType.GetAllAttributeDefinitions()
        {
            return _attributeDefinitions;
        }
        
        public ICollection<IAttributeDefinition> GetBasicAttributeDefinitions()
        {
            return _basicAttributeDefinitions;
        }
        IOperation IAssetType.GetOperation(string name)
        {
            return GetOperation(name);
        }

        ICollection<IOperation> IAssetType.GetAllOperations()
        {
            return _operations;
        }

        IEventDefinition IAssetType.GetEventDefinition(string name)
        {
            return GetEventDefinition(name);
        }

        public NamedBitCollection ViewRights
        {
            get { return _viewrights; }
        }

        public NamedBitCollection UpdateRights
        {
            get { return _updaterights; }
        }

        public NamedBitCollection UpdatePrivileges {
            get { return _updateprivileges; }
        }

        public NamedBitCollection GetActualUpdateRights(bool useViewRights)
        {
            // Picks the view-rights collection when view rights govern updates, otherwise the
            // update-rights collection. `SetStandardRules` calls this with this type's flag while
            // checking a related type's masks.
            if ( !useViewRights )
                return _updaterights;
            else
                return _viewrights;
        }

        public NamedBitCollection ActualUpdateRights
        {
            get { return GetActualUpdateRights(_useViewPermissionsForUpdate); }
        }

        public bool UseViewPermissionsForUpdate { get { return _useViewPermissionsForUpdate; }}

        public bool IsCanned { get { return _iscanned; }}

        /// <summary>
        /// Goes through the non-throwing indexer, so cached failures, parse errors wrapped as
        /// `MetaException` and entries of another kind all produce false.
        /// </summary>
        private bool TryGetDomainObject<T>(string name, out T t) where T : class 
        {
            t = ((INameResolver) this)[name] as T;
            return t != null;
        }

        public bool TryGetAttributeDefinition(string name, out IAttributeDefinition def)
        {
            return TryGetDomainObject(name, out def);
        }

        public bool TryGetOperation(string name, out IOperation op)
        {
            return TryGetDomainObject(name, out op);
        }

        public bool IsLicensed
        {
            get { return _islicensed; }
        }

        object INameResolver.ResolveName(string name)
        {
            // Cached entries, including exceptions, are returned before any parsing. A cached
            // exception is rethrown here, while the indexer below turns failures into null.
            var t = Lookup<object>(name) ?? GetAttributeDefinition(name);
            if (t is Exception) throw (Exception) t;
            return t;
        }

        object INameResolver.this[string name]
        {
            get
            {
                object ot;
                try
                {
                    // `GetAttributeDefinition` runs only when nothing is cached under the name; a
                    // `MetaException` it throws is caught and treated as a miss.
                    ot = Lookup<object>(name) ?? GetAttributeDefinition(name);
                }
                catch (MetaException x)
                {
                    ot = x;
                }
                return ot is Exception ? null : ot;
            }
        }

        /// <summary>
        /// The base table name is used for historical reads. The "_Now" table serves current reads
        /// and is the target of every insert and update built here.
        /// </summary>
        string ReadTable
        {
            get { return _assettable; }
        }

        public string ReadTableNow
        {
            get { return _assettable + "_Now"; }
        }

        string WriteTable
        {
            get { return _assettable + "_Now"; }
        }
        /// <summary>
        /// Enlistment is cached in `join.Map` under (main table, this token). A type without core
        /// attributes reuses its ancestor's enlistment, so both keys point to the same clause. The
        /// table becomes an inner join only when the join's own type is this type or one of its
        /// subtypes, because then matching rows must exist.
        /// </summary>
        public FromClause EnlistAssetTable(AssetJoin join)
        {
            var key = MakeKey(join.MainTable);
            var assettable = (FromClause) join.Map[key];
            if (assettable == null)
            {
                if (_coreAttributeDefinitions.Count == 0)
                    assettable = _baseAssetType.EnlistAssetTable(join);
                else
                {
                    assettable = join.EnlistTable(join.IsHistorical ? ReadTable : ReadTableNow);
                    if (join.AssetType.Is(this))
                        assettable.PromoteToInner(join.MainTable);
                }

                join.Map.Add(key, assettable);
            }
            return assettable;
        }

        public FromClause EnlistAssetTable(SelectStatement select, FromClauseWrapper fromtable, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            // If the source table already belongs to an asset join, that join's enlistment logic
            // and cache are used. Otherwise a table is joined on ID equal to the source key and
            // cached under (source table, token).
            var assetjoin = AssetJoin.LookupByTable(fromtable.Unwrapped, map);
            if (assetjoin != null)
                return EnlistAssetTable(assetjoin);

            var key = MakeKey(fromtable.Unwrapped);
            var assettable = (FromClause)map[key];
            if (assettable == null)
            {
                assettable = EnlistTable(select, fromtable.Unwrapped, map, generate, momentslice);
                assettable.OnFieldEqual("ID", fromtable.Key);
                // The audit range is bracketed to the main table's row only for a real moment
                // slice on a source that supports bracketing.
                if (momentslice != Expression.Null() && fromtable.SupportsBracketing)
                    BracketByMainTable(assettable, fromtable.Unwrapped);
                map.Add(key, assettable);
            }
            return assettable;
        }

        public object MakeKey(FromClause fromtable)
        {
            return new Pair(fromtable, Token);
        }

        public FromClause EnlistTable(SelectStatement selectstatement, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            return EnlistTable(selectstatement, null, map, generate, momentslice);
        }

        public FromClause EnlistTable(SelectStatement selectstatement, FromClause fromtable, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            FromClause assettable;
            // A type without core attributes selects its physical ancestor's table and keeps only
            // rows whose AssetType column equals this token. The map key is built from the new
            // clause itself.
            if (_coreAttributeDefinitions.Count == 0)
            {
                assettable = PhysicalType.SelectTable(selectstatement, fromtable, generate, momentslice);
                assettable.OnFieldEqual("AssetType", TokenExpression);
            }
            else
            {
                assettable = SelectTable(selectstatement, fromtable, generate, momentslice);
            }
            map.Add(MakeKey(assettable), assettable);
            return assettable;
        }

        FromClause SelectTable(SelectStatement selectstatement, FromClause fromtable, AliasGenerator generate, Expression momentslice)
        {
            FromClause table;
            // With the `Expression.Null()` marker the current "_Now" table is read. Any other
            // slice reads the history table, which is bracketed to that moment only when the slice
            // is not a C# null.
            if (momentslice == Expression.Null())
                table = SelectTable(ReadTableNow, selectstatement, fromtable, generate);
            else
            {
                table = SelectTable(ReadTable, selectstatement, fromtable, generate);
                if (momentslice != null)
                    BracketByMomentSlice(table, momentslice);
            }
            return table;
        }

        static FromClause SelectTable(string tablename, SelectStatement selectstatement, FromClause fromtable, AliasGenerator generate)
        {
            string alias = generate.Alias(tablename);
            // With a source table the new table is left-joined to it; without one it becomes a
            // FROM entry of the statement.
            if (fromtable != null)
                return fromtable.LeftJoin(tablename, alias);
            return selectstatement.From(tablename, alias);
        }

        /// <summary>
        /// Keeps history rows whose half-open audit range overlaps the main row's range, with a
        /// null AuditEnd meaning open-ended. Example: main [10,20) keeps an asset row [15,open) but
        /// drops [20,30), since 20 &lt; 20 fails. Nothing is added when historical bracketing is
        /// turned off in the configuration.
        /// </summary>
        public static void BracketByMainTable(FromClause assetTable, FromClause mainTable)
        {
            if (!MetaConfiguration.HistoricalBracketing) return;
            assetTable.On(Predicate.Or(Predicate.IsNull(mainTable["AuditEnd"]), Predicate.LessThan(assetTable["AuditBegin"], mainTable["AuditEnd"])));
            assetTable.On(Predicate.Or(Predicate.IsNull(assetTable["AuditEnd"]), Predicate.LessThan(mainTable["AuditBegin"], assetTable["AuditEnd"])));
        }

        /// <summary>
        /// Keeps the row valid at the moment: AuditBegin &lt;= m and (AuditEnd null or m &lt;
        /// AuditEnd). Example: m=15 keeps [15,20) and drops [10,15).
        /// </summary>
        public static void BracketByMomentSlice(FromClause assetTable, Expression momentSlice)
        {
            assetTable.On(Predicate.LessOrEqual(assetTable["AuditBegin"], momentSlice));
            assetTable.On(Predicate.Or(Predicate.IsNull(assetTable["AuditEnd"]), Predicate.LessThan(momentSlice, assetTable["AuditEnd"])));
        }
        
        public void ApplyViewSecurity(SelectStatement select, FromClause table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice)
        {
            if ( _securityscoperelation != null )
            {
                // Checks on this type's own security scope relation are applied to the given
                // table.
                var securityscoperelation = GetAttributeDefinition(_securityscoperelation);
                securityscoperelation.SecureViewable(this, select, table, map, generate, instigator, momentslice);
            }
            // The related type's scope check is applied to the related table. Because that table
            // is made an inner join, rows without a related asset are dropped. `momentslice` is
            // passed by reference, so `JoinTo` may change the value used for the related check and
            // for the two calls below.
            if ( _secureViaRelation != null )
            {
                var secureviarelation = GetAttributeDefinition(_secureViaRelation);
                var relatedassettype = secureviarelation.RelatedAssetType;
                if ( relatedassettype._securityscoperelation != null )
                {
                    var securityscoperelation = relatedassettype.GetAttributeDefinition(relatedassettype._securityscoperelation);
                    var relatedtable = secureviarelation.JoinTo(select, table, map, generate, instigator, ref momentslice, null);
                    relatedtable.PromoteToInner(table);
                    securityscoperelation.SecureViewable(relatedassettype, select, relatedtable, map, generate, instigator, momentslice);
                }
            }
            ApplyInstigatorViewSecurity(select, table, map, generate, instigator, momentslice);
            ApplyCollaboratorViewSecurity(select, table, map, generate, instigator, momentslice);
        }

        void ApplyInstigatorViewSecurity(SelectStatement select, FromClause table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice)
        {
            if ( _visibleToInstigatorRelations != null && instigator != Expression.Null() )
            {
                // Builds an OR group with one condition per listed relation, so matching any
                // relation is enough. A multi-value relation tests that the instigator is in its
                // subquery; a single-value one tests equality, with null also accepted when the
                // relation is optional. The group goes into WHERE.
                var relations = _visibleToInstigatorRelations.Split(',');
                var visibility = Predicate.Or((IEnumerable<Predicate>) null);
                foreach ( string relationname in relations )
                {
                    var relation = this.GetAttributeDefinition(relationname);
                    var expression = relation.GetExpression(select, table, map, generate, instigator, momentslice, null);
                    Predicate condition;
                    if ( relation.IsMultivalue )
                        condition = Predicate.In(instigator, expression as SubqueryExpression);
                    else
                    {
                        condition = Predicate.Equal(expression, instigator);
                        if ( !relation.IsRequired )
                            condition = Predicate.Or(condition, Predicate.IsNull(expression));
                    }
                    visibility.Terms.Add(condition);
                }
                select.Where(visibility);
            }
        }

        public void ApplyCollaboratorViewSecurity(SelectStatement select, FromClause table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice)
        {
            if ( _visibleToCollaboratorRelations != null && instigator != Expression.Null() )
            {
                // Works like the instigator case, but the first OR term is "instigator is not a
                // collaborator", so non-collaborators pass everything. Collaborators need a
                // matching relation. The condition goes on this table's ON clause rather than into
                // WHERE.
                var relations = _visibleToCollaboratorRelations.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                var visibility = Predicate.Or((IEnumerable<Predicate>) null);

                var instigatorTable = select.GetInstigatorTable(instigator, map, generate);
                visibility.Terms.Add(Predicate.NotExpression(instigatorTable["IsCollaborator"]));

                foreach ( string relationname in relations )
                {
                    var relation = GetAttributeDefinition(relationname);
                    var expression = relation.GetExpression(select, table, map, generate, instigator, momentslice, null);
                    Predicate condition;
                    if ( relation.IsMultivalue )
                        condition = Predicate.In(instigator, expression as SubqueryExpression);
                    else
                    {
                        condition = Predicate.Equal(expression, instigator);
                        if ( !relation.IsRequired )
                            condition = Predicate.Or(condition, Predicate.IsNull(expression));
                    }
                    visibility.Terms.Add(condition);
                }
                table.On(visibility);
            }
        }

        /// <summary>
        /// A type with no subtypes knows its own token, so it joins the type table on Name equal to
        /// that literal, cached per statement. A type with subtypes reads each row's AssetType
        /// column from its enlisted asset table and left-joins on that value, cached per table.
        /// </summary>
        public FromClause JoinAssetTypeTable(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            if (!HasTypes)
                return JoinKnownAssetTypeTable(select, table.Unwrapped, map, generate);
            return JoinUnknownAssetTypeTable(EnlistAssetTable(select, table, map, generate, momentslice), map, generate);
        }

        FromClause JoinKnownAssetTypeTable(SelectStatement select, FromClause table, IDictionary map, AliasGenerator generate)
        {
            var leaftype = "AssetType/" + Token;
            var key = new Pair(select, leaftype);
            var leaftable = (FromClause) map[key];
            if (leaftable == null)
            {
                leaftable = table.PreJoin("AssetType_Now", generate.Alias(leaftype));
                leaftable.OnFieldEqual("Name", TokenExpression);
                map.Add(key, leaftable);
            }
            return leaftable;
        }

        static FromClause JoinUnknownAssetTypeTable(FromClause table, IDictionary map, AliasGenerator generate)
        {
            var leaftype = "AssetType";
            var key = new Pair(table, leaftype);
            var leaftable = (JoinClause) map[key];
            if (leaftable == null)
            {
                leaftable = table.LeftJoin("AssetType_Now", generate.Alias(leaftype));
                leaftable.OnFieldEqual("Name", table["AssetType"]);
                map.Add(key, leaftable);
            }
            return leaftable;
        }

        public UpdateStatement UpdateStatement(Target outputTarget)
        {
            // Types without core attributes have no table of their own to write, so they return
            // null here and in `InsertStatement`.
            if (_coreAttributeDefinitions.Count == 0)
                return null;
            return AssetMaintainHistory.Update(WriteTable, outputTarget);
        }

        public InsertStatement InsertStatement()
        {
            if (_coreAttributeDefinitions.Count == 0) 
                return null;
            return new InsertStatement(WriteTable);
        }

        public LiteralExpression TokenExpression
        {
            get { return Expression.Literal(Token, DbType.AnsiStringFixedLength); }
        }

        public Expression ConcreteTokenExpressions
        {
            // Returns a list of token literals for every concrete descendant, or only this type's
            // token when it has no subtypes.
            get { return Expression.List(GetConcreteAssetTypes().Select(at => at.TokenExpression)); }
        }

        public void SetStandardRules()
        {
            // Rules are attached only to concrete types; a type with subtypes returns without
            // adding any rule.
            if (HasTypes) return;

            IBusinessRule assertassetexistsrule = new AssertAssetExistsRule(Meta, this);
            AddUpdateRule(assertassetexistsrule);
            
            // Types secured through another asset check that asset's privileges and rights instead
            // of their own. Privilege checks run only when update permissions are not taken from
            // view rights. Rights checks run when the related type has a security scope and either
            // has subtypes or a non-zero rights mask.
            if ( _secureViaRelation != null )
            {
                var secureViaAttributeDefinition = GetAttributeDefinition(_secureViaRelation);
                var secureViaRelatedAssetType = secureViaAttributeDefinition.RelatedAssetType;
                var secureViaAssetType = GetAttributeDefinition(_secureViaRelation + ".AssetType");
                if ( !_useViewPermissionsForUpdate )
                {
                    if ( secureViaRelatedAssetType.HasTypes || secureViaRelatedAssetType.UpdatePrivileges.Mask != 0)
                    {
                        IBusinessRule assertupdaterightsrule = new AssertSecuredViaRelationUpdatePrivilegesRule(Meta, this, secureViaAssetType);
                        AddInsertRule(assertupdaterightsrule);
                        AddUpdateRule(assertupdaterightsrule);
                    }
                }

                if (secureViaRelatedAssetType._securityscoperelation != null)
                {
                    if (secureViaRelatedAssetType.HasTypes || secureViaRelatedAssetType.GetActualUpdateRights(_useViewPermissionsForUpdate).Mask != 0 )
                    {
                        IBusinessRule assertupdaterightsrule = new AssertSecuredViaRelationUpdateRightsRule(Meta, this,
                        GetAttributeDefinition(_secureViaRelation + "." + secureViaRelatedAssetType._securityscoperelation), secureViaAssetType, _useViewPermissionsForUpdate);
                        AddUpdateRule(assertupdaterightsrule);
                        // Updates are checked through the current scope relation. When the related
                        // type's new-item scope differs, a second rule built on that path replaces
                        // the variable, so inserts are checked against the new scope instead.
                        // Otherwise the same rule object serves both.
                        if (secureViaRelatedAssetType._newsecurityscoperelation != secureViaRelatedAssetType._securityscoperelation)
                        {
                            assertupdaterightsrule = new AssertSecuredViaRelationUpdateRightsRule(Meta, this,
                                GetAttributeDefinition(_secureViaRelation + "." + secureViaRelatedAssetType._newsecurityscoperelation), secureViaAssetType, _useViewPermissionsForUpdate);
                        }
                        AddInsertRule(assertupdaterightsrule);
                    }
                }
            }
            else
            {
                // Types with no secure-via relation check their own privilege mask, and their own
                // scope with the same update-versus-insert split as above.
                if ( _updateprivileges.Mask != 0 )
                {
                    IBusinessRule assertupdateprivilegesrule = new AssertUpdatePrivilegesRule(Meta, this);
                    AddInsertRule(assertupdateprivilegesrule);
                    AddUpdateRule(assertupdateprivilegesrule);
                }

                if ( _securityscoperelation != null && ActualUpdateRights.Mask != 0 )
                {
                    IBusinessRule assertupdaterightsrule = new AssertUpdateRightsRule(Meta, this, _securityscoperelation);
                    AddUpdateRule(assertupdaterightsrule);
                    if (_newsecurityscoperelation != _securityscoperelation)
                    {
                        assertupdaterightsrule = new AssertUpdateRightsRule(Meta, this, _newsecurityscoperelation);
                    }
                    AddInsertRule(assertupdaterightsrule);
                }
            }

            if (!IsLicensed) 
            {
                IBusinessRule assertLicenseRule = new AssertLicensingRule(Meta, this);
                AddInsertRule(assertLicenseRule);
                AddUpdateRule(assertLicenseRule);
            }

            // Audit tracking is added last, after the security and licensing rules, for both
            // inserts and updates.
            IBusinessRule trackauditchangeruleby = new TrackAssetAuditChangedByLast(Meta, this);
            AddInsertRule(trackauditchangeruleby);
            AddUpdateRule(trackauditchangeruleby);
        }

        public void ExcludeDeleted(AssetJoin join)
        {
            // The deleted-state filter is applied only at the root type. The root's table is
            // enlisted, made an inner join and limited to AssetState values below Deleted.
            if (_baseAssetType != null)
                _baseAssetType.ExcludeDeleted(join);
            else
            {
                var assettable = EnlistAssetTable(join);
                assettable.PromoteToInner(join.MainTable);
                assettable.On(Predicate.LessThan(assettable["AssetState"], ((byte) AssetState.Deleted)));
            }
        }

        public IAssetResolver Resolver { get { return _resolver; }}

        public string NumberPattern { get { return _numberpattern; }}

        public string NumberPrefix { get { return _numberPrefix; }}

        public string ListValidValuesFilter { get { return _listvalidvaluesfilter; }}
    }
}
