/*
 * Holds the meta model's registries and resolves dotted tokens to asset types, attribute
 * definitions, operations and event definitions, caching each resolved token in one shared name
 * map. ClearMeta creates the empty registries, the Save methods fill them, and then standard
 * attributes, rules and events are attached; SetStandardRules and SetStandardEventDefinitions
 * visit only types saved with SaveLeafAssetType. Compound-token lookups first read the map without
 * a lock, then take the map's SyncRoot, read again, resolve through the owning asset type or scope
 * and add the result, so concurrent callers resolve a token once. It also converts times between
 * UTC and CurrentTimeZone and normalizes DateTime moments to UTC before building select
 * statements.
 */
using System;
using System.Collections;
using ElviRa.Meta.Calculations;
using ElviRa.Meta.EventDefinitions;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using System.Diagnostics;

namespace ElviRa.Meta
{
    public abstract class MetaModelBase : IMetaModel, INameResolver, ITimeProvider
    {
        protected MetaModelBase(TimeZoneInfo timeZone)
        {
            CurrentTimeZone = timeZone;
        }

        /// <summary>
        /// Shared key space for asset types, event definitions, operations and cached compound
        /// tokens by token, plus Pair(from, to) keys mapping to primary relation names; the
        /// Hashtable indexer returns null for a missing key, which every Lookup method relies on.
        /// </summary>
        protected IDictionary _nameMap;
        protected IList _allAssetTypes;
        /// <summary>
        /// Only types saved here get standard rules and Changed events.
        /// </summary>
        private IList _leafAssetTypes;
        private IList _lineageHandlers;
        private IDictionary _rights;
        private IDictionary _privileges;
        /// <summary>
        /// Keyed by the asset type object itself.
        /// </summary>
        private IDictionary _initializers;

        /// <summary>
        /// The private registries are created only here, so this must run before any Save or Lookup
        /// call; calling it again discards everything registered so far.
        /// </summary>
        protected void ClearMeta()
        {
            _nameMap = new Hashtable();
            _allAssetTypes = new ArrayList();
            _leafAssetTypes = new ArrayList();
            _lineageHandlers = new ArrayList();
            _rights = new Hashtable();
            _privileges = new Hashtable();
            _initializers = new Hashtable();
        }

        public TimeZoneInfo CurrentTimeZone { get; private set; }
        public DateTime LocalNow => ToLocal(DateTime.UtcNow);

        /// <summary>
        /// Unspecified values are taken as already local and returned unchanged; Utc values are
        /// shifted into CurrentTimeZone, and Local values make ConvertTimeFromUtc throw
        /// ArgumentException.
        /// </summary>
        public DateTime ToLocal(DateTime maybeUtc)
        {
            return maybeUtc.Kind == DateTimeKind.Unspecified ? maybeUtc : TimeZoneInfo.ConvertTimeFromUtc(maybeUtc, CurrentTimeZone);
        }

        /// <summary>
        /// Inverse of ToLocal: Utc passes through and Unspecified is read as wall time in
        /// CurrentTimeZone, e.g. 10:00 in a fixed UTC+2 zone gives 08:00 UTC; Local is refused
        /// outright.
        /// </summary>
        public DateTime ToUtc(DateTime inputDate)
        {
            switch (inputDate.Kind)
            {
                case DateTimeKind.Local:
                    throw new ArgumentOutOfRangeException("inputDate", "cannot be Local");
                case DateTimeKind.Utc:
                    return inputDate;
                case DateTimeKind.Unspecified:
                    return TimeZoneInfo.ConvertTimeToUtc(inputDate, CurrentTimeZone);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Every asset type gets ID and its Now variant, History, AssetType, Key, Moment and Is as
        /// private definitions, built from the same ID, AssetType and AuditBegin names.
        /// </summary>
        internal void SetStandardAttributes(AssetType assetType)
        {
            string assetKeyAttName = "ID", assetTypeAttName = "AssetType", auditBegin = "AuditBegin", auditEnd = "AuditEnd";

            IDAttributeDefinition assetKey = new IDAttributeDefinition(assetType, assetKeyAttName, assetTypeAttName,
                auditBegin, false);
            assetType.AddPrivateAttributeDefinition(assetKey);
            IDAttributeDefinition keyNow = new IDAttributeDefinition(assetKey, "Now");
            keyNow.OverrideNow();
            assetType.AddPrivateAttributeDefinition(keyNow);

            HistoryAttributeDefinition history = new HistoryAttributeDefinition(assetType);
            assetType.AddPrivateAttributeDefinition(history);

            TypeAttributeDefinition assetTypeAttribute = new TypeAttributeDefinition("AssetType", assetType, false, true,
                assetTypeAttName, true);
            assetType.AddPrivateAttributeDefinition(assetTypeAttribute);

            OpaqueAttributeDefinition key = new OpaqueAttributeDefinition("Key", assetType, assetKeyAttName, false);
            assetType.AddPrivateAttributeDefinition(key);

            MomentAttributeDefinition moment = new MomentAttributeDefinition("Moment", assetType, auditBegin, false);
            assetType.AddPrivateAttributeDefinition(moment);

            IsAttributeDefinition is_ = new IsAttributeDefinition(assetType);
            assetType.AddPrivateAttributeDefinition(is_);

            // Audit, calculated, relation and Prior attributes are added only to root types with
            // no Base; this method gives derived types only the private set above.
            if (assetType.Base == null)
            {
                string auditRied = "Audit", auditM = "ID", auditT = "ChangeDateUTC";
                // The local-time audit dates carry a UTCToLocal converter for CurrentTimeZone;
                // their UTC twins below pass null and use the same Audit, ID and ChangeDateUTC
                // names.
                AuditAttributeDefinition changeDate = new AuditBeginAttributeDefinition("ChangeDate", assetType, AttributeType.Date, auditRied, auditM, auditT, new UTCToLocal(CurrentTimeZone), false);
                assetType.AddAttributeDefinition(changeDate);
                AuditAttributeDefinition retireDate = new AuditEndAttributeDefinition("RetireDate", assetType, AttributeType.Date, auditRied, auditM, auditT, new UTCToLocal(CurrentTimeZone), false);
                assetType.AddAttributeDefinition(retireDate);
                AuditAttributeDefinition createDate = new CreationAuditAttributeDefinition(
                    "CreateDate", assetType, AttributeType.Date, auditRied, auditM, auditT, new UTCToLocal(CurrentTimeZone), false);
                assetType.AddAttributeDefinition(createDate);

                changeDate = new AuditBeginAttributeDefinition("ChangeDateUTC", assetType, AttributeType.Date, auditRied, auditM, auditT, null, false);
                assetType.AddAttributeDefinition(changeDate);
                retireDate = new AuditEndAttributeDefinition("RetireDateUTC", assetType, AttributeType.Date, auditRied, auditM, auditT, null, false);
                assetType.AddAttributeDefinition(retireDate);

                DaysCalculation daysCalc = new DaysCalculation();
                // Each calculation is initialized with this model and the asset type before it is
                // wrapped in a synthetic attribute.
                daysCalc.Initialize(this, assetType, null);
                SyntheticAttributeDefinition daysSA = new SyntheticAttributeDefinition("Days", assetType, daysCalc, false);
                assetType.AddAttributeDefinition(daysSA);

                WeekdaysCalculation weekdaysCalc = new WeekdaysCalculation();
                weekdaysCalc.Initialize(this, assetType, null);
                SyntheticAttributeDefinition weekdaysSA = new SyntheticAttributeDefinition("Weekdays", assetType, weekdaysCalc, false);
                assetType.AddAttributeDefinition(weekdaysSA);

                createDate = new CreationAuditAttributeDefinition("CreateDateUTC", assetType, AttributeType.Date, auditRied, auditM, auditT, null, false);
                assetType.AddAttributeDefinition(createDate);

                string auditReason = "ChangeReason";

                AuditAttributeDefinition changeReason = new AuditBeginTextAttributeDefinition("ChangeReason", assetType, auditRied, auditM, auditReason, false);
                assetType.AddAttributeDefinition(changeReason);
                AuditAttributeDefinition retireReason = new AuditEndTextAttributeDefinition("RetireReason", assetType, auditRied, auditM, auditReason, false);
                assetType.AddAttributeDefinition(retireReason);
                AuditAttributeDefinition createReason = new CreationAuditTextAttributeDefinition("CreateReason", assetType, auditRied, auditM, auditReason, false);
                assetType.AddAttributeDefinition(createReason);

                string auditComment = "ChangeComment";

                AuditAttributeDefinition changeComment = new AuditBeginTextAttributeDefinition("ChangeComment", assetType, auditRied, auditM, auditComment, false);
                assetType.AddAttributeDefinition(changeComment);
                AuditAttributeDefinition retireComment = new AuditEndTextAttributeDefinition("RetireComment", assetType, auditRied, auditM, auditComment, false);
                assetType.AddAttributeDefinition(retireComment);
                AuditAttributeDefinition createComment = new CreationAuditTextAttributeDefinition("CreateComment", assetType, auditRied, auditM, auditComment, false);
                assetType.AddAttributeDefinition(createComment);

                string auditMember = "ChangedByID";

                // ChangedBy, RetiredBy, CreatedBy and Viewers are added only if a Member asset
                // type was saved before this call; otherwise they are left out without error, so
                // Member must be registered first.
                AssetType member = LookupAssetType("Member");

                if (member != null)
                {
                    // Member
                    AuditBeginRelationDefinition changed = new AuditBeginRelationDefinition("ChangedBy", assetType, member, auditRied, auditM, auditMember, false);
                    assetType.AddAttributeDefinition(changed);
                    AuditEndRelationDefinition retired = new AuditEndRelationDefinition("RetiredBy", assetType, member, auditRied, auditM, auditMember, false);
                    assetType.AddAttributeDefinition(retired);
                    CreationAuditRelationDefinition created = new CreationAuditRelationDefinition("CreatedBy", assetType, member, auditRied, auditM, auditMember, false);
                    assetType.AddAttributeDefinition(created);

                    ViewersRelationDefinition viewers = new ViewersRelationDefinition("Viewers", assetType, member, false);
                    assetType.AddAttributeDefinition(viewers);
                }

                // The only place auditEnd is used; Prior is built from the ID, AssetType,
                // AuditBegin and AuditEnd names.
                PriorAttributeDefinition previous = new PriorAttributeDefinition(assetType, assetKeyAttName, assetTypeAttName, auditBegin, auditEnd, false);
                assetType.AddAttributeDefinition(previous);
            }
        }

        /// <summary>
        /// Asks each leaf type and then each of its current attribute definitions to install
        /// standard rules; attributes added after this call are not visited.
        /// </summary>
        internal void SetStandardRules()
        {
            foreach (AssetType at in _leafAssetTypes)
            {
                at.SetStandardRules();
                foreach (AttributeDefinition ad in at.AttributeDefinitions)
                {
                    ad.SetStandardRules();
                }
            }
        }

        /// <summary>
        /// Creates one Changed event per leaf type and registers it on the type and in _nameMap;
        /// Hashtable.Add throws if the event's token is already mapped.
        /// </summary>
        internal void SetStandardEventDefinitions()
        {
            foreach (AssetType at in _leafAssetTypes)
            {
                AssetChangedEventDefinition changedEvent = new AssetChangedEventDefinition("Changed", at);
                at.AddEventDefinition(changedEvent);
                SaveEventDefinition(changedEvent);
            }
        }


        /// <summary>
        /// Returns null both for an unknown token and for a token that maps to another kind of
        /// object, such as an attribute definition.
        /// </summary>
        internal AssetType LookupAssetType(string token)
        {
            return _nameMap[token] as AssetType;
        }

        internal IEventDefinition LookupEventDefinition(string token)
        {
            return _nameMap[token] as IEventDefinition;
        }

        private AttributeDefinition LookupAttributeDefinition(string token)
        {
            return _nameMap[token] as AttributeDefinition;
        }

        private Operation LookupOperation(string token)
        {
            return _nameMap[token] as Operation;
        }

        /// <summary>
        /// Unknown names yield null; the cast holds because SaveRight is the only method in this
        /// class that adds to _rights.
        /// </summary>
        internal NamedBit LookupRight(string name)
        {
            return (NamedBit)_rights[name];
        }

        /// <summary>
        /// Linear scan over all rights; returns the first match in Hashtable enumeration order, or
        /// null when no right uses this bit.
        /// </summary>
        internal NamedBit LookupRight(byte bit)
        {
            foreach (NamedBit val in _rights.Values)
            {
                if (bit == val.Bit)
                    return val;
            }
            return null;
        }

        internal NamedBit LookupPrivilege(string name)
        {
            return (NamedBit)_privileges[name];
        }

        /// <summary>
        /// Same scan as LookupRight(byte), over the privileges.
        /// </summary>
        internal NamedBit LookupPrivilege(byte bit)
        {
            foreach (NamedBit val in _privileges.Values)
            {
                if (bit == val.Bit)
                    return val;
            }
            return null;
        }

        /// <summary>
        /// Hashtable.Add throws ArgumentException on a duplicate token, so each asset type token
        /// can be saved only once.
        /// </summary>
        internal void SaveAssetType(AssetType assettype)
        {
            _allAssetTypes.Add(assettype);
            _nameMap.Add(assettype.Token, assettype);
        }

        private void SaveOperation(string token, Operation op)
        {
            _nameMap.Add(token, op);
        }

        internal void SaveEventDefinition(IEventDefinition eventDef)
        {
            _nameMap.Add(eventDef.Token, eventDef);
        }

        internal void SaveRight(NamedBit right)
        {
            _rights.Add(right.Name, right);
        }

        internal void SavePrivilege(NamedBit privilege)
        {
            _privileges.Add(privilege.Name, privilege);
        }

        /// <summary>
        /// Does not touch _nameMap; a leaf type must also go through SaveAssetType to be resolvable
        /// by token.
        /// </summary>
        internal void SaveLeafAssetType(AssetType assetType)
        {
            _leafAssetTypes.Add(assetType);
        }

        /// <summary>
        /// Throwing counterpart of LookupAssetType with no lazy resolution, since asset types enter
        /// the map only through SaveAssetType.
        /// </summary>
        internal AssetType GetAssetType(string assetTypeToken)
        {
            AssetType assetType = LookupAssetType(assetTypeToken);
            if (assetType == null)
                throw new MetaException("Unknown AssetType", assetTypeToken);
            else
                return assetType;
        }

        /// <summary>
        /// A cached token is served by the unlocked read; otherwise the read is repeated under
        /// SyncRoot so a thread that waited finds the value another thread added. On a miss the
        /// token is split at '.', e.g. "X.Y" into asset type X and attribute Y, and the definition
        /// fetched from that type is cached under the full token.
        /// </summary>
        internal AttributeDefinition GetAttributeDefinition(string token)
        {
            AttributeDefinition attribdef = LookupAttributeDefinition(token);
            if (attribdef != null)
                return attribdef;

            // SYNC: at first it will pass by the above line pretty fast when normal state

            lock (_nameMap.SyncRoot)
            {
                // SYNC: this will effectively hold up other callers until the first attribute is populated into _nameMap

                attribdef = LookupAttributeDefinition(token);

                // SYNC: because there were other callers for this code path that had to wait to acquire the lock, the second times will skip

                if (attribdef == null)
                {
                    string assetTypeToken, attribToken;
                    token.SplitPrefix('.', out assetTypeToken, out attribToken);
                    AssetType assetType;
                    try
                    {
                        assetType = GetAssetType(assetTypeToken);
                    }
                    catch (Exception ex)
                    {
                        // Both failures are wrapped so the message names the missing part and the
                        // full token.
                        throw new MetaException($"Unknown asset type \"{assetTypeToken}\" in \"{token}\".", ex);
                    }
                    try
                    {
                        attribdef = assetType.GetAttributeDefinition(attribToken);
                    }
                    catch (Exception ex)
                    {
                        throw new MetaException($"Unknown attribute \"{attribToken}\" in \"{token}\".", ex);
                    }

                    // Hashtable permits this single locked writer alongside the unlocked readers
                    // above.
                    _nameMap.Add(token, attribdef);
                }
            }

            return attribdef;
        }

        /// <summary>
        /// Same double-checked pattern as GetAttributeDefinition, but errors from GetAssetType or
        /// the type's GetOperation propagate unwrapped; the result is cached through SaveOperation.
        /// </summary>
        private Operation GetOperation(string token)
        {
            Operation op = LookupOperation(token);
            if (op != null)
                return op;

            lock (_nameMap.SyncRoot)
            {
                op = LookupOperation(token);

                if (op == null)
                {
                    string assetTypeToken, opToken;
                    token.SplitPrefix('.', out assetTypeToken, out opToken);
                    AssetType assetType = GetAssetType(assetTypeToken);
                    op = assetType.GetOperation(opToken);

                    SaveOperation(token, op);
                }
            }
            return op;
        }

        /// <summary>
        /// Finds only events already added by SaveEventDefinition; nothing is resolved lazily.
        /// </summary>
        private IEventDefinition GetEventDefinition(string token)
        {
            IEventDefinition eventDef = LookupEventDefinition(token);
            if (eventDef == null)
                throw new MetaException("Unknown EventDefinition", token);

            return eventDef;
        }

        #region delegation to the DataLayer
        internal void SaveLineageHandler(LineageHandler lineage)
        {
            _lineageHandlers.Add(lineage);
        }

        /// <summary>
        /// The relation name is stored under a Pair(from, to) key in the same map that holds
        /// tokens.
        /// </summary>
        internal void SavePrimaryRelation(AssetType from, AssetType to, string relationName)
        {
            Pair relkey = new Pair(from, to);
            _nameMap.Add(relkey, relationName);
        }
        #endregion

        #region initializers
        /// <summary>
        /// Indexer assignment, so saving again for the same type replaces the earlier initializer
        /// instead of throwing.
        /// </summary>
        internal void SaveInitializer(AssetType assetType, IAssetInitializer initializer)
        {
            _initializers[assetType] = initializer;
        }
        #endregion

        #region helpers
        /// <summary>
        /// The message is the runtime type name plus the calling method's name, read from the stack
        /// frame one level up.
        /// </summary>
        protected void ThrowNotSupported()
        {
            string methodName = new StackFrame(1).GetMethod().Name;
            throw new NotSupportedException(String.Format("{0}.{1}", GetType().Name, methodName));
        }
        #endregion

        #region IMetaModel Members

        IAssetType IMetaModel.GetAssetType(string token)
        {
            return GetAssetType(token);
        }

        /// <summary>
        /// Returns the live list, so later SaveAssetType calls show up in it.
        /// </summary>
        ICollection IMetaModel.GetAllAssetTypes()
        {
            return _allAssetTypes;
        }


        ICollection IMetaModel.GetAllLeafAssetTypes()
        {
            return _leafAssetTypes;
        }

        /// <summary>
        /// Null when no initializer was saved for this asset type.
        /// </summary>
        public IAssetInitializer GetInitializer(IAssetType assetType)
        {
            return (IAssetInitializer)_initializers[assetType];
        }

        IAttributeDefinition IMetaModel.GetAttributeDefinition(string token)
        {
            return GetAttributeDefinition(token);
        }

        IOperation IMetaModel.GetOperation(string optoken)
        {
            return GetOperation(optoken);
        }

        IEventDefinition IMetaModel.GetEventDefinition(string token)
        {
            return GetEventDefinition(token);
        }

        /// <summary>
        /// A DateTime moment is normalized to UTC first, so a Local one throws; other moment
        /// values, including null, pass through unchanged.
        /// </summary>
        public ISelectStatement GetSelectStatement(IAssetType assettype, bool considerdeleted, object momentslice, Oid instigator)
        {
            if (momentslice is DateTime)
                momentslice = ToUtc((DateTime)momentslice);

            ISelectStatement select = new DaddySelectBuilder((AssetType)assettype, momentslice, instigator);
            select.RetrieveDeleted = considerdeleted;
            return select;
        }

        public ISelectStatement GetRootRelationSelectStatement(IAttributeDefinition relation, Oid rootoid, bool considerdeleted, object momentslice, IDictionary filtercontext, Oid instigator)
        {
            if (momentslice is DateTime)
                momentslice = ToUtc((DateTime)momentslice);

            // The relation builds its own root-anchored select, so the cast requires an
            // AttributeDefinition from this model.
            ISelectStatement select = ((AttributeDefinition)relation).CreateRootOidSelect(rootoid, momentslice, filtercontext, instigator);
            select.RetrieveDeleted = considerdeleted;
            return select;
        }

        public IBatch GetBatch()
        {
            return new UpdateBuilder(this);
        }

        /// <summary>
        /// A new collection over the current rights on each read.
        /// </summary>
        public NamedBitCollection AllRights
        {
            get
            {
                return new NamedBitCollection(_rights.Values);
            }
        }

        public NamedBitCollection AllPrivileges
        {
            get
            {
                return new NamedBitCollection(_privileges.Values);
            }
        }

        /// <summary>
        /// A null token gives an empty collection; otherwise FromToken is given the LookupPrivilege
        /// overload that fits its delegate parameter.
        /// </summary>
        public NamedBitCollection Privileges(string token)
        {
            NamedBitCollection privileges = new NamedBitCollection();
            if (token != null)
                privileges.FromToken(token, LookupPrivilege);

            return privileges;
        }

        public NamedBitCollection Rights(string token)
        {
            NamedBitCollection rights = new NamedBitCollection();
            if (token != null)
                rights.FromToken(token, LookupRight);

            return rights;
        }

        /// <summary>
        /// Uses the non-throwing indexer, so an unknown scope gives false instead of a
        /// MetaException; a value of another kind also gives false and leaves t at its default.
        /// </summary>
        private bool TryGetDomainObject<T>(string token, out T t)
        {
            t = default(T);

            object obj = ((INameResolver)this)[token];

            if (obj == null || !(obj is T))
            {
                return false;
            }

            t = (T)obj;

            return true;
        }

        public bool TryGetAttributeDefinition(string token, out IAttributeDefinition def)
        {
            return TryGetDomainObject(token, out def);
        }

        public bool TryGetOperation(string token, out IOperation op)
        {
            return TryGetDomainObject(token, out op);
        }

        public bool TryGetAssetType(string token, out IAssetType assettype)
        {
            return TryGetDomainObject(token, out assettype);
        }
        #endregion

        #region INameResolver Members
        /// <summary>
        /// Throws MetaException when the scope before the first dot is unknown. A null result from
        /// the scope is not cached, leaving the token to be resolved again on the next call.
        /// </summary>
        object INameResolver.ResolveName(string token)
        {
            object val = _nameMap[token];
            if (val != null)
                return val;

            lock (_nameMap.SyncRoot)
            {
                val = _nameMap[token];
                if (val != null)
                    return val;

                string scopeToken, subtoken;
                token.SplitPrefix('.', out scopeToken, out subtoken);
                // The cast throws InvalidCastException if the prefix maps to an object that is not
                // an INameResolver.
                INameResolver scope = (INameResolver)_nameMap[scopeToken];
                if (scope == null)
                    throw new MetaException("Unknown token", token);

                val = scope.ResolveName(subtoken);
                if (val != null)
                    _nameMap.Add(token, val);
                return val;
            }
        }

        /// <summary>
        /// Same resolution as ResolveName, but an unknown scope or a null result returns null
        /// instead of throwing; only non-null results are cached.
        /// </summary>
        object INameResolver.this[string token]
        {
            get
            {
                object val = _nameMap[token];
                if (val != null)
                    return val;

                lock (_nameMap.SyncRoot)
                {
                    val = _nameMap[token];
                    if (val != null)
                        return val;

                    string scopeToken, subtoken;
                    token.SplitPrefix('.', out scopeToken, out subtoken);
                    INameResolver scope = (INameResolver)_nameMap[scopeToken];
                    if (scope == null) return null;

                    val = scope[subtoken];
                    if (val == null) return null;

                    _nameMap.Add(token, val);
                    return val;
                }
            }
        }

        #endregion
    }
}
