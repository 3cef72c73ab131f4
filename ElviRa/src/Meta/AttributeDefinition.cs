/*
 * Defines the abstract base for attribute metadata. It holds an attribute's flags, value filters,
 * default rule and insert/update rule lists, and supplies the shared query and update plumbing
 * that subclasses build on. Most query, join and update hooks throw NotSupportedException unless a
 * subclass overrides them. Public update and search entry points forward to the base definition's
 * Internal* hook when one exists, so overrides reuse the base's storage logic. Override, Downcast
 * and Clone create copies by reflection through the matching protected constructors. Query helpers
 * share one IDictionary map, keyed by anonymous objects, so joins, rollups and moment tables are
 * built once per select.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Linq;
using ElviRa.Relational;
using ElviRa.Contract;
using ElviRa.Utility;
using ElviRa.Localization;
using ElviRa.Meta.Rules;

namespace ElviRa.Meta
{

    /// <summary>
    /// Subclasses that support Override, Downcast or Clone must declare constructors with the same
    /// parameter shapes as the protected ones here, because those methods find them by reflection
    /// through Activator.CreateInstance.
    /// </summary>
    internal abstract class AttributeDefinition : IAttributeDefinition
    {
        /// <summary>
        /// Taken from the owning asset type in every constructor, so all definitions derived from
        /// this one share the same metamodel.
        /// </summary>
        protected readonly IMetaModel Meta;
        private readonly string _name;
        private readonly AssetType _assettype;
        private readonly AttributeType _attributetype;
        /// <summary>
        /// Required flag from the canned definition; IsRequired ORs it with the customer flag
        /// below.
        /// </summary>
        private bool _isCannedRequired;
        private bool _isRequiredByCustomer;
        private bool _isreadonly;
        private string _validvaluesfilter;
        private readonly string _newvalidvaluesfilter;
        private readonly string _quickvaluesfilter;
        private readonly string _newquickvaluesfilter;
        /// <summary>
        /// Null for a root definition; for an override it points at the root-most definition it
        /// overrides, never at another override.
        /// </summary>
        protected AttributeDefinition _basedef;
        /// <summary>
        /// Points at this instance by default; downcast and cloned copies keep the original's
        /// value, so every variant of one attribute reports the same VariantOf.
        /// </summary>
        private AttributeDefinition _variantof;
        private IDefaultRule _defaultrule;
        private readonly IList<IBusinessRuleBase> _insertrules;
        private readonly IList<IBusinessRuleBase> _updaterules;
        private FilterTermGroup _filter;
        private string _filterText;
        /// <summary>
        /// When set by OverrideNow, EffectiveMomentSlice ignores any requested moment and reads
        /// current values.
        /// </summary>
        protected bool _now;
        /// <summary>
        /// DeriveAggregate scans this array in order and uses the first entry whose Name matches,
        /// so the order decides which operation wins if two ever share a name.
        /// </summary>
        private static readonly IAggregateOperation[] AggregateOperations = { new SumAggregationOperation(), new CountAggregationOperation(), new AnyAggregationOperation(), new DistinctCountAggregationOperation(), new OrAggregationOperation(), new AndAggregationOperation(), new MaxDateAggregationOperation(), new MinDateAggregationOperation(), new MaxStateAggregationOperation() };

        public abstract bool IsMultivalue { get; }

        /// <summary>
        /// Builds a root definition: no base, VariantOf is itself, empty rule lists, no filter and
        /// no default rule.
        /// </summary>
        protected AttributeDefinition(string name, AssetType assettype, AttributeType attributetype, bool isrequired, bool isreadonly, string validvaluesfilter, string newvalidvaluesfilter, string quickvaluesfilter, string newquickvaluesfilter, bool isbasic, bool iscanned)
        {
            Meta = assettype.Meta;
            _name = name;
            _assettype = assettype;
            _attributetype = attributetype;
            _isCannedRequired = isrequired;
            _isreadonly = isreadonly;
            _validvaluesfilter = validvaluesfilter;
            _newvalidvaluesfilter = newvalidvaluesfilter;
            _quickvaluesfilter = quickvaluesfilter;
            _newquickvaluesfilter = newquickvaluesfilter;
            _basedef = null;
            _variantof = this;
            _insertrules = new List<IBusinessRuleBase>();
            _updaterules = new List<IBusinessRuleBase>();
            _now = false;
            _isbasic = isbasic;
            _iscanned = iscanned;
        }

        /// <summary>
        /// Copy constructor used by Clone: every setting except the name is taken from the
        /// original, and the rule lists get new List copies. Rules added later to either copy
        /// therefore do not show up in the other. The filter group is cloned so each copy can be
        /// changed on its own.
        /// </summary>
        protected AttributeDefinition(AttributeDefinition original, string newname)
        {
            Meta = original.Meta;
            _name = newname;
            _assettype = original._assettype;
            _attributetype = original._attributetype;
            _isCannedRequired = original._isCannedRequired;
            _isreadonly = original._isreadonly;
            _validvaluesfilter = original._validvaluesfilter;
            _newvalidvaluesfilter = original._newvalidvaluesfilter;
            _quickvaluesfilter = original._quickvaluesfilter;
            _newquickvaluesfilter = original._newquickvaluesfilter;
            _basedef = original._basedef;
            _variantof = original._variantof;
            _defaultrule = original._defaultrule;
            _insertrules = new List<IBusinessRuleBase>(original._insertrules);
            _updaterules = new List<IBusinessRuleBase>(original._updaterules);
            _filter = original._filter == null ? null : (FilterTermGroup)original._filter.Clone();
            _filterText = original._filterText;
            _now = original._now;
            _iscanned = original._iscanned;
            _isDowncast = original._isDowncast;
        }

        /// <summary>
        /// Override constructor: takes the base's settings, moves them onto a new asset type, and
        /// records basedef as Base. Rule lists start empty, VariantOf becomes the new instance, and
        /// the default rule is not copied.
        /// </summary>
        protected AttributeDefinition(AssetType assettype, AttributeDefinition basedef)
        {
            Meta = basedef.Meta;
            _name = basedef._name;
            _assettype = assettype;
            _attributetype = basedef._attributetype;
            _isCannedRequired = basedef._isCannedRequired;
            _isreadonly = basedef._isreadonly;
            _validvaluesfilter = basedef._validvaluesfilter;
            _newvalidvaluesfilter = basedef._newvalidvaluesfilter;
            _quickvaluesfilter = basedef._quickvaluesfilter;
            _newquickvaluesfilter = basedef._newquickvaluesfilter;
            _basedef = basedef;
            _variantof = this;
            _insertrules = new List<IBusinessRuleBase>();
            _updaterules = new List<IBusinessRuleBase>();
            _filter = basedef._filter == null ? null : (FilterTermGroup)basedef._filter.Clone();
            _filterText = basedef._filterText;
            _now = basedef._now;
            _isbasic = basedef._isbasic;
            _iscanned = basedef._iscanned;
            _isDowncast = basedef._isDowncast;
        }

        /// <summary>
        /// Downcast constructor: the name gains the downcast type's token, e.g. "Owner" downcast to
        /// a type with token "Member" becomes "Owner:Member". Base is cleared, and _isDowncast is
        /// always true here.
        /// </summary>
        protected AttributeDefinition(AttributeDefinition originaldef, AssetType downcasttype)
        {
            Meta = originaldef.Meta;
            _name = originaldef._name + ":" + downcasttype.Token;
            _assettype = originaldef._assettype;
            _attributetype = originaldef._attributetype;
            _isCannedRequired = originaldef._isCannedRequired;
            _isreadonly = originaldef._isreadonly;
            _validvaluesfilter = originaldef._validvaluesfilter;
            _newvalidvaluesfilter = originaldef._newvalidvaluesfilter;
            _quickvaluesfilter = originaldef._quickvaluesfilter;
            _newquickvaluesfilter = originaldef._newquickvaluesfilter;
            _basedef = null;
            _variantof = originaldef._variantof;
            _defaultrule = originaldef._defaultrule;
            // The rule lists are the original's own List instances, not copies, so rules added
            // through either definition appear in both.
            _insertrules = originaldef._insertrules;
            _updaterules = originaldef._updaterules;
            _now = originaldef._now;
            _iscanned = originaldef._iscanned;
            _isDowncast = true;
        }

        /// <summary>
        /// Passing _basedef ?? this keeps override chains one level deep. Overriding a root R gives
        /// Base R, and overriding that override again gives Base R, not the first override.
        /// </summary>
        public AttributeDefinition Override(AssetType assettype)
        {
            return (AttributeDefinition)Activator.CreateInstance(GetType(), assettype, _basedef ?? this);
        }

        /// <summary>
        /// The named type must be a subtype of RelatedAssetType, otherwise a MetaException is
        /// thrown. A subclass without the (AttributeDefinition, AssetType) constructor makes
        /// CreateInstance throw MissingMethodException, which is turned into NotSupportedException.
        /// </summary>
        public AttributeDefinition Downcast(string typename)
        {
            AssetType downcasttype = (AssetType)Meta.ResolveName(typename);
            if (!downcasttype.Is(RelatedAssetType)) throw new MetaException(string.Format("Invalid related assettype downcast '{0}:{1}'", Token, downcasttype.Token));
            try
            {
                return (AttributeDefinition)Activator.CreateInstance(GetType(), this, downcasttype);
            }
            catch (MissingMethodException)
            {
                // ThrowNotSupported always throws, so the return that follows is never reached and
                // only satisfies the compiler.
                ThrowNotSupported();
                return null;
            }
        }

        /// <summary>
        /// Works only for subclasses that declare the (AttributeDefinition, string) constructor.
        /// Otherwise the MissingMethodException becomes NotSupportedException naming this method.
        /// </summary>
        public AttributeDefinition Clone(string newname)
        {
            try
            {
                return (AttributeDefinition)Activator.CreateInstance(GetType(), this, newname);
            }
            catch (MissingMethodException)
            {
                ThrowNotSupported();
                return null;
            }
        }

        /// <summary>
        /// A name match alone is not enough: a single-valued attribute also needs an operation with
        /// SupportsSingleValue. If the name matches but that check fails, the loop moves on and
        /// ends in the MetaException.
        /// </summary>
        public AttributeDefinition DeriveAggregate(string subname)
        {
            foreach (IAggregateOperation agg in AggregateOperations)
                if (subname == agg.Name && (IsMultivalue || agg.SupportsSingleValue)) return agg.CreateAttributeDefinition(this);

            throw new MetaException(string.Format("Cannot aggregate attribute '{0}.{1}''", Token, subname));
        }

        /// <summary>
        /// Changes only the flag; the rule lists and default rule follow it only when
        /// SetStandardRules or the IsRequiredByCustomer setter runs afterwards.
        /// </summary>
        public void OverrideIsRequired(bool isrequired)
        {
            _isCannedRequired = isrequired;
        }

        /// <summary>
        /// Like OverrideIsRequired, this does not add or remove the ReadonlyAttributeRule; that
        /// happens only in SetStandardRules.
        /// </summary>
        public void OverrideIsReadOnly(bool isreadonly)
        {
            _isreadonly = isreadonly;
        }

        public void OverrideIsBasic(bool isbasic)
        {
            _isbasic = isbasic;
        }

        /// <summary>
        /// These Override* hooks throw NotSupportedException unless a subclass that supports the
        /// setting overrides them.
        /// </summary>
        public virtual void OverrideCalculation(IAttributeCalculation calculation, AttributeDefinition newbase)
        {
            ThrowNotSupported();
        }

        public void OverrideValidValuesFilter(string filter)
        {
            _validvaluesfilter = filter;
        }

        public virtual void OverrideRelatedAsset(AssetType relatedasset)
        {
            ThrowNotSupported();
        }

        public virtual void OverrideOrderByAttribute(string orderbyname)
        {
            ThrowNotSupported();
        }

        /// <summary>
        /// Unpacks the join's select, table, alias map, alias generator, instigator, moment slice
        /// and identity, and forwards them to the full overload.
        /// </summary>
        protected void ApplyAttributeFilter(AssetJoin relatedjoin)
        {
            ApplyAttributeFilter(relatedjoin.SelectStatement, relatedjoin.MainTable, relatedjoin.Map, relatedjoin.Generate, relatedjoin.Instigator, relatedjoin.JoinMomentSlice, relatedjoin.AssetIdentity);
        }

        /// <summary>
        /// Applies this attribute's filter to the related table. For multivalue attributes the
        /// filter predicate goes straight into the WHERE clause. For single-valued attributes the
        /// filter runs in a separate subselect over the related asset type, which is then
        /// inner-joined on the related key. Related rows that fail the filter drop out without
        /// limiting the rest of the outer query. With no filter, nothing is added.
        /// </summary>
        internal void ApplyAttributeFilter(SelectStatement select, FromClauseWrapper relatedtable, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            if (IsMultivalue)
            {
                Predicate relatedpred = BuildFilterPredicate(select, relatedtable, map, generate, instigator, momentslice, assetIdentity);
                if (relatedpred != null) select.Where(relatedpred);
            }

            else
            {
                AliasGenerator outergenerate = generate;
                // A new alias generator keeps aliases inside the subselect from colliding with or
                // using up the outer generator's names; the join alias itself comes from the outer
                // generator below.
                generate = AliasGenerator.Create();
                SimpleSelectStatement subselect = new SimpleSelectStatement();
                FromClause subtable = RelatedAssetType.EnlistTable(subselect, null, map, generate, momentslice);
                Predicate relatedpred = BuildFilterPredicate(subselect, subtable, map, generate, instigator, momentslice, assetIdentity);
                if (relatedpred != null)
                {
                    subselect.Where(relatedpred);
                    string filterjoinname = Name + "_Filter";
                    // The key pairs the related table's key field with "<Name>_Filter", so each
                    // related table gets this filter join once. IDictionary.Add rejects a
                    // duplicate key, which is why Contains is checked first.
                    object filterjoinkey = new Pair(relatedtable.Key, filterjoinname);
                    if (map.Contains(filterjoinkey)) return; // assume it is already joined
                    map.Add(filterjoinkey, subselect);
                    JoinClause filterjoin = relatedtable.Unwrapped.InnerJoin(subselect, outergenerate.Alias(filterjoinname));
                    SelectColumn subselectkey = subselect.Select(subtable["ID"], generate.Alias("Key"));
                    filterjoin.OnFieldEqual(subselectkey.Alias, relatedtable.Key);
                    // When a moment slice other than the null expression is given and the table
                    // keeps history, the join also matches AuditBegin. This pairs each related row
                    // with the same historical version in the subselect rather than with every
                    // version of that asset.
                    if (momentslice != Expression.Null() && relatedtable.SupportsBracketing)
                    {
                        SelectColumn subselectmoment = subselect.Select(subtable["AuditBegin"], generate.Alias("Moment"));
                        filterjoin.OnFieldEqual(subselectmoment.Alias, relatedtable.Unwrapped["AuditBegin"]);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no filter group was set through Override(FilterTermGroup, string), and
        /// callers skip the WHERE step in that case.
        /// </summary>
        protected Predicate BuildFilterPredicate(SelectStatement selectStatement, FromClauseWrapper relatedtable, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            return _filter == null ? null : _filter.BuildPredicate(selectStatement, relatedtable, map, generate, instigator, momentslice, assetIdentity);
        }

        /// <summary>
        /// Sets the filter group and its source text together, so FilterText always describes the
        /// group in use.
        /// </summary>
        internal void Override(FilterTermGroup filter, string filterText)
        {
            _filter = filter;
            _filterText = filterText;
        }

        internal string FilterText
        {
            get { return _filterText; }
        }

        public IDefaultRule DefaultRule
        {
            get { return _defaultrule; }
            // A second non-null rule throws MetaLoadException, even if it is the same rule.
            // Assigning null is always allowed, which is how SetRequiredAttributeRule clears a
            // required-rule default before a new one can be set.
            set
            {
                if (_defaultrule != null & value != null) throw new MetaLoadException("Multiple DefaultRules defined for AttributeDefinition " + Token);
                _defaultrule = value;
            }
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

        /// <summary>
        /// Syncs the rule lists with the current IsRequired and IsReadOnly flags; subclasses may
        /// add more rules by overriding.
        /// </summary>
        public virtual void SetStandardRules()
        {
            SetRequiredAttributeRule();
            SetReadOnlyAttributeRule();
        }

        /// <summary>
        /// Adds a rule each time it runs while the attribute is read-only, with no check for an
        /// existing one, so repeated calls add duplicates.
        /// </summary>
        private void SetReadOnlyAttributeRule()
        {
            if(IsReadOnly)
            {
                ReadonlyAttributeRule rule = new ReadonlyAttributeRule(Meta, this);
                AddUpdateRule(rule);
            }
        }

        /// <summary>
        /// When required, one new rule instance is added to whichever list lacks any Required* rule
        /// and also becomes the default rule if none is set. In that case the attribute is
        /// registered for backfill on its asset type. When not required, every Required* rule is
        /// removed from both lists, and a Required* default rule is cleared and unregistered. Rules
        /// of other types stay.
        /// </summary>
        private void SetRequiredAttributeRule()
        {
            if (IsRequired)
            {
                // The rule is created even when both lists already hold a Required* rule; it is
                // then used only if the default rule is empty.
                RequiredAttributeRuleBase rule = CreateRequiredAttributeRule();
                // add not already among the required rules
                if (!_insertrules.Any(IsRequiredAttributeRule)) AddInsertRule(rule);
                if (!_updaterules.Any(IsRequiredAttributeRule)) AddUpdateRule(rule);
                if (DefaultRule == null)
                {
                    // RequiredAttributeRule is good enough
                    DefaultRule = rule;
                    AssetType.RegisterBackfillAttributeDefinition(this);
                }
                return;
            }

            // not required, remove Required* rules
            var updateRulesToRemove = _updaterules.Where(IsRequiredAttributeRule).ToList();
            updateRulesToRemove.ForEach(r => _updaterules.Remove(r));

            var insertRulesToRemove = _insertrules.Where(IsRequiredAttributeRule).ToList();
            insertRulesToRemove.ForEach(r => _insertrules.Remove(r));

            if (IsRequiredAttributeRule(DefaultRule))
            {
                DefaultRule = null;
                AssetType.UnRegisterBackfillAttributeDefinition(this);
            }
        }

        /// <summary>
        /// Matches any RequiredAttributeRuleBase subclass, so rules made by an overridden
        /// CreateRequiredAttributeRule are also found and removed.
        /// </summary>
        private bool IsRequiredAttributeRule(IBusinessRuleBase rule)
        {
            return rule is RequiredAttributeRuleBase;
        }

        private bool IsRequiredAttributeRule(IDefaultRule rule)
        {
            return rule is RequiredAttributeRuleBase;
        }

        /// <summary>
        /// Subclasses can return a different required-rule type; SetRequiredAttributeRule uses it
        /// for both rule lists and as the default rule.
        /// </summary>
        protected virtual RequiredAttributeRuleBase CreateRequiredAttributeRule()
        {
            return new RequiredAttributeRule(Meta, this);
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Qualified name built from the asset type token and the attribute name, e.g. asset token
        /// "A" and name "B" give "A.B". ToString, error messages and aggregate aliases all use it.
        /// </summary>
        public string Token
        {
            get
            {
                return AssetType.Token + "." + Name;
            }
        }
        public AttributeDefinition Base
        {
            get { return _basedef; }
        }
        IAttributeDefinition IAttributeDefinition.Base {
          get{
            return this.Base;
          }
        }
        public AssetType AssetType
        {
            get { return _assettype; }
        }
        IAssetType IAttributeDefinition.AssetType {
          get{
            return this.AssetType;
          }
        }

        public AttributeType AttributeType
        {
            get { return _attributetype; }
        }
        public bool IsReadOnly
        {
            get { return _isreadonly; }
        }
        public bool IsCannedRequired
        {
            get { return _isCannedRequired; }
        }

        /// <summary>
        /// True when either the canned definition or the customer requires the attribute; neither
        /// flag can switch off the other.
        /// </summary>
        public bool IsRequired
        {
            get { return _isCannedRequired || _isRequiredByCustomer; }
        }
        public bool IsRequiredByCustomer
        {
            get { return _isRequiredByCustomer; }
            // Rules are rebuilt only when the value actually changes, so setting the same value
            // again does nothing.
            set 
            {
                if (_isRequiredByCustomer != value)
                {
                    _isRequiredByCustomer = value;
                    SetRequiredAttributeRule();
                }
            }
        }
        /// <summary>
        /// Null here; only relation-like subclasses return a type, and Downcast, IsLicensed and
        /// Coerce use it.
        /// </summary>
        public virtual AssetType RelatedAssetType
        {
            get { return null; }
        }
        IAssetType IAttributeDefinition.RelatedAssetType {
          get{
            return this.RelatedAssetType;
          }
        }

        public virtual AttributeDefinition JoinedBy
        {
            get { return null; }
        }
        IAttributeDefinition IAttributeDefinition.LeftDefinition {
          get{
            return this.JoinedBy;
          }
        }
        public virtual bool IsJoinedBy(AttributeDefinition other)
        {
            return false;
        }
        bool IAttributeDefinition.IsJoinedBy(IAttributeDefinition other) {
          return IsJoinedBy((AttributeDefinition)other);
        }
        public virtual AttributeDefinition RelatedAttribute
        {
            get { return null; }
        }
        IAttributeDefinition IAttributeDefinition.RelatedAttribute {
          get{
            return this.RelatedAttribute;
          }
        }

        public virtual AttributeDefinition ReciprocalRelation
        {
            get { return null; }
        }
        IAttributeDefinition IAttributeDefinition.ReciprocalRelation {
          get{
            return this.ReciprocalRelation;
          }
        }

        public string ValidValuesFilter
        {
            get { return _validvaluesfilter; }
        }

        public string NewValidValuesFilter
        {
            get { return _newvalidvaluesfilter; }
        }

        public string QuickValuesFilter
        {
            get { return _quickvaluesfilter; }
        }

        public string NewQuickValuesFilter
        {
            get { return _newquickvaluesfilter; }
        }
        IAttributeDefinition IAttributeDefinition.OrderByAttribute {
          get{
            return this.OrderByAttribute;
          }
        }
        public virtual AttributeDefinition OrderByAttribute
        {
            get { return null; }
        }
        IAttributeDefinition IAttributeDefinition.DisplayByAttribute {
          get{
            return this.DisplayByAttribute;
          }
        }
        public virtual AttributeDefinition DisplayByAttribute
        {
            get { return null; }
        }
        IAttributeDefinition IAttributeDefinition.VariantOf {
          get{
            return this.VariantOf;
          }
        }
        /// <summary>
        /// Settable so loaders can group variants after construction; IsLicensed and IsDowncast
        /// read it.
        /// </summary>
        public AttributeDefinition VariantOf
        {
            get { return _variantof; }
            set { _variantof = value; }
        }

        /// <summary>
        /// Converts a raw value to this attribute's type using its AttributeType and related asset
        /// type.
        /// </summary>
        public object Coerce(object value)
        {
            return AttributeDefinitionCoerce.Coerce(value, AttributeType, RelatedAssetType, Meta);
        }
        private string _displayname;
        /// <summary>
        /// Computed once and cached. A name "X#Y" on asset token "A" gives
        /// AttributeDefinition'XY'A: '#' is dropped and a single quote becomes a double quote.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (_displayname == null) _displayname = string.Format("AttributeDefinition'{0}'{1}", Name.Replace("#", string.Empty).Replace("'", "\""), AssetType.Token);
                return _displayname;
            }
        }
        public bool IsName
        {
            get { return this == AssetType.NameAttribute; }
        }
        public bool IsShortName
        {
            get { return this == AssetType.ShortNameAttribute; }
        }
        public virtual bool IsCustom
        {
            get { return false; }
        }
        private readonly bool _iscanned;
        public bool IsCanned
        {
            get { return _iscanned; }
        }
        private bool? _islicensed;
        /// <summary>
        /// Computed on first read and cached. It is true only when the asset type, the related
        /// type, the base, the variant source, the joining attribute and the related attribute are
        /// all licensed; each missing one counts as licensed. The VariantOf == this test stops a
        /// definition from asking itself.
        /// </summary>
        public bool IsLicensed
        {
            get
            {
                if (!_islicensed.HasValue) _islicensed = AssetType.IsLicensed && (RelatedAssetType == null || RelatedAssetType.IsLicensed) && (Base == null || Base.IsLicensed) && (VariantOf == this || VariantOf.IsLicensed) && (JoinedBy == null || JoinedBy.IsLicensed) && (RelatedAttribute == null || RelatedAttribute.IsLicensed);
                return _islicensed.Value;
            }
        }
        /// <summary>
        /// Only Text and LongText attributes count as searchable unless a subclass overrides this.
        /// </summary>
        public virtual bool IsSearchable
        {
            get
            {
                return AttributeType == AttributeType.LongText || AttributeType == AttributeType.Text;
            }
        }
        public virtual bool IsDistinct
        {
            get { return true; }
        }

        protected static void ThrowNotSupported(string message)
        {
            throw new NotSupportedException(message);
        }

        /// <summary>
        /// Reads the calling method's name from the stack, so the message is "&lt;runtime
        /// type&gt;.&lt;caller&gt; (&lt;Token&gt;)", e.g. for Clone on a type named T it reports
        /// T.Clone.
        /// </summary>
        protected void ThrowNotSupported()
        {
            string MethodName = new System.Diagnostics.StackFrame(1).GetMethod().Name;
            ThrowNotSupported(string.Format("{0}.{1} ({2})", GetType().Name, MethodName, Token));
        }

        /// <summary>
        /// Lets expression-bodied callers throw while appearing to return a value; default(T) is
        /// never reached.
        /// </summary>
        protected T ThrowNotSupported<T>()
        {
            ThrowNotSupported();
            return default(T);
        }

        /// <summary>
        /// Numeric, Date, Rank and LongInt allow every operator. Every other type rejects Less and
        /// Greater but lets the remaining operators through.
        /// </summary>
        protected void InequalityNotSupported(OpType op)
        {
            switch (AttributeType)
            {
                case AttributeType.Numeric:
                case AttributeType.Date:
                case AttributeType.Rank:
                case AttributeType.LongInt: return;

                default:
                    if (IsInequality(op)) ThrowNotSupported();
                    break;
            }
        }

        /// <summary>
        /// Only Text and LongText accept Like; other types throw for Like and pass any other
        /// operator.
        /// </summary>
        protected void LikeNotSupported(OpType op)
        {
            switch (AttributeType)
            {
                case AttributeType.Text:
                case AttributeType.LongText: return;
                default:
                    if (OpType.Like == op) ThrowNotSupported();
                    break;
            }
        }

        protected void InequalityAndLikeNotSupported(OpType op)
        {
            InequalityNotSupported(op);
            LikeNotSupported(op);
        }

        protected static bool IsInequality(OpType op)
        {
            return (OpType.Less == op || OpType.Greater == op);
        }

        /// <summary>
        /// Throws for any operator other than Exists and Like.
        /// </summary>
        protected void ValueComparisonNotSupported(OpType op)
        {
            if (OpType.Exists != op && OpType.Like != op) ThrowNotSupported();
        }

        /// <summary>
        /// Maps the attribute type to the ADO.NET type used for literals. Text and LocalizerTag
        /// share StringFixedLength, Relation and Rank share Int32, and any unmapped type throws
        /// DataException.
        /// </summary>
        protected DbType DbType
        {
            get
            {
                switch (AttributeType)
                {
                    case AttributeType.Boolean: return DbType.Boolean;
                    case AttributeType.Date: return DbType.DateTime;
                    case AttributeType.Duration: return DbType.AnsiStringFixedLength;
                    case AttributeType.LongText: return DbType.String;
                    case AttributeType.Numeric: return DbType.Single;
                    case AttributeType.Text:
                    case AttributeType.LocalizerTag: return DbType.StringFixedLength;
                    case AttributeType.State: return DbType.Byte;
                    case AttributeType.Relation: return DbType.Int32;
                    case AttributeType.Rank: return DbType.Int32;
                    case AttributeType.AssetType: return DbType.AnsiStringFixedLength;
                    case AttributeType.Password: return DbType.Binary;
                    case AttributeType.LongInt: return DbType.Int64;
                    case AttributeType.Guid: return DbType.Guid;
                    case AttributeType.Blob: return DbType.Binary;
                    default: throw new DataException("Unsupported AttributeType " + AttributeType.ToString());
                }
            }
        }

        private bool _isbasic;
        public bool IsBasic
        {
            get { return _isbasic; }
        }

        /// <summary>
        /// Returns the overridden root when this is an override, otherwise this instance.
        /// </summary>
        protected AttributeDefinition BaseMost
        {
            get { return Base ?? this; }
        }

        /// <summary>
        /// By default identifies the attribute by the root definition's token, so an override and
        /// its base produce the same definition literal.
        /// </summary>
        protected virtual string Definition
        {
            get { return BaseMost.Token; }
        }

        private LiteralExpression _definitionExpression;
        /// <summary>
        /// The literal is built once from Definition and reused on later calls.
        /// </summary>
        protected LiteralExpression DefinitionExpression
        {
            get
            {
                if (_definitionExpression == null) _definitionExpression = Expression.Literal(Definition, DbType.AnsiStringFixedLength);
                return _definitionExpression;
            }
        }

        private readonly bool _isDowncast;
        /// <summary>
        /// True only for instances built by the downcast constructor whose related type differs
        /// from their variant's related type.
        /// </summary>
        protected bool IsDowncast
        {
            get { return _isDowncast && VariantOf.RelatedAssetType != RelatedAssetType; }
        }

        /// <summary>
        /// Limits a history table to one moment. The null expression selects current rows, where
        /// AuditEnd is null. A real slice t keeps rows with AuditBegin &lt;= t and either no
        /// AuditEnd or t &lt; AuditEnd, so a row ending exactly at t is excluded. A C# null slice
        /// adds no condition.
        /// </summary>
        protected static void OnMoment(FromClause table, Expression momentslice)
        {
            if (momentslice == Expression.Null()) table.OnFieldIsNull("AuditEnd");
            else if (momentslice != null)
            {
                table.On(Predicate.LessOrEqual(table["AuditBegin"], momentslice));
                table.On(Predicate.Or(Predicate.IsNull(table["AuditEnd"]), Predicate.LessThan(momentslice, table["AuditEnd"])));
            }
        }

        /// <summary>
        /// When an override sits on a different physical type than its base, the base's asset table
        /// holds the column, so that table is enlisted instead.
        /// </summary>
        protected FromClause EnlistBaseTable(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            return Base != null && AssetType.PhysicalType != Base.AssetType ? Base.AssetType.EnlistAssetTable(select, table, map, generate, momentslice) : AssetType.EnlistAssetTable(select, table, map, generate, momentslice);
        }

        /// <summary>
        /// Uses this definition as its own originator.
        /// </summary>
        public SelectedAttribute Enlist(AssetJoin join)
        {
            return Enlist(join, this);
        }

        public virtual SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator)
        {
            ThrowNotSupported();
            return null;
        }

        /// <summary>
        /// Public wrapper over the overridable InternalJoinTo, which throws unless a subclass
        /// supports joins.
        /// </summary>
        public AssetJoin JoinTo(AssetJoin fromjoin)
        {
            return InternalJoinTo(fromjoin);
        }

        protected virtual AssetJoin InternalJoinTo(AssetJoin join)
        {
            ThrowNotSupported();
            return null;
        }

        public SubSelectBuilder CreateSubSelect(SelectBuilder builder, AttributeDefinition originator)
        {
            return CreateSubSelect(builder, originator, false);
        }

        public virtual SubSelectBuilder CreateSubSelect(SelectBuilder builder, AttributeDefinition originator, bool preserveIdentity)
        {
            ThrowNotSupported();
            return null;
        }

        /// <summary>
        /// Reuses the subselect already registered on the builder for this originator. Otherwise it
        /// creates one with preserveIdentity true, applies its suggested order ascending, and
        /// registers it. The order is therefore applied only once per originator.
        /// </summary>
        public SelectBuilder SelectTo(SelectBuilder builder, AttributeDefinition originator)
        {
            SelectBuilder select = builder.GetSubSelect(originator);
            if (select == null)
            {
                select = CreateSubSelect(builder, originator, true);
                if (select.SuggestedOrder != null) select.SelectionStatement.OrderBy(select.SuggestedOrder, Sort.Ascending);
                builder.SetSubSelect(select);
            }
            return select;
        }

        public virtual bool CanOptimizeSelect(AttributeDefinition originator)
        {
            return false;
        }

        public virtual CustomSubSelectBuilder CustomSelectTo(SelectBuilder builder, AttributeDefinition originator)
        {
            ThrowNotSupported();
            return null;
        }

        public virtual void AddCustomSelectedAttribute(CustomSubSelectBuilder selectbuilder, SelectedAttribute originator)
        {
            ThrowNotSupported();
        }

        public virtual AssetJoin CreateMainAssetJoin(SelectStatement statement, FromClause fromtable, CustomSubSelectBuilder builder, IDictionary map, Expression momentslice, Func<Expression> getIdentity)
        {
            ThrowNotSupported();
            return null;
        }

        public SelectBuilder CreateRootOidSelect(Oid rootoid, object momentslice, IDictionary filtercontext, Oid instigator)
        {
            return InternalCreateRootOidSelect(rootoid, momentslice, filtercontext, instigator);
        }

        protected virtual SelectBuilder InternalCreateRootOidSelect(Oid rootoid, object momentslice, IDictionary filtercontext, Oid instigator)
        {
            ThrowNotSupported();
            return null;
        }

        public void SetSelect(SelectBuilder builder)
        {
            SetSelect(builder, this);
        }

        public virtual void SetSelect(SelectBuilder builder, AttributeDefinition originator)
        {
            ThrowNotSupported();
        }

        /// <summary>
        /// Shorthand for an Equal predicate with the given polarity added to the statement's WHERE
        /// clause.
        /// </summary>
        public void SetCondition(bool polarity, object value, SelectStatement statement, AssetJoin join)
        {
            statement.Where(BuildPredicate(OpType.Equal, polarity, value, statement, join));
        }

        public virtual Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join)
        {
            ThrowNotSupported();
            return null;
        }

        /// <summary>
        /// State attributes bypass the generic comparison and use AssetStatePredicateBuilder, which
        /// takes no operator, so op is ignored for them.
        /// </summary>
        protected Predicate InternalBuildPredicate(Expression expression, OpType op, bool polarity, object value)
        {
            return AttributeType != AttributeType.State ? InternalBuildPredicate(expression, op, polarity, value, null) : AssetStatePredicateBuilder.BuildPredicate(expression, polarity, value);
        }

        /// <summary>
        /// List values are checked first, so Exists with a list value falls through to no branch.
        /// An operator with no case in the chosen branch leaves the initial false predicate.
        /// Negative polarity gives the complement, so Less becomes GreaterOrEqual and Greater
        /// becomes LessOrEqual. For example, op Less, polarity false and value 5 yield expression
        /// &gt;= 5.
        /// </summary>
        protected static Predicate InternalBuildPredicate(Expression expression, OpType op, bool polarity, object value, ITransformer toDb)
        {
            var result = Predicate.False();

            if (value.IsList())
            {
                // When a transformer is given, list items are converted lazily through
                // TransformEnumerable as the predicate reads them.
                IEnumerable list = toDb != null ? new TransformEnumerable((IEnumerable)value, toDb) : (IEnumerable)value;
                switch (op)
                {
                    case OpType.Equal:
                        result = polarity ? Predicate.In(expression, list) : Predicate.NotIn(expression, list);
                        break;
                    case OpType.Less:
                        result = polarity ? Predicate.LessThan(expression, list) : Predicate.GreaterOrEqual(expression, list);
                        break;
                    case OpType.Greater:
                        result = polarity ? Predicate.GreaterThan(expression, list) : Predicate.LessOrEqual(expression, list);
                        break;
                }
            }
            else if (OpType.Exists == op) result = polarity ? Predicate.IsNotNull(expression) : Predicate.IsNull(expression);
            else
            {
                // Scalar values are transformed first, e.g. by OidToKey, and then turned into an
                // expression by Expression.Infer.
                var inferred = Expression.Infer(toDb == null ? value : toDb.Transform(value));
                switch (op)
                {
                    case OpType.Equal:
                        result = polarity ? Predicate.Is(expression, inferred) : Predicate.IsNot(expression, inferred);
                        break;
                    case OpType.Less:
                        result = polarity ? Predicate.LessThan(expression, inferred) : Predicate.GreaterOrEqual(expression, inferred);
                        break;
                    case OpType.Greater:
                        result = polarity ? Predicate.GreaterThan(expression, inferred) : Predicate.LessOrEqual(expression, inferred);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Searches go to the base's implementation when this is an override, so overrides search
        /// the same storage as their root.
        /// </summary>
        public void SetFind(string search, SearchBuilder searchBuilder)
        {
            if (Base != null) Base.InternalSetFind(search, searchBuilder);
            else InternalSetFind(search, searchBuilder);
        }

        protected virtual void InternalSetFind(string searchText, SearchBuilder searchBuilder)
        {
            ThrowNotSupported();
        }

        public virtual void SetOrder(Order direction, AssetJoin join)
        {
            ThrowNotSupported();
        }

        /// <summary>
        /// recurse picks the recursive tree hook over the single-level one; both throw unless
        /// overridden.
        /// </summary>
        public SubSelectBuilder TreeBy(SelectBuilder builder, AttributeDefinition originator, bool recurse)
        {
            return recurse ? InternalRecursiveTreeBy(builder, originator) : InternalTreeBy(builder, originator);
        }

        protected virtual SubSelectBuilder InternalTreeBy(SelectBuilder builder, AttributeDefinition originator)
        {
            ThrowNotSupported();
            return null;
        }

        protected virtual SubSelectBuilder InternalRecursiveTreeBy(SelectBuilder builder, AttributeDefinition originator)
        {
            ThrowNotSupported();
            return null;
        }

        public SelectBuilder GroupBy(SelectBuilder builder)
        {
            return InternalGroupBy(builder);
        }

        protected virtual SelectBuilder InternalGroupBy(SelectBuilder builder)
        {
            ThrowNotSupported();
            return null;
        }

        /// <summary>
        /// This and the other Queue*, expression and new-value wrappers below forward to Base's
        /// Internal* hook when Base is set. Overrides on other asset types therefore read and write
        /// the root attribute's storage.
        /// </summary>
        public void QueueUpdate(AssetUpdate update, object value)
        {
            if (Base != null) Base.InternalQueueUpdate(update, value);
            else InternalQueueUpdate(update, value);
        }

        protected virtual void InternalQueueUpdate(AssetUpdate update, object value)
        {
            ThrowNotSupported();
        }

        public void QueueInsert(AssetInsert insert, object value)
        {
            if (Base != null) Base.InternalQueueInsert(insert, value);
            else InternalQueueInsert(insert, value);
        }

        protected virtual void InternalQueueInsert(AssetInsert insert, object value)
        {
            ThrowNotSupported();
        }

        /// <summary>
        /// Unlike the queue wrappers, backfill always runs on this definition, not on Base.
        /// </summary>
        public void BackfillInsert(AssetInsert insert)
        {
            InternalBackfillInsert(insert);
        }

        protected virtual void InternalBackfillInsert(AssetInsert insert)
        {
            ThrowNotSupported();
        }

        public void QueueAddValue(AssetUpdateBase update, object value)
        {
            if (Base != null) Base.InternalQueueAddValue(update, value);
            else InternalQueueAddValue(update, value);
        }

        protected virtual void InternalQueueAddValue(AssetUpdateBase update, object value)
        {
            ThrowNotSupported();
        }

        public void QueueRemoveValue(AssetUpdateBase update, object value)
        {
            if (Base != null) Base.InternalQueueRemoveValue(update, value);
            else InternalQueueRemoveValue(update, value);
        }

        protected virtual void InternalQueueRemoveValue(AssetUpdateBase update, object value)
        {
            ThrowNotSupported();
        }

        public Expression OriginalExpression(AssetUpdateBase update)
        {
            return Base == null ? InternalOriginalExpression(update) : Base.InternalOriginalExpression(update);
        }

        protected virtual Expression InternalOriginalExpression(AssetUpdateBase update)
        {
            ThrowNotSupported();
            return null;
        }

        public Expression FinalExpression(AssetUpdateBase update)
        {
            return Base == null ? InternalFinalExpression(update) : Base.InternalFinalExpression(update);
        }

        protected virtual Expression InternalFinalExpression(AssetUpdateBase update)
        {
            ThrowNotSupported();
            return null;
        }

        public bool HasNewValue(AssetUpdateBase update)
        {
            return Base == null ? InternalHasNewValue(update) : Base.InternalHasNewValue(update);
        }

        protected virtual bool InternalHasNewValue(AssetUpdateBase update)
        {
            ThrowNotSupported();
            return false;
        }

        public void SetNewValue(AssetUpdateBase update, Expression expr)
        {
            if (Base != null) Base.InternalSetNewValue(update, expr);
            else InternalSetNewValue(update, expr);
        }

        protected virtual void InternalSetNewValue(AssetUpdateBase update, Expression expr)
        {
            ThrowNotSupported();
        }

        public virtual Expression GetExpression(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            ThrowNotSupported();
            return null;
        }

        /// <summary>
        /// Rejects single-valued attributes for operations without SupportsSingleValue. It then
        /// gets or builds the rollup subquery, adds an aggregate column to it, and returns that
        /// column read through the rollup join after the operation's Normalize step.
        /// </summary>
        public Expression GetAggregateExpression(SelectStatement select, FromClauseWrapper table, IAggregateOperation aggregation, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            if (!IsMultivalue && !aggregation.SupportsSingleValue) ThrowNotSupported();

            SimpleSelectStatement rollupselect; FromClauseWrapper rollupfromtable; JoinClause rollupjoin;
            GetRollup(select, table, map, generate, instigator, ref momentslice, assetIdentity, out rollupselect, out rollupfromtable, out rollupjoin);
            SelectColumn rollupselectcolumn = SelectRollupColumn(aggregation, map, generate, instigator, momentslice, assetIdentity, rollupselect, rollupfromtable);
            return aggregation.Normalize(rollupjoin[rollupselectcolumn.Alias]);
        }

        /// <summary>
        /// A correlated subquery is needed when the moment slice is a select field, because the
        /// rollup cache key does not include the slice. It is also needed when the grouped subquery
        /// would not be keyed on the requested asset identity.
        /// </summary>
        protected bool CannotUseGroupedSubquery(FromClauseWrapper table, Expression momentSlice, Expression assetIdentity)
        {
            // the momentSlice dependency is not part of the cache key
            return momentSlice.Type == ExpressionType.SelectField || !GroupedSubqueryIncludesAssetIdentity(table, assetIdentity);
        }

        /// <summary>
        /// Defaults come from the filter group: with no filter, neither asset identity nor polarity
        /// reversal is involved.
        /// </summary>
        public virtual bool UsesAssetIdentity { get { return _filter != null && _filter.UsesAssetIdentity; } }
        public virtual bool ReversesPolarity(IDictionary context) { return _filter != null && _filter.ReversesPolarity(context); }
        /// <summary>
        /// The default grouped subquery is keyed on the table key, so it only fits when the
        /// identity is that key.
        /// </summary>
        public virtual bool GroupedSubqueryIncludesAssetIdentity(FromClauseWrapper table, Expression assetIdentity) { return assetIdentity == table.Key; }

        /// <summary>
        /// Builds or reuses the rollup for this attribute on the given table. The cache key leaves
        /// out the aggregation, so several aggregates of one attribute on one table share one
        /// subquery and each only adds a column. A correlated subquery is attached with OUTER
        /// APPLY. Otherwise a grouped, non-correlated subquery is left-joined on its Key column.
        /// momentslice is passed by ref because subquery builders may replace it.
        /// </summary>
        public void GetRollup(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity, out SimpleSelectStatement subquery, out FromClauseWrapper subtable, out JoinClause rollup)
        {
            // The key is an anonymous object, which compares by member values, so a later call
            // with the same table and attribute finds the earlier entry. dynamic is used to read
            // the anonymous members back.
            dynamic rollupkey = BuildRollupCacheKey(table.Unwrapped);
            dynamic rollupVal = map[rollupkey];
            if (rollupVal != null)
            {
                subquery = rollupVal.subquery;
                subtable = rollupVal.subtable;
                rollup = rollupVal.rollup;
            }
            else
            {
                // The alias is based on the key's left attribute token, e.g. "Rollup_A.B" for
                // attribute token "A.B", made unique by the generator.
                string rollupAlias = generate.Alias("Rollup_" + rollupkey.left.Token);

                if (CannotUseGroupedSubquery(table, momentslice, assetIdentity))
                {
                    // create a new correlated subquery derived from select
                    CreateRollupSubquery(select, table, map, generate, instigator, ref momentslice, assetIdentity, out subquery, out subtable);
                    rollup = table.Unwrapped.OuterApply(subquery, rollupAlias);
                }
                else
                {
                    // create the left-hand selection expression, and add any joins to table
                    FromClause.Field joinfrom = GetRollupJoinFrom(select, table, map, generate, momentslice);

                    // see if the select statement can be simplified by avoiding a sub-select
                    KeySet keyset = GetKeyset(table, map);

                    // create a new non-correlated subquery
                    SelectColumn subquerykey = InternalGetGroupedSubquery(keyset, map, generate, instigator, ref momentslice, out subquery, out subtable);

                    // left join the subquery to the rollup select
                    rollup = joinfrom.From.LeftJoin(subquery, rollupAlias);
                    rollup.OnFieldEqual(subquerykey.Alias, joinfrom);
                }

                // Stored as an anonymous object so the cache-hit branch can read subquery,
                // subtable and rollup by name.
                map.Add(rollupkey, new { subquery, subtable, rollup });
            }
        }

        /// <summary>
        /// Subclasses may change left or Attr to share or separate rollups; GetRollup uses left for
        /// the alias.
        /// </summary>
        protected virtual object BuildRollupCacheKey(FromClause table)
        {
            return new { Operation = "Rollup", Table = table, left = this, Attr = this };
        }

        /// <summary>
        /// Builds the correlated subquery first and then lets the subclass remove duplicate rows;
        /// the base distinct step does nothing.
        /// </summary>
        protected virtual void CreateRollupSubquery(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity, out SimpleSelectStatement subquery, out FromClauseWrapper subtable)
        {
            CreateCorrelatedSubquery(select, table, map, generate, instigator, ref momentslice, assetIdentity, out subquery, out subtable);
            MakeCorrelatedSubqueryDistinct(ref subquery, ref subtable, map, generate, momentslice);
        }

        public virtual FromClause.Field GetRollupJoinFrom(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentSlice)
        {
            return table.Key;
        }

        /// <summary>
        /// Returns a keyset only when the helper sees the table as a projection, and null
        /// otherwise, which makes LimitByKeyset skip the limiting join.
        /// </summary>
        private static KeySet GetKeyset(FromClauseWrapper table, IDictionary map)
        {
            SelectBuilder.Helper helper = new SelectBuilder.Helper(map);
            return !helper.IsProjection(table) ? null : helper.GetKeyset(table);
        }

        /// <summary>
        /// The order matters: build the grouped subquery, narrow it to the outer keyset, select its
        /// key column for the outer join, and then remove duplicates. The distinct step may replace
        /// subquery, subtable and the key column, so its returned column is the one to join on.
        /// </summary>
        protected virtual SelectColumn InternalGetGroupedSubquery(KeySet keyset, IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, out SimpleSelectStatement subquery, out FromClauseWrapper subtable)
        {
            // base subqueryselect (the grouped subquery select we do know how to make)
            Expression subquerykeyexpr = CreateGroupedSubquery(map, generate, instigator, ref momentslice, out subquery, out subtable);
            LimitByKeyset(keyset, map, generate, momentslice, subquerykeyexpr, subtable);

            // select the key for the parent statement and outer join
            SelectColumn subquerykey = subquery.Select(subquerykeyexpr, generate.Alias("Key"));

            // subqueries can contain duplicate keys that need to be removed
            return MakeGroupedSubqueryDistinct(ref subquery, ref subtable, map, generate, momentslice, subquerykey);
        }

        /// <summary>
        /// An inner join to the keyset table keeps the grouped subquery to the outer query's keys
        /// instead of grouping every row.
        /// </summary>
        protected void LimitByKeyset(KeySet keyset, IDictionary map, AliasGenerator generate, Expression momentslice, Expression innerIdentity, FromClauseWrapper subtable)
        {
            if (keyset == null) return;

            JoinClause limiter = subtable.Unwrapped.Join(keyset.Table, generate.Alias("_LIMITER"));
            limiter.OnFieldEqual(keyset.Key, innerIdentity);
        }

        public virtual Expression CreateGroupedSubquery(IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, out SimpleSelectStatement subselect, out FromClauseWrapper subtable)
        {
            ThrowNotSupported();
            subselect = null;
            subtable = null;
            return null;
        }

        public virtual SelectColumn MakeGroupedSubqueryDistinct(ref SimpleSelectStatement subselect, ref FromClauseWrapper subtable, IDictionary map, AliasGenerator generate, Expression momentslice, SelectColumn groupKey)
        {
            return groupKey;
        }

        /// <summary>
        /// Aggregates the subtable key, e.g. counting related rows, under an alias made from the
        /// token and operation name such as "A.B.Count".
        /// </summary>
        protected virtual SelectColumn SelectRollupColumn(IAggregateOperation aggregation, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity, SimpleSelectStatement subquery, FromClauseWrapper subtable)
        {
            return subquery.Select(aggregation.Aggregate(subtable.Key), GenerateAlias(aggregation, generate));
        }

        public virtual SelectColumn Select(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            ThrowNotSupported();
            return null;
        }

        public virtual SelectColumn SelectAggregate(SelectStatement select, FromClauseWrapper table, IAggregateOperation aggregation, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            ThrowNotSupported();
            return null;
        }

        /// <summary>
        /// Wraps a plain function as an ad hoc aggregate and selects it with no instigator and no
        /// asset identity; a null function selects the expression unchanged.
        /// </summary>
        public SelectColumn Select(SelectStatement select, FromClause table, IDictionary map, AliasGenerator generate, Expression momentslice, Func<Expression, Expression> aggregation, string aggregationName)
        {
            IAggregateOperation op = new DynamicAggregateOperation(aggregation, aggregationName);
            return SelectAggregate(select, table, op, map, generate, null, momentslice, null);
        }

        public virtual void CreateCorrelatedSubquery(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity, out SimpleSelectStatement subselect, out FromClauseWrapper subtable)
        {
            ThrowNotSupported();
            subselect = null;
            subtable = null;
        }

        public virtual void MakeCorrelatedSubqueryDistinct(ref SimpleSelectStatement subselect, ref FromClauseWrapper subtable, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
        }

        /// <summary>
        /// Default: no subquery, so all outputs are null and false is returned.
        /// </summary>
        public virtual bool CreateSubquery(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity, out SimpleSelectStatement subselect, out FromClauseWrapper subtable, out Expression correlationKey)
        {
            subselect = null;
            subtable = null;
            correlationKey = null;
            return false;
        }

        public virtual FromClauseWrapper JoinTo(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity)
        {
            ThrowNotSupported();
            return null;
        }

        public void SetCondition(bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            select.Where(BuildPredicate(OpType.Equal, polarity, value, select, table, map, generate, instigator, momentslice, assetIdentity));
        }

        public virtual Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            ThrowNotSupported();
            return null;
        }

        public virtual FromClause JoinEffectiveACL(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice)
        {
            ThrowNotSupported();
            return null;
        }

        public virtual void SecureViewable(AssetType assettype, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice)
        {
            ThrowNotSupported();
        }

        protected string GenerateAlias(IAggregateOperation aggregation, AliasGenerator generate)
        {
            return generate.Alias(Token + "." + aggregation.Name);
        }

        /// <summary>
        /// A Moniker is resolved through the update by asset type and key. Any other Oid becomes a
        /// literal of its key using this attribute's DbType.
        /// </summary>
        protected Expression Resolve(Oid oid, AssetUpdateBase update)
        {
            var moniker = oid as Moniker;
            if (moniker != null)
            {
                return update.ResolveAsset(moniker.AssetType, (string)moniker.Key, update.MainAssetType, this);
            }
            return InternalResolve(oid, update);
        }

        protected virtual Expression InternalResolve(Oid oid, AssetUpdateBase update)
        {
            return Expression.Literal(oid.Key, DbType);
        }

        /// <summary>
        /// Reads the current value, through the null moment slice, and requires it to equal the
        /// given name.
        /// </summary>
        public virtual void SetResolve(string name, SelectStatement select, FromClause table, IDictionary map, AliasGenerator generate, Expression instigator, Expression assetIdentity)
        {
            Expression membernameexpr = GetExpression(select, table, map, generate, instigator, Expression.Null(), assetIdentity);
            select.Where(Predicate.Equal(membernameexpr, name));
        }

        public void OverrideNow()
        {
            _now = true;
        }

        /// <summary>
        /// With OverrideNow set, every requested moment is replaced by the null expression, which
        /// OnMoment treats as current rows.
        /// </summary>
        public virtual Expression EffectiveMomentSlice(Expression momentslice)
        {
            return _now ? Expression.Null() : momentslice;
        }

        /// <summary>
        /// Object form for non-expression moment values, returning DB.Null when pinned to now.
        /// </summary>
        protected object EffectiveMomentSlice(object momentslice)
        {
            return _now ? DB.Null : momentslice;
        }

        public override string ToString()
        {
            return Token;
        }

        public virtual SearchBuilder FindRelated(SearchBuilder searchBuilder)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Moment tables are cached per select statement in the shared map, keyed by an anonymous
        /// object that compares by value.
        /// </summary>
        protected static FromClause LookupMomentTable(IDictionary map, SelectStatement selectStatement)
        {
            return map[MakeMomentTableKey(selectStatement)] as FromClause;
        }

        /// <summary>
        /// Overwrites any earlier entry for this statement and returns the table so callers can
        /// save and use it in one expression.
        /// </summary>
        protected static FromClause SaveMomentTable(FromClause moments, IDictionary map, SelectStatement selectStatement)
        {
            map[MakeMomentTableKey(selectStatement)] = moments;
            return moments;
        }

        private static object MakeMomentTableKey(SelectStatement selectStatement)
        {
            return new { Operation = "MomentTable", SelectStatement = selectStatement };
        }

        /// <summary>
        /// Turns query values into database keys: null and DB.Null become DB.Null, expressions and
        /// ints pass through unchanged, and anything else is cast to Oid and its Key is returned.
        /// Any other type throws InvalidCastException.
        /// </summary>
        protected static readonly ITransformer OidToKey = new OidToKeyTransformer();
        class OidToKeyTransformer : ITransformer
        {
            public object Transform(object input)
            {
                return input == null || input == DB.Null ? DB.Null : input is Expression || input is int ? input : ((Oid)input).Key;
            }
        }

        /// <summary>
        /// An aggregate built from a caller-supplied function. ResultType, AggregatedType and
        /// Normalize throw, so only Name, Aggregate, SupportsSingleValue and
        /// CreateAttributeDefinition can be used on it. SupportsSingleValue is always false.
        /// </summary>
        internal class DynamicAggregateOperation : IAggregateOperation
        {
            private readonly string _name;
            public DynamicAggregateOperation(Func<Expression, Expression> aggregation, string name)
            {
                _aggregation = aggregation;
                _name = name;
            }
            public string Name
            {
                get { return _name; }
            }
            public AttributeType ResultType
            {
                get { throw new NotImplementedException(); }
            }
            public AttributeType AggregatedType
            {
                get { throw new NotImplementedException(); }
            }
            public Expression Aggregate(Expression inner)
            {
                return _aggregation == null ? inner : _aggregation(inner);
            }
            public Expression Normalize(Expression inner)
            {
                throw new NotImplementedException();
            }
            public bool SupportsSingleValue
            {
                get { return false; }
            }
            public AttributeDefinition CreateAttributeDefinition(AttributeDefinition lhs)
            {
                return new AggregatedAttributeDefinition(lhs, this);
            }
            private readonly Func<Expression, Expression> _aggregation;
        }
    }
}
