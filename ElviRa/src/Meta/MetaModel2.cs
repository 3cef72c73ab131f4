/*
 * Builds a runtime meta model from definition assets held in a data store. LoadMeta is the entry
 * point: it fills the model in a fixed order, starting with security bits from an embedded XML
 * resource, then asset types, attribute and relation definitions, security checks, synthetic
 * attributes, overrides, rules, operations, event definitions and primary relations. Each Load*
 * method asks _metaMeta for the asset type that describes one kind of definition and builds a
 * select statement on it at the shared _moment. It selects the listed attributes, runs the query
 * and passes each asset to a per-asset loader. Each loader turns the asset's values into model
 * objects and attaches them to their owning AssetType or to base-class registries. Class names
 * stored in the data are loaded by reflection. Every failure in a per-asset loader is rethrown as
 * a MetaLoadException naming the asset's oid token. AugmentMeta can be called after loading to
 * fill in scope relations.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Resources;
using ElviRa.Data;
using ElviRa.Meta.EventDefinitions;
using ElviRa.Utility.Extensions;

namespace ElviRa.Meta
{
    public class MetaModel2 : MetaModelBase
    {
        /// <summary>
        /// Describes the definition assets themselves (AssetType, AttributeDefinition, Operation,
        /// BaseRule and so on). It supplies both the asset types queried here and the select
        /// statements used to read them, so it must already be usable when LoadMeta runs.
        /// </summary>
        private readonly IMetaModel _metaMeta;
        /// <summary>
        /// Handed unchanged to every GetSelectStatement call, so all queries of one LoadMeta run
        /// are issued with the same moment value.
        /// </summary>
        private readonly object _moment;
        /// <summary>
        /// Number patterns keyed by asset type name. LoadAssetType consults this map first and only
        /// falls back to the stored NumberPattern when the name has no entry.
        /// </summary>
        private readonly IDictionary<string, string> _patterns;

        /// <summary>
        /// Only stores its arguments; the time zone goes to the base class. Nothing is read from a
        /// store until LoadMeta is called.
        /// </summary>
        public MetaModel2(IMetaModel metameta, IDictionary<string, string> patterns, object moment, TimeZoneInfo timeZone) : base(timeZone)
        {
            _metaMeta = metameta;
            _patterns = patterns;
            _moment = moment;
        }

        /// <summary>
        /// The order of these calls is a dependency order. Later loaders look up asset types,
        /// attribute definitions and operations by name, so whatever they name must already be
        /// registered by an earlier step.
        /// </summary>
        public void LoadMeta(IDataStore store)
        {
            // Runs before anything is loaded, so every step below adds into the state ClearMeta
            // leaves.
            ClearMeta();
            // Rights and privileges must be saved before any mask is decoded, because
            // LoadAssetType and LoadMetaOperation pass LookupRight and LookupPrivilege to
            // FromMask.
            LoadMetaBits();
            // Asset types come before every other step, since each per-asset loader resolves its
            // owner with GetAssetType.
            LoadMetaAssetTypes(store);
            // Attribute and relation definitions must exist before overrides, rules, operation
            // validators and event triggers refer to them by name.
            LoadMetaAttributeDefinitions(store);
            LoadMetaUpdateSecurityChecks(store);
            LoadMetaSyntheticAttributeDefinitions(store);
            LoadMetaExecuteSecurityChecks(store);
            // Overrides run after attribute, security-check and synthetic definitions are added,
            // because each override is applied to an attribute named on its owner.
            LoadMetaOverrides(store);
            LoadMetaRules(store);
            // Sits between the default rules loaded just above and the business rules loaded next.
            SetStandardRules();
            LoadMetaBusinessRules(store);
            // Operations must be loaded before event definitions, because an
            // OperationExecutedEventDefinition resolves its trigger with owner.GetOperation.
            LoadMetaOperations(store);
            // Standard event definitions are set before the stored ones are loaded.
            SetStandardEventDefinitions();
            LoadMetaEventDefinitions(store);
            // Last step; it needs only asset types, which by now are all registered.
            LoadMetaPrimaryRelations(store);
        }

        /// <summary>
        /// Reads every PrimaryRelation asset with its two endpoint type names and the relation
        /// text, in whatever order the store returns them, and registers each one.
        /// </summary>
        private void LoadMetaPrimaryRelations(IDataStore store)
        {
            IAssetType pr = _metaMeta.GetAssetType("PrimaryRelation");
            // The names are attribute paths; From.Name and To.Name follow a relation to read the
            // name of the referenced asset type.
            AttributeSelection selection = new AttributeSelection("From.Name,To.Name,Relation", pr);
            ISelectStatement statement = _metaMeta.GetSelectStatement(pr, false, _moment, Oid.Null);
            foreach( IAttributeDefinition attribDef in selection )
            {
                statement.Select(attribDef);
            }
            AssetList results = statement.Execute(store);
            foreach( Asset asset in results )
            {
                LoadMetaPrimaryRelation(asset);
            }
        }

        /// <summary>
        /// Both endpoint names must resolve to asset types loaded by LoadMetaAssetTypes. The
        /// Relation string is passed through to SavePrimaryRelation unchanged.
        /// </summary>
        private void LoadMetaPrimaryRelation(Asset asset)
        {
            try
            {
                AssetType fromAsset = GetAssetType(StringValue(asset, "From.Name"));
                AssetType toAsset = GetAssetType(StringValue(asset, "To.Name"));
                
                SavePrimaryRelation(fromAsset, toAsset, StringValue(asset, "Relation"));
            }
            catch( Exception ex )
            {
                // Every per-asset loader uses this wrapper, so the outer message names only the
                // failing asset's oid token and the original cause stays available as the inner
                // exception.
                throw new MetaLoadException(String.Format("Error loading {0}", asset.Oid.Token), ex);
            }
        }

        /// <summary>
        /// Loads operations for all asset types. Each one has an executor class, an optional
        /// validator attribute and rights and privilege masks.
        /// </summary>
        private void LoadMetaOperations(IDataStore store)
        {
            IAssetType operation = _metaMeta.GetAssetType("Operation");
            AttributeSelection selection = new AttributeSelection("AssetTypeName,Name,Implementation,Validator,ExecuteRights,ExecutePrivileges", operation);
            ISelectStatement statement = _metaMeta.GetSelectStatement(operation, false, _moment, Oid.Null);
            foreach( IAttributeDefinition attribDef in selection )
            {
                statement.Select(attribDef);
            }
            AssetList results = statement.Execute(store);
            foreach( Asset asset in results )
            {
                LoadMetaOperation(asset);
            }
        }

        /// <summary>
        /// Builds an Operation and attaches it to its owning asset type. The executor is created
        /// and bound to this model before the Operation that holds it is constructed.
        /// </summary>
        private void LoadMetaOperation(Asset asset)
        {
            try
            {
                AssetType owner = GetAssetType(StringValue(asset, "AssetTypeName"));
                // Implementation is an assembly-qualified or loadable type name. Type.GetType with
                // throwOnError true throws when the type cannot be found, and CreateInstance needs
                // a public parameterless constructor; either failure is wrapped below.
                IOperationExecutor executor = (IOperationExecutor) Activator.CreateInstance(Type.GetType(StringValue(asset, "Implementation"), true));
                executor.MetaModel=this;
                // The validator is looked up on the owner by the name stored in Validator, so it
                // must be among the attribute definitions already added to that owner, including
                // synthetic and security-check ones.
                AttributeDefinition validator = owner.GetAttributeDefinition(StringValue(asset, "Validator"));
                NamedBitCollection executeRights = new NamedBitCollection();
                Object value = Value(asset, "ExecuteRights");
                // A null ExecuteRights leaves the collection empty. Otherwise the value must be a
                // boxed Int64, because unboxing a value of another numeric type throws
                // InvalidCastException. Each set bit is turned into a named right through
                // LookupRight.
                if( DB.Null!=value )
                {
                    executeRights.FromMask((Int64) value, new BitResolver(LookupRight));
                }
                NamedBitCollection executePrivileges = new NamedBitCollection();
                value = Value(asset, "ExecutePrivileges");
                if( DB.Null!=value )
                {
                    // Same pattern as the rights above, but the bits are resolved against the
                    // privileges saved by LoadMetaBits.
                    executePrivileges.FromMask((Int64) value, new BitResolver(LookupPrivilege));
                }
                Operation operation = new Operation(
                    StringValue(asset, "Name"),
                    owner,
                    executor,
                    validator,
                    executeRights,
                    executePrivileges);
                owner.AddOperation(operation);
            }
            catch( Exception ex )
            {
                throw new MetaLoadException(String.Format("Error loading {0}", asset.Oid.Token), ex);
            }
        }

        /// <summary>
        /// Event definitions are read through their common base asset type. Each row's concrete
        /// type token then picks how LoadMetaEventDefinition wires it up.
        /// </summary>
        private void LoadMetaEventDefinitions(IDataStore store)
        {
            IAssetType eventDefinition = _metaMeta.GetAssetType("EventDefinition");
            AttributeSelection selection = new AttributeSelection("Name,Asset.Name,Trigger", eventDefinition);
            ISelectStatement statement = _metaMeta.GetSelectStatement(eventDefinition, false, _moment, Oid.Null);
            foreach( IAttributeDefinition attribDef in selection )
            {
                statement.Select(attribDef);
            }
            AssetList results = statement.Execute(store);
            foreach( Asset asset in results )
            {
                LoadMetaEventDefinition(asset);
            }
        }

        /// <summary>
        /// The meaning of Trigger depends on the concrete type. It is ignored for AssetCreated,
        /// holds an operation name for OperationExecuted and holds an attribute name for the three
        /// attribute events. Every supported kind is saved and also added to its owner's event
        /// list.
        /// </summary>
        private void LoadMetaEventDefinition(Asset asset)
        {
            try
            {
                AssetType owner = GetAssetType(StringValue(asset, "Asset.Name"));
                String name = StringValue(asset, "Name");
                String trigger = StringValue(asset, "Trigger");
                switch( asset.AssetType.Token )
                {
                case "AssetCreatedEventDefinition": 
                    AssetCreatedEventDefinition createdEventDefinition = new AssetCreatedEventDefinition(
                        name,
                        owner);
                    // A created event is registered as an insert rule on the whole asset type, so
                    // it takes part whenever an asset of that type is inserted.
                    owner.AddInsertRule(createdEventDefinition);
                    SaveEventDefinition(createdEventDefinition);
                    owner.AddEventDefinition(createdEventDefinition);
                    break;
                case "OperationExecutedEventDefinition": 
                    // Looks up the operation by name on the owner, which only works because
                    // LoadMetaOperations has already run in LoadMeta.
                    Operation operation = owner.GetOperation(trigger);
                    OperationExecutedEventDefinition executedEventDefinition = new OperationExecutedEventDefinition(
                        name,
                        operation);
                    operation.AddEventDefinition(executedEventDefinition);
                    SaveEventDefinition(executedEventDefinition);
                    owner.AddEventDefinition(executedEventDefinition);
                    break;
                case "AttributeChangedEventDefinition": 
                    AttributeDefinition changedAttribute = owner.GetAttributeDefinition(trigger);
                    AttributeChangedEventDefinition changedEventDefinition = new AttributeChangedEventDefinition(
                        name,
                        changedAttribute);
                    // Attribute change events are registered for both insert and update on the
                    // triggering attribute, so setting the attribute on a new asset counts as well
                    // as changing it later.
                    changedAttribute.AddInsertRule(changedEventDefinition);
                    changedAttribute.AddUpdateRule(changedEventDefinition);
                    SaveEventDefinition(changedEventDefinition);
                    owner.AddEventDefinition(changedEventDefinition);
                    break;
                case "AttributeAddedEventDefinition": 
                    AttributeDefinition addedAttribute = owner.GetAttributeDefinition(trigger);
                    AttributeAddedEventDefinition addedEventDefinition = new AttributeAddedEventDefinition(
                        name,
                        addedAttribute);
                    // Same wiring as the changed event: the added event is attached to both the
                    // insert and the update rule lists of its attribute.
                    addedAttribute.AddInsertRule(addedEventDefinition);
                    addedAttribute.AddUpdateRule(addedEventDefinition);
                    SaveEventDefinition(addedEventDefinition);
                    owner.AddEventDefinition(addedEventDefinition);
                    break;
                case "AttributeRemovedEventDefinition": 
                    AttributeDefinition removedAttribute = owner.GetAttributeDefinition(trigger);
                    AttributeRemovedEventDefinition removedEventDefinition = new AttributeRemovedEventDefinition(
                        name,
                        removedAttribute);
                    // Same insert-plus-update wiring as the other attribute events.
                    removedAttribute.AddInsertRule(removedEventDefinition);
                    removedAttribute.AddUpdateRule(removedEventDefinition);
                    SaveEventDefinition(removedEventDefinition);
                    owner.AddEventDefinition(removedEventDefinition);
                    break;
                default: 
                    // Any other concrete event type is rejected. Because the call is inside the
                    // try, whatever it throws reaches the caller as a MetaLoadException.
                    ThrowNotSupported();
                    break;
                }
            }
            catch( Exception ex )
            {
                throw new MetaLoadException(String.Format("Error loading {0}", asset.Oid.Token), ex);
            }
        }

        /// <summary>
        /// Business rules are fetched in the asset type's default order, so they are attached to
        /// their targets in that order. The same rule object can end up on several asset types and
        /// attributes.
        /// </summary>
        private void LoadMetaBusinessRules(IDataStore store)
        {
            IAssetType business = _metaMeta.GetAssetType("BusinessRule");
            AttributeSelection selection = new AttributeSelection("Class,Initializer,Name,OnInsert,OnUpdate", business);
            ISelectStatement statement = _metaMeta.GetSelectStatement(business, false, _moment, Oid.Null);
            foreach( IAttributeDefinition attribDef in selection )
            {
                statement.Select(attribDef);
            }
            statement.OrderBy(business.DefaultOrderByAttribute, Order.Ascending);
            AssetList results = statement.Execute(store);
            foreach( Asset asset in results )
            {
                LoadMetaRule(asset);
            }
        }

        private void LoadMetaRules( IDataStore store )
        {
            IAssetType baseRule = _metaMeta.GetAssetType("BaseRule");
            IAssetType _default = _metaMeta.GetAssetType("DefaultRule");
            // Merges the common rule columns of BaseRule with the AttributeDefinition column that
            // only DefaultRule defines, so one query over BaseRule can return everything
            // LoadMetaRule needs for a default rule.
            AttributeSelection selection = AttributeSelection.Merge(new AttributeSelection("Class,Initializer,Name", baseRule),
                new AttributeSelection("AttributeDefinition", _default));
            ISelectStatement statement = _metaMeta.GetSelectStatement(baseRule, false, _moment, Oid.Null);
            foreach( IAttributeDefinition attribDef in selection )
            {
                statement.Select(attribDef);
            }
            // Restricts the query on BaseRule's AssetType attribute to DefaultRule, leaving
            // business rules to LoadMetaBusinessRules.
            statement.Where(true, baseRule.GetAttributeDefinition("AssetType"), _default);
            AssetList results = statement.Execute(store);
            foreach( Asset asset in results )
            {
                LoadMetaRule(asset);
            }
        }

        /// <summary>
        /// Shared by default and business rules. The class is loaded first and instantiated once;
        /// the asset's concrete type token then decides where the rule instance is attached.
        /// </summary>
        private void LoadMetaRule(Asset asset)
        {
            try
            {
                String className = StringValue(asset, "Class");
                String name = StringValue(asset, "Name");
                String initializer = StringValue(asset, "Initializer");
                // With throwOnError true, a Class value that names no loadable type throws here,
                // before the switch, and is wrapped below.
                Type classType = Type.GetType(className, true);
                switch( asset.AssetType.Token )
                {
                case "DefaultRule": 
                    IDefaultRule defaultRule = (IDefaultRule)Activator.CreateInstance(classType);
                    // When Name is null the rule is named after its class's simple name. For
                    // example, a class named Some.Namespace.RequireOwner with no Name gets the
                    // name RequireOwner.
                    defaultRule.Initialize(
                        this,
                        name??classType.Name,
                        initializer);
                    // A default rule belongs to exactly one attribute definition, resolved through
                    // the model-wide lookup. Assigning DefaultRule replaces any earlier default on
                    // that attribute.
                    AttributeDefinition attributeDefinition = GetAttributeDefinition(StringValue(asset, "AttributeDefinition"));
                    attributeDefinition.DefaultRule = defaultRule;
                    break;
                case "BusinessRule": 
                    IBusinessRuleBase businessRule = (IBusinessRuleBase)Activator.CreateInstance(classType);
                    businessRule.Initialize(
                        this,
                        name??classType.Name,
                        initializer);
                    String onInsert = StringValue(asset, "OnInsert");
                    if( onInsert!=null )
                    {
                        // OnInsert is a comma-separated target list. Split does not trim, so "A,
                        // B" yields "A" and " B". Each entry is tried first as an asset type and,
                        // only if no type has that name, resolved as an attribute definition.
                        foreach( String ruleTarget in onInsert.Split(',') )
                        {
                            AssetType targetInsert = LookupAssetType(ruleTarget);
                            if( targetInsert!=null )
                            {
                                // An asset-type target receives the rule for inserts of that whole
                                // type.
                                targetInsert.AddInsertRule(businessRule);
                            }
                            else
                            {
                                // Not an asset type, so the entry must name an attribute
                                // definition; a name that matches neither fails in
                                // GetAttributeDefinition and is wrapped as a MetaLoadException.
                                AttributeDefinition targetInsertAttributeDefinition = GetAttributeDefinition(ruleTarget);
                                targetInsertAttributeDefinition.AddInsertRule(businessRule);
                            }
                        }
                    }
                    String onUpdate = StringValue(asset, "OnUpdate");
                    if( onUpdate!=null )
                    {
                        // Same resolution as OnInsert, but the rule is added to update rule lists.
                        // A rule listed in both columns is attached to both.
                        foreach( String ruleTarget in onUpdate.Split(',') )
                        {
                            AssetType targetUpdate = LookupAssetType(ruleTarget);
                            if( targetUpdate!=null )
                            {
                                targetUpdate.AddUpdateRule(businessRule);
                            }
                            else
                            {
                                AttributeDefinition targetUpdateAttributeDefinition = GetAttributeDefinition(ruleTarget);
                                targetUpdateAttributeDefinition.AddUpdateRule(businessRule);
                            }
                        }
                    }
                    break;
                default: 
                    // Only DefaultRule and BusinessRule are supported; other rule types fail here
                    // and are wrapped.
                    ThrowNotSupported();
                    break;
                }
            }
            catch( Exception ex )
            {
                throw new MetaLoadException(
                    String.Format("Error loading {0}", asset.Oid.Token), ex);
            }
        }

        /// <summary>
        /// Loads per-asset-type overrides of attribute behaviour. Every override column is
        /// optional, and only the ones that hold values are applied.
        /// </summary>
        private void LoadMetaOverrides( IDataStore store )
        {
            IAssetType over = _metaMeta.GetAssetType("Override");
            AttributeSelection selection = new AttributeSelection(
                "Asset.Name,Name,Calculation,Parameter,IsRequired,IsReadOnly,RelatedAssetType.Name,ValidValuesFilter,IsBasic",
                over);
            ISelectStatement statement = _metaMeta.GetSelectStatement(over, false, _moment, Oid.Null);
            foreach( IAttributeDefinition attribDef in selection )
            {
                statement.Select(attribDef);
            }
            AssetList results = statement.Execute(store);
            foreach( Asset asset in results )
            {
                LoadMetaOverride(asset);
            }
        }

        /// <summary>
        /// Each non-null column replaces one aspect of the named attribute on the owning type. They
        /// are applied in this order: required flag, read-only flag, valid-values filter,
        /// calculation, related asset type, basic flag.
        /// </summary>
        private void LoadMetaOverride( Asset asset )
        {
            try
            {
                String name = StringValue(asset, "Name");
                AssetType owner = GetAssetType(StringValue(asset, "Asset.Name"));
                String calculation = StringValue(asset, "Calculation");
                String parameter = StringValue(asset, "Parameter");
                Object isRequired = Value(asset, "IsRequired");
                Object isReadonly = Value(asset, "IsReadOnly");
                String relatedAssetType = StringValue(asset, "RelatedAssetType.Name");
                String validvaluefilter = StringValue(asset, "ValidValuesFilter");
                Object isBasic = Value(asset, "IsBasic");
                // Boolean columns use DB.Null to mean "keep the inherited value", so they are
                // compared against DB.Null before being cast.
                if( isRequired!=DB.Null )
                {
                    owner.OverrideIsRequired(name, (Boolean) isRequired);
                }
                if( isReadonly!=DB.Null )
                {
                    owner.OverrideIsReadOnly(name, (Boolean) isReadonly);
                }
                if( validvaluefilter!=null )
                {
                    owner.OverrideValidValuesFilter(name, validvaluefilter);
                }
                if( calculation!=null )
                {
                    // The calculation class is created by reflection and initialized with this
                    // model, the owner and the optional Parameter before it is installed on the
                    // attribute.
                    Type calculationClass = Type.GetType(calculation, true);
                    IAttributeCalculation attributeCalculation = (IAttributeCalculation)Activator.CreateInstance(calculationClass);
                    attributeCalculation.Initialize(this, owner, parameter);
                    owner.OverrideCalculation(name, attributeCalculation);
                }
                if( relatedAssetType!=null )
                {
                    // The related asset type must be one already loaded, since it is resolved
                    // through GetAssetType.
                    owner.OverrideRelatedAsset(name, GetAssetType(relatedAssetType));
                }
                if( isBasic!=DB.Null )
                {
                    owner.OverrideIsBasic(name, (Boolean) isBasic);
                }
            }
            catch( Exception ex )
            {
                throw new MetaLoadException(String.Format("Error loading {0}", asset.Oid.Token), ex);
            }
        }

        /// <summary>
        /// Update security checks are attribute definitions that carry only a name, an owner and
        /// the basic flag. The AttributeType column is selected but not read by
        /// LoadMetaUpdateSecurityCheck.
        /// </summary>
        private void LoadMetaUpdateSecurityChecks(IDataStore store)
        {
            IAssetType securityCheck = _metaMeta.GetAssetType("UpdateSecurityCheckAttributeDefinition");
            AttributeSelection selection = new AttributeSelection("Name,Asset.Name,AttributeType,IsBasic", securityCheck);
            ISelectStatement statement = _metaMeta.GetSelectStatement(securityCheck, false, _moment, Oid.Null);
            foreach( IAttributeDefinition attribDef in selection )
            {
                statement.Select(attribDef);
            }
            AssetList results = statement.Execute(store);
            foreach( Asset asset in results )
            {
                LoadMetaUpdateSecurityCheck(asset);
            }
        }

        private void LoadMetaUpdateSecurityCheck(Asset asset)
        {
            try
            {
                String name = StringValue(asset, "Name");
                AssetType owner = GetAssetType(StringValue(asset, "Asset.Name"));
                // IsBasic is cast directly, so a row without it fails the cast and surfaces as a
                // MetaLoadException.
                Boolean isBasic = ((Boolean) Value(asset, "IsBasic"));
                AttributeDefinition definition = new UpdateSecurityCheckAttributeDefinition(name, owner, isBasic);
                owner.AddAttributeDefinition(definition);
            }
            catch( Exception ex )
            {
                throw new MetaLoadException(String.Format("Error loading {0}", asset.Oid.Token), ex);
            }
        }

        /// <summary>
        /// Execute security checks share the synthetic attribute loader. They select one extra
        /// column, Operation, which LoadSyntheticAttributeDefinition reads only for this asset
        /// type.
        /// </summary>
        private void LoadMetaExecuteSecurityChecks(IDataStore store)
        {
            IAssetType securityCheck = _metaMeta.GetAssetType("ExecuteSecurityCheckAttributeDefinition");
            AttributeSelection selection = new AttributeSelection(
                "Name,Asset.Name,AttributeType,IsRequired,IsReadOnly,IsCustom,NativeValue,IsBasic,Calculation,Parameter,Operation",
                securityCheck);
            ISelectStatement statement = _metaMeta.GetSelectStatement(securityCheck, false, _moment, Oid.Null);
            foreach( IAttributeDefinition attribDef in selection )
            {
                statement.Select(attribDef);
            }
            AssetList results = statement.Execute(store);
            foreach( Asset asset in results )
            {
                // The concrete type token sends these rows down the
                // ExecuteSecurityCheckAttributeDefinition branch, which also enforces a Boolean
                // result type.
                LoadSyntheticAttributeDefinition(asset);
            }
        }

        /// <summary>
        /// Synthetic attributes are loaded in the asset type's default order and each gets a
        /// calculation object. They run after update security checks and before execute security
        /// checks in LoadMeta.
        /// </summary>
        private void LoadMetaSyntheticAttributeDefinitions(IDataStore store)
        {
            IAssetType synthetic = _metaMeta.GetAssetType("SyntheticAttributeDefinition");
            AttributeSelection selection = new AttributeSelection(
                "Name,Asset.Name,AttributeType,IsRequired,IsReadOnly,IsCustom,NativeValue,IsBasic,Calculation,Parameter",
                synthetic);
            ISelectStatement statement = _metaMeta.GetSelectStatement(synthetic, false, _moment, Oid.Null);
            foreach( IAttributeDefinition attribDef in selection )
            {
                statement.Select(attribDef);
            }
            statement.OrderBy(synthetic.DefaultOrderByAttribute, Order.Ascending);
            AssetList results = statement.Execute(store);
            foreach( Asset asset in results )
            {
                LoadSyntheticAttributeDefinition(asset);
            }
        }

        /// <summary>
        /// Reads simple attributes and relations in one query on the base AttributeDefinition asset
        /// type. The merged selection adds relation-only columns and many-to-many-only columns to
        /// the common ones.
        /// </summary>
        private void LoadMetaAttributeDefinitions(IDataStore store)
        {
            IAssetType simple = _metaMeta.GetAssetType("AttributeDefinition");
            IAssetType relation = _metaMeta.GetAssetType("RelationDefinition");
            IAssetType manyToMany = _metaMeta.GetAssetType("ManyToManyRelationDefinition");
            AttributeSelection selection = AttributeSelection.Merge(
                new AttributeSelection("Name,Asset.Name,AttributeType,IsRequired,IsReadOnly,IsCustom,NativeValue,IsBasic,IsCanned", simple),
                new AttributeSelection("RelatedAssetType.Name,ReverseName,ValidValuesFilter,NewValidValuesFilter,ReverseValidValuesFilter,ReverseNewValidValuesFilter,QuickValuesFilter,ReverseQuickValuesFilter,NewQuickValuesFilter,ReverseNewQuickValuesFilter,ReverseIsBasic", relation),
                new AttributeSelection("IsAssetHistory,ReverseIsAssetHistory,ACLMask,IsActivityStream,ReverseIsActivityStream", manyToMany));
            ISelectStatement statement = _metaMeta.GetSelectStatement(simple, false, _moment, Oid.Null);
            foreach( IAttributeDefinition attribDef in selection )
            {
                statement.Select(attribDef);
            }
            // Limits the query to the nine concrete definition kinds listed here. Other
            // AttributeDefinition subtypes, such as synthetic and security-check definitions, are
            // loaded by their own methods.
            statement.Where(
                true,
                simple.GetAttributeDefinition("AssetType"),
                new Object[]
                {
                    _metaMeta.GetAssetType("SimpleAttributeDefinition"), 
                    _metaMeta.GetAssetType("MultivalueAttributeDefinition"), 
                    _metaMeta.GetAssetType("CredentialsAttributeDefinition"), 
                    _metaMeta.GetAssetType("PrincipalAttributeDefinition"), 
                    _metaMeta.GetAssetType("PasswordAttributeDefinition"), 
                    _metaMeta.GetAssetType("AssetNumberAttributeDefinition"), 
                    _metaMeta.GetAssetType("OneToManyRelationDefinition"), 
                    _metaMeta.GetAssetType("HierarchyRelationDefinition"), 
                    manyToMany
                });
            AssetList results = statement.Execute(store);
            foreach( Asset asset in results )
            {
                // Any row whose type is, or derives from, RelationDefinition is built as a
                // relation; every other row is treated as a plain attribute definition.
                if( asset.AssetType.Is(relation) )
                {
                    LoadMetaRelationDefinition(asset);
                }
                else
                {
                    LoadMetaAttributeDefinition(asset);
                }
            }
        }

        /// <summary>
        /// Builds the attribute definitions for one relation, usually a forward definition on the
        /// owner and, depending on the kind, a reverse definition on the target. Three relation
        /// kinds are handled, and the custom and ACL flags pick the variant within them.
        /// </summary>
        private void LoadMetaRelationDefinition(Asset asset)
        {
            try
            {
                String name = StringValue(asset, "Name");
                AssetType owner = GetAssetType(StringValue(asset, "Asset.Name"));
                AssetType target = GetAssetType(StringValue(asset, "RelatedAssetType.Name"));
                String reverseName = StringValue(asset, "ReverseName");
                String forwardValidValuesFilter = StringValue(asset, "ValidValuesFilter");
                // A relation to a List type (or a type derived from it) with no filter of its own
                // takes the owner's ListValidValuesFilter as its forward filter.
                if( forwardValidValuesFilter == null && target.Is(GetAssetType("List")) )
                {
                    forwardValidValuesFilter = owner.ListValidValuesFilter;
                }
                String reverseValidValuesFilter = StringValue(asset, "ReverseValidValuesFilter");
                String forwardNewValidValuesFilter = StringValue(asset, "NewValidValuesFilter");
                String reverseNewValidValuesFilter = StringValue(asset, "ReverseNewValidValuesFilter");
                String forwardQuickValuesFilter = StringValue(asset, "QuickValuesFilter");
                String reverseQuickValuesFilter = StringValue(asset, "ReverseQuickValuesFilter");
                String forwardNewQuickValuesFilter = StringValue(asset, "NewQuickValuesFilter");
                String reverseNewQuickValuesFilter = StringValue(asset, "ReverseNewQuickValuesFilter");
                // These flags are cast directly and must be present. The reverse-side and optional
                // flags below go through GetBool instead, which maps DB.Null to false.
                Boolean isRequired = (Boolean) Value(asset, "IsRequired");
                Boolean isReadonly = (Boolean) Value(asset, "IsReadOnly");
                Boolean isCustom = (Boolean) Value(asset, "IsCustom");
                Boolean isBasic = (Boolean) Value(asset, "IsBasic");
                Boolean isReverseBasic = GetBool(Value(asset, "ReverseIsBasic"), false);
                Boolean isCanned = (Boolean) Value(asset, "IsCanned");
                switch( asset.AssetType.Token )
                {
                case "OneToManyRelationDefinition": 
                    if( !(isCustom) )
                    {
                        // The key column is named after the relation, e.g. a relation named Owner
                        // uses OwnerID. The reverse MultiRelationDefinition gets the same
                        // identifier, so both directions read the same column.
                        String targetIdentifier = name + "ID";
                        SimpleRelationDefinition definition = new SimpleRelationDefinition(
                            name,
                            owner,
                            target,
                            reverseName,
                            isRequired,
                            isReadonly,
                            forwardValidValuesFilter,
                            forwardNewValidValuesFilter,
                            forwardQuickValuesFilter,
                            forwardNewQuickValuesFilter,
                            targetIdentifier,
                            isBasic);
                        // The forward side is added as a core attribute. The reverse side exists
                        // only when ReverseName is set, and is added to the target type.
                        owner.AddCoreAttributeDefinition(definition);
                        if( reverseName!=null )
                        {
                            AttributeDefinition multiDefinition = new MultiRelationDefinition(
                                reverseName,
                                target,
                                owner,
                                name,
                                reverseValidValuesFilter,
                                reverseNewValidValuesFilter,
                                reverseQuickValuesFilter,
                                reverseNewQuickValuesFilter,
                                targetIdentifier,
                                isReverseBasic);
                            target.AddAttributeDefinition(multiDefinition);
                        }
                    }
                    else
                    {
                        if( reverseName==null )
                        {
                            // Custom one-to-many relations always need a reverse definition, so a
                            // missing name is generated. For an owner token Story and relation
                            // name Sponsor the reverse becomes ReciprocalOf_Story_Sponsor.
                            reverseName = "ReciprocalOf_" + owner.Token + "_" + name;
                        }
                        // Custom relations keep their values in the storage named by the fixed
                        // strings below rather than in a column of the owner.
                        CustomRelationDefinition customDefinition = new CustomRelationDefinition(
                            name,
                            owner,
                            target,
                            reverseName,
                            isReadonly,
                            forwardValidValuesFilter,
                            forwardNewValidValuesFilter,
                            forwardQuickValuesFilter,
                            forwardNewQuickValuesFilter,
                            false,
                            "CustomRelation",
                            "Definition",
                            "PrimaryID",
                            "ForeignID",
                            isBasic,
                            isCanned);
                        owner.AddAttributeDefinition(customDefinition);
                        // Built from the forward definition, so the reverse shares its storage and
                        // settings and only its own name, filters and basic flag differ.
                        CustomRelationDefinition reverseDefinition = new CustomRelationDefinition(
                            reverseName,
                            customDefinition,
                            reverseValidValuesFilter,
                            reverseNewValidValuesFilter,
                            reverseQuickValuesFilter,
                            reverseNewQuickValuesFilter,
                            isReverseBasic);
                        target.AddAttributeDefinition(reverseDefinition);
                    }
                    break;
                case "HierarchyRelationDefinition": 
                    // A hierarchy is a relation of the owner type to itself. For owner token Theme
                    // and name Parent, the parent key is ParentID and the relation id is
                    // ThemeParentHierarchy.
                    String parentIdentifier = name + "ID";
                    String relationId = owner.Token + name + "Hierarchy";
                    LineageHandler handler = new LineageHandler("ID", parentIdentifier, relationId);
                    // One LineageHandler is saved and then shared by all eight definitions below,
                    // so they all read the same lineage.
                    SaveLineageHandler(handler);
                    // The direct parent link is the core attribute; the direct children link below
                    // is named by ReverseName and sits on the same owner type.
                    ParentRelationDefinition baseDefinition = new ParentRelationDefinition(
                        name,
                        owner,
                        reverseName,
                        isRequired,
                        isReadonly,
                        forwardValidValuesFilter,
                        forwardNewValidValuesFilter,
                        forwardQuickValuesFilter,
                        forwardNewQuickValuesFilter,
                        handler,
                        isBasic);
                    owner.AddCoreAttributeDefinition(baseDefinition);
                    ChildrenRelationDefinition unmanagedDefinition = new ChildrenRelationDefinition(
                        reverseName,
                        owner,
                        name,
                        reverseValidValuesFilter,
                        reverseNewValidValuesFilter,
                        reverseQuickValuesFilter,
                        reverseNewQuickValuesFilter,
                        handler,
                        isReverseBasic);
                    owner.AddAttributeDefinition(unmanagedDefinition);
                    // The next six definitions expose derived views of the hierarchy. Each
                    // parents-side view is paired with a children-side view, named from the two
                    // direct definitions, as its reverse. They differ in the boolean flags and the
                    // depth limit, which is Int32.MaxValue for the "down" and "up" sets and 1 for
                    // the "me" pair.
                    AttributeDefinition managedBaseMeandown = new AllParentsRelationDefinition(
                        baseDefinition.MeAndUpName,
                        owner,
                        owner,
                        unmanagedDefinition.MeAndDownName,
                        handler,
                        true,
                        Int32.MaxValue,
                        false);
                    owner.AddAttributeDefinition(managedBaseMeandown);
                    AttributeDefinition managedBaseUpdown = new AllParentsRelationDefinition(
                        baseDefinition.AndUpName,
                        owner,
                        owner,
                        unmanagedDefinition.AndDownName,
                        handler,
                        false,
                        Int32.MaxValue,
                        false);
                    owner.AddAttributeDefinition(managedBaseUpdown);
                    AttributeDefinition managedBaseme = new AllParentsRelationDefinition(
                        baseDefinition.AndMeName,
                        owner,
                        owner,
                        unmanagedDefinition.AndMeName,
                        handler,
                        true,
                        1,
                        false);
                    owner.AddAttributeDefinition(managedBaseme);
                    // Children-side counterparts of the three parents-side views above, with the
                    // reverse pairing swapped.
                    AttributeDefinition managedUnmanagedMeandown = new AllChildrenRelationDefinition(
                        unmanagedDefinition.MeAndDownName,
                        owner,
                        owner,
                        baseDefinition.MeAndUpName,
                        handler,
                        true,
                        Int32.MaxValue,
                        false);
                    owner.AddAttributeDefinition(managedUnmanagedMeandown);
                    AttributeDefinition managedUnmanagedUpdown = new AllChildrenRelationDefinition(
                        unmanagedDefinition.AndDownName,
                        owner,
                        owner,
                        baseDefinition.AndUpName,
                        handler,
                        false,
                        Int32.MaxValue,
                        false);
                    owner.AddAttributeDefinition(managedUnmanagedUpdown);
                    AttributeDefinition managedUnmanagedme = new AllChildrenRelationDefinition(
                        unmanagedDefinition.AndMeName,
                        owner,
                        owner,
                        baseDefinition.AndMeName,
                        handler,
                        true,
                        1,
                        false);
                    owner.AddAttributeDefinition(managedUnmanagedme);
                    break;
                case "ManyToManyRelationDefinition": 
                    // IsAssetHistory must be present; the reverse-history and activity-stream
                    // flags default to false when null. Together, IsCustom and whether ACLMask is
                    // DB.Null choose one of four branches.
                    Boolean isAssetHistory = (Boolean) Value(asset, "IsAssetHistory");
                    Boolean isReverseAssetHistory = GetBool(Value(asset, "ReverseIsAssetHistory"), false);
                    Boolean isActivityStream = GetBool(Value(asset, "IsActivityStream"), false);
                    Boolean isReverseActivityStream = GetBool(Value(asset, "ReverseIsActivityStream"), false);
                    Object aclMask = Value(asset, "ACLMask");
                    if( !(isCustom)
                        && DB.Null==aclMask )
                    {
                        // standard many-to-many
                        String relation = owner.Token + name;
                        // Standard link table naming: for owner token Story and name Owners the
                        // table is StoryOwners. For a relation of a type to itself, suffixes 1 and
                        // 2 keep the two columns apart, so a Member-to-Member relation uses
                        // MemberID1 and MemberID2.
                        String ownerToken = owner.Token;
                        String ownerRelationIdToken = "ID";
                        String ownerSecondary = (owner==target ? "1" : String.Empty);
                        String ownerClause = ownerToken + ownerRelationIdToken + ownerSecondary;
                        String targetClause = target.Token + "ID" + (owner==target ? "2" : String.Empty);
                        MultiMultiRelationDefinition baseDefinition1 = new MultiMultiRelationDefinition(
                            name,
                            owner,
                            target,
                            reverseName,
                            forwardValidValuesFilter,
                            forwardNewValidValuesFilter,
                            forwardQuickValuesFilter,
                            forwardNewQuickValuesFilter,
                            relation,
                            ownerClause,
                            targetClause,
                            isBasic,
                            isAssetHistory,
                            isReverseAssetHistory,
                            isActivityStream,
                            isReverseActivityStream);
                        // The reverse side is created only when a ReverseName is given and is
                        // built from the forward definition.
                        owner.AddAttributeDefinition(baseDefinition1);
                        if( reverseName!=null )
                        {
                            AttributeDefinition target_relation = new MultiMultiRelationDefinition(
                                reverseValidValuesFilter,
                                reverseNewValidValuesFilter,
                                reverseQuickValuesFilter,
                                reverseNewQuickValuesFilter,
                                baseDefinition1,
                                isReverseBasic);
                            target.AddAttributeDefinition(target_relation);
                        }
                    }
                    else if( !(isCustom)
                                   && DB.Null!=aclMask )
                    {
                        // ACL relation
                        String ownerClause = owner.Token + "ID" + (owner==target ? "1" : String.Empty);
                        // ACL relations use the same column naming as the standard case but the
                        // fixed table EffectiveACL, and the mask must be a boxed Int64.
                        String targetClause = target.Token + "ID" + (owner==target ? "2" : String.Empty);
                        ACLRelationDefinition baseDefinition2 = new ACLRelationDefinition(
                            name,
                            owner,
                            target,
                            reverseName,
                            forwardValidValuesFilter,
                            forwardNewValidValuesFilter,
                            forwardQuickValuesFilter,
                            forwardNewQuickValuesFilter,
                            "EffectiveACL",
                            ownerClause,
                            targetClause,
                            (Int64) aclMask,
                            isBasic,
                            isAssetHistory,
                            isReverseAssetHistory,
                            isActivityStream,
                            isReverseActivityStream);
                        owner.AddAttributeDefinition(baseDefinition2);
                        if( reverseName!=null )
                        {
                            AttributeDefinition target_acl = new ACLRelationDefinition(
                                reverseValidValuesFilter,
                                reverseNewValidValuesFilter,
                                reverseQuickValuesFilter,
                                reverseNewQuickValuesFilter,
                                baseDefinition2,
                                isReverseBasic);
                            target.AddAttributeDefinition(target_acl);
                        }
                    }
                    else if( isCustom
                                 && DB.Null==aclMask )
                    {
                        // like OneToMany
                        CustomRelationDefinition definition = new CustomRelationDefinition(
                            name,
                            owner,
                            target,
                            reverseName,
                            false,
                            forwardValidValuesFilter,
                            forwardNewValidValuesFilter,
                            forwardQuickValuesFilter,
                            forwardNewQuickValuesFilter,
                            true,
                            "CustomRelation",
                            "Definition",
                            "PrimaryID",
                            "ForeignID",
                            isBasic,
                            isCanned);
                        // Same storage strings as the custom one-to-many case, with the read-only
                        // argument fixed to false and the preceding flag true; unlike that case,
                        // no reverse name is generated.
                        owner.AddAttributeDefinition(definition);
                        if( reverseName!=null )
                        {
                            CustomRelationDefinition multiDefinition = new CustomRelationDefinition(
                                reverseName,
                                definition,
                                reverseValidValuesFilter,
                                reverseNewValidValuesFilter,
                                reverseQuickValuesFilter,
                                reverseNewQuickValuesFilter,
                                isReverseBasic);
                            target.AddAttributeDefinition(multiDefinition);
                        }
                    }
                    else
                    {
                        // A custom relation that also has an ACL mask is not supported.
                        ThrowNotSupported();
                    }
                    break;
                default: 
                    ThrowNotSupported();
                    break;
                }
            }
            catch( Exception ex )
            {
                throw new MetaLoadException(
                    String.Format("Error loading {0}", asset.Oid.Token), ex);
            }
        }

        /// <summary>
        /// Resolves the attribute on the asset's own concrete type and returns the raw value.
        /// Callers compare it with DB.Null themselves or use StringValue or GetBool.
        /// </summary>
        private static Object Value(Asset asset, String name)
        {
            return asset.GetAttribute(asset.AssetType.GetAttributeDefinition(name)).Value;
        }

        /// <summary>
        /// Turns a DB.Null column into the given default; any other value must already be a boxed
        /// Boolean.
        /// </summary>
        private static Boolean GetBool( Object value, Boolean defaultValue )
        {
            if( DB.Null!=value )
            {
                return ((Boolean) value);
            }
            return defaultValue;
        }

        /// <summary>
        /// Maps DB.Null to a C# null, which lets callers use simple null checks and the ?? operator
        /// on optional text columns. Non-null values must be strings.
        /// </summary>
        private static String StringValue(Asset asset, String name)
        {
            Object value = Value(asset, name);
            if( DB.Null==value )
            {
                return null;
            }
            return (String) value;
        }

        /// <summary>
        /// Used for both synthetic attributes and execute security checks. The calculation object
        /// is always created and initialized before the concrete type is checked.
        /// </summary>
        private void LoadSyntheticAttributeDefinition(Asset asset)
        {
            try
            {
                String name = StringValue(asset, "Name");
                Boolean isBasic = (Boolean) Value(asset, "IsBasic");
                AssetType owner = GetAssetType(StringValue(asset, "Asset.Name"));
                String calculation = StringValue(asset, "Calculation");
                String parameter = StringValue(asset, "Parameter");
                // Calculation is required here: a null name makes Type.GetType throw, and so does
                // a name that cannot be loaded. The failure is wrapped below.
                Type calculationClass = Type.GetType(calculation, true);
                IAttributeCalculation attributeCalculation = (IAttributeCalculation)Activator.CreateInstance(calculationClass);
                attributeCalculation.Initialize(
                    this,
                    owner,
                    parameter);
                switch( asset.AssetType.Token )
                {
                case "SyntheticAttributeDefinition": 
                    AttributeDefinition synthetic = new SyntheticAttributeDefinition(
                        name,
                        owner,
                        attributeCalculation,
                        isBasic);
                    owner.AddAttributeDefinition(synthetic);
                    break;
                case "ExecuteSecurityCheckAttributeDefinition": 
                    // An execute security check must yield a Boolean. For owner Story, name
                    // CanClose and calculation C the message reads "Execution validator
                    // calculation 'C' for 'Story.CanClose' must have Boolean return type". It is
                    // thrown inside the try, so it reaches callers wrapped in a second
                    // MetaLoadException with the asset's token.
                    if( AttributeType.Boolean!=attributeCalculation.ResultType )
                    {
                        throw new MetaLoadException(
                            String.Format("Execution validator calculation '{2}' for '{0}.{1}' must have Boolean return type",
                                owner.Token,
                                name,
                                calculation));
                    }
                    // The Operation column, read only in this branch, names the operation the
                    // check applies to.
                    AttributeDefinition lockDef = new ExecuteSecurityCheckAttributeDefinition(
                        name,
                        owner,
                        StringValue(asset, "Operation"),
                        attributeCalculation,
                        isBasic);
                    owner.AddAttributeDefinition(lockDef);
                    break;
                default: 
                    ThrowNotSupported();
                    break;
                }
            }
            catch( Exception ex )
            {
                throw new MetaLoadException(
                    String.Format("Error loading {0}", asset.Oid.Token), ex);
            }
        }

        /// <summary>
        /// Maps one non-relation definition to a concrete attribute definition class based on its
        /// concrete type token, the parsed AttributeType and the IsCustom and NativeValue flags.
        /// Most definitions are added to the owner as core attributes; custom, Rank and multivalue
        /// ones use AddAttributeDefinition, and the login-related ones are private.
        /// </summary>
        private void LoadMetaAttributeDefinition(Asset asset)
        {
            try
            {
                String name = StringValue(asset, "Name");
                AssetType owner = GetAssetType(StringValue(asset, "Asset.Name"));
                // Enum.Parse is case-sensitive here and throws for a null or unknown type name,
                // which ends up as a MetaLoadException.
                AttributeType type = (AttributeType) Enum.Parse(typeof(AttributeType), StringValue(asset, "AttributeType"));
                Boolean nativeValue = (Boolean) Value(asset, "NativeValue");
                Boolean isRequired = (Boolean) Value(asset, "IsRequired");
                Boolean isReadonly = (Boolean) Value(asset, "IsReadOnly");
                Boolean isCustom = (Boolean) Value(asset, "IsCustom");
                Boolean isBasic = (Boolean) Value(asset, "IsBasic");
                Boolean isCanned = (Boolean) Value(asset, "IsCanned");
                AttributeDefinition definition;
                switch( asset.AssetType.Token )
                {
                case "SimpleAttributeDefinition": 
                    // Custom simple attributes are stored by value type in tables named Custom
                    // plus the type, e.g. Numeric goes to CustomNumeric. Types outside the five
                    // listed are not supported as custom attributes.
                    if( isCustom )
                    {
                        String custom = null;
                        switch( type )
                        {
                        case AttributeType.Boolean: 
                            custom = "CustomBoolean";
                            break;
                        case AttributeType.Numeric: 
                            custom = "CustomNumeric";
                            break;
                        case AttributeType.Date: 
                            custom = "CustomDate";
                            break;
                        case AttributeType.Text: 
                            custom = "CustomText";
                            break;
                        case AttributeType.LongText: 
                            custom = "CustomLongText";
                            break;
                        default: 
                            ThrowNotSupported();
                            break;
                        }
                        // Text and LongText get dedicated classes; the other custom types share
                        // CustomAttributeDefinition with the chosen table.
                        switch( type )
                        {
                        case AttributeType.Text: 
                            definition = new CustomTextAttributeDefinition(
                                name,
                                owner,
                                isReadonly,
                                custom,
                                "Definition",
                                "ID",
                                "Value",
                                isBasic,
                                isCanned);
                            break;
                        case AttributeType.LongText: 
                            definition = new CustomLongTextAttributeDefinition(
                                name,
                                owner,
                                isReadonly,
                                custom,
                                "Definition",
                                "ID",
                                "Value",
                                isBasic,
                                isCanned);
                            break;
                        default: 
                            definition = new CustomAttributeDefinition(
                                name,
                                owner,
                                type,
                                isReadonly,
                                null,
                                null,
                                null,
                                null,
                                custom,
                                "Definition",
                                "ID",
                                "Value",
                                isBasic,
                                isCanned);
                            break;
                        }
                        owner.AddAttributeDefinition(definition);
                    }
                    else
                    {
                        // For built-in attributes the storage name passed to the constructor is
                        // the attribute name itself, except for Password, Rank and the login-based
                        // kinds handled further down.
                        switch( type )
                        {
                        case AttributeType.AssetType: 
                            definition = new TypeAttributeDefinition(
                                name,
                                owner,
                                isRequired,
                                isReadonly,
                                name,
                                isBasic);
                            owner.AddCoreAttributeDefinition(definition);
                            break;
                        case AttributeType.Blob: 
                            definition = new SimpleBlobAttributeDefinition(
                                name,
                                owner,
                                isRequired,
                                isReadonly,
                                name,
                                isBasic);
                            owner.AddCoreAttributeDefinition(definition);
                            break;
                        case AttributeType.LocalizerTag: 
                            // With NativeValue set, a localizer tag is stored as a plain simple
                            // value instead of through SimpleLocalizerTagAttributeDefinition. The
                            // Text case below makes the same choice.
                            if( nativeValue )
                            {
                                definition = new SimpleAttributeDefinition(
                                    name,
                                    owner,
                                    type,
                                    isRequired,
                                    isReadonly,
                                    null,
                                    null,
                                    null,
                                    null,
                                    name,
                                    isBasic);
                            }
                            else
                            {
                                definition = new SimpleLocalizerTagAttributeDefinition(
                                    name,
                                    owner,
                                    name,
                                    isBasic);
                            }
                            owner.AddCoreAttributeDefinition(definition);
                            break;
                        case AttributeType.LongText: 
                            definition = new SimpleLongTextAttributeDefinition(
                                name,
                                owner,
                                isRequired,
                                isReadonly,
                                name,
                                isBasic);
                            owner.AddCoreAttributeDefinition(definition);
                            break;
                        case AttributeType.Rank: 
                            // Ranks live in a shared Rank table keyed by Definition, ID and Order
                            // rather than in an owner column. They are added as ordinary
                            // attributes and also registered for backfill.
                            definition = new RankAttributeDefinition(
                                name,
                                owner,
                                "Rank",
                                "Definition",
                                "ID",
                                "Order",
                                isBasic);
                            owner.AddAttributeDefinition(definition);
                            owner.RegisterBackfillAttributeDefinition(definition);
                            break;
                        case AttributeType.State: 
                            // Only the attribute named exactly AssetState gets the state-specific
                            // class; any other State-typed attribute is a plain simple attribute.
                            if( "AssetState"==name )
                            {
                                definition = new StateAttributeDefinition(
                                    name,
                                    owner,
                                    name,
                                    isBasic);
                            }
                            else
                            {
                                definition = new SimpleAttributeDefinition(
                                    name,
                                    owner,
                                    type,
                                    isRequired,
                                    isReadonly,
                                    null,
                                    null,
                                    null,
                                    null,
                                    name,
                                    isBasic);
                            }
                            owner.AddCoreAttributeDefinition(definition);
                            break;
                        case AttributeType.Text: 
                            if( nativeValue )
                            {
                                definition = new SimpleAttributeDefinition(
                                    name,
                                    owner,
                                    type,
                                    isRequired,
                                    isReadonly,
                                    null,
                                    null,
                                    null,
                                    null,
                                    name,
                                    isBasic);
                            }
                            else
                            {
                                definition = new SimpleTextAttributeDefinition(
                                    name,
                                    owner,
                                    isRequired,
                                    isReadonly,
                                    name,
                                    isBasic);
                            }
                            owner.AddCoreAttributeDefinition(definition);
                            break;
                        case AttributeType.Boolean: 
                        case AttributeType.Numeric: 
                        case AttributeType.Date: 
                        case AttributeType.Duration: 
                        case AttributeType.Opaque: 
                        case AttributeType.LongInt: 
                        case AttributeType.Guid: 
                            definition = new SimpleAttributeDefinition(
                                name,
                                owner,
                                type,
                                isRequired,
                                isReadonly,
                                null,
                                null,
                                null,
                                null,
                                name,
                                isBasic);
                            owner.AddCoreAttributeDefinition(definition);
                            break;
                        case AttributeType.Password: 
                            // The value is kept in a column named after the attribute plus Hash,
                            // e.g. Password is stored in PasswordHash.
                            definition = new HashedAttributeDefinition(
                                name,
                                owner,
                                type,
                                isRequired,
                                isReadonly,
                                null,
                                null,
                                null,
                                null,
                                name + "Hash",
                                isBasic);
                            owner.AddCoreAttributeDefinition(definition);
                            break;
                        default: 
                            ThrowNotSupported();
                            break;
                        }
                    }
                    break;
                case "MultivalueAttributeDefinition": 
                    // Multivalue attributes use a table named owner token plus attribute name,
                    // e.g. StoryTags, with ID and Value columns. Boolean, Guid and LongText are
                    // not in the supported list.
                    switch( type )
                    {
                    case AttributeType.Numeric: 
                    case AttributeType.Date: 
                    case AttributeType.Duration: 
                    case AttributeType.Opaque: 
                    case AttributeType.LongInt: 
                        definition = new MultivalueAttributeDefinition(
                            name,
                            owner,
                            type,
                            isReadonly,
                            isBasic,
                            owner.Token + name,
                            "ID",
                            "Value");
                        owner.AddAttributeDefinition(definition);
                        break;
                    case AttributeType.Text: 
                        // Multivalue text must be native; a custom native one becomes a
                        // CustomTagAttributeDefinition, and non-native text is rejected.
                        if( nativeValue )
                        {
                            if( !(isCustom) )
                            {
                                definition = new MultiValueNativeStringAttributeDefinition(
                                    name,
                                    owner,
                                    type,
                                    isReadonly,
                                    isBasic,
                                    owner.Token + name,
                                    "ID",
                                    "Value");
                            }
                            else
                            {
                                definition = new CustomTagAttributeDefinition(
                                    name,
                                    owner,
                                    type,
                                    isReadonly,
                                    isBasic,
                                    isCanned);
                            }
                            owner.AddAttributeDefinition(definition);
                        }
                        else
                        {
                            ThrowNotSupported();
                        }
                        break;
                    default: 
                        ThrowNotSupported();
                        break;
                    }
                    break;
                case "CredentialsAttributeDefinition": 
                    // Credentials, principal and password definitions all read from Login and are
                    // added as private attribute definitions.
                    definition = new CredentialsAttributeDefinition(
                        name,
                        owner,
                        type,
                        isReadonly,
                        "Login",
                        name,
                        isBasic);
                    owner.AddPrivateAttributeDefinition(definition);
                    break;
                case "PrincipalAttributeDefinition": 
                    definition = new UsernameAttributeDefinition(
                        name,
                        owner,
                        "Login",
                        "Username",
                        isBasic);
                    owner.AddPrivateAttributeDefinition(definition);
                    break;
                case "PasswordAttributeDefinition": 
                    definition = new PasswordAttributeDefinition(
                        name,
                        owner,
                        "Login",
                        "PasswordHash",
                        isBasic);
                    owner.AddPrivateAttributeDefinition(definition);
                    break;
                case "AssetNumberAttributeDefinition": 
                    // The row's own name is ignored; this definition is always called Number and
                    // reads the Number and AssetType columns.
                    definition = new AssetNumberAttributeDefinition(
                        "Number",
                        owner,
                        "Number",
                        "AssetType",
                        isBasic);
                    owner.AddCoreAttributeDefinition(definition);
                    break;
                default: 
                    ThrowNotSupported();
                    break;
                }
            }
            catch( Exception ex )
            {
                throw new MetaLoadException(
                    String.Format("Error loading {0}", asset.Oid.Token), ex);
            }
        }

        /// <summary>
        /// Loads every asset type, then adds the standard attributes to each and finally records
        /// the types that have no subtypes.
        /// </summary>
        private void LoadMetaAssetTypes(IDataStore store)
        {
            IAssetType type = _metaMeta.GetAssetType("AssetType");
            AttributeSelection selection = new AttributeSelection("Name,Base.Name,ShortNameAttribute,Initializer,ViewRights,UpdateRights,UpdatePrivileges,SecurityScopeRelation,NewSecurityScopeRelation,VisibleToInstigator,VisibleToCollaborator,SecureViaRelation,UseViewRightsForUpdate,DefaultOrderByAttribute,DefaultHierarchyAttribute,NameResolutionAttributes,Resolver,NumberPattern,IsCanned,ListValidValuesFilter",
                type);
            ISelectStatement statement = _metaMeta.GetSelectStatement(type, false, _moment, Oid.Null);
            foreach( IAttributeDefinition attribDef in selection )
            {
                statement.Select(attribDef);
            }
            // LoadAssetType finds the base type by name through GetAssetType, so this ordering has
            // to put every base type ahead of the types derived from it.
            statement.OrderBy(type.DefaultOrderByAttribute, Order.Ascending);
            AssetList results = statement.Execute(store);
            foreach( Asset asset in results )
            {
                LoadAssetType(asset);
            }
            // Standard attributes are added only after all types exist, so each type sees the
            // complete set of loaded types.
            foreach( AssetType assetType in _allAssetTypes )
            {
                SetStandardAttributes(assetType);
            }
            foreach( AssetType assetType1 in _allAssetTypes )
            {
                // Types for which HasTypes is false are saved as leaf asset types.
                if( !assetType1.HasTypes )
                {
                    SaveLeafAssetType(assetType1);
                }
            }
        }

        /// <summary>
        /// Must run after LoadMeta, since each info's token is resolved with GetAssetType. For
        /// every info with a scope relation it visits the asset types reached by DoRecursively and
        /// sets the attribute named there as their scope relation.
        /// </summary>
        public void AugmentMeta(IEnumerable<AssetTypeInfo> assetTypeInfos)
        {
            foreach( AssetTypeInfo info in assetTypeInfos )
            {
                AssetType assetType = GetAssetType(info.Token);
                if( info.ScopeRelation != null )
                {
                    assetType.DoRecursively(a =>
                    {
                        // A type that already has a scope relation keeps it, so whichever info
                        // reaches a type first decides its value.
                        if (a.ScopeRelation != null)
                            return;
                        AttributeDefinition scopeRelation = a.GetAttributeDefinition(info.ScopeRelation);
                        a.ScopeRelation = scopeRelation;
                    });
                }
            }
        }

        /// <summary>
        /// Creates one AssetType from its asset, saves it, then attaches an initializer. The base
        /// type is optional. The three masks are decoded into named rights and privileges, and the
        /// variable baseTypeAsset is reused to hold each mask in turn.
        /// </summary>
        private void LoadAssetType(Asset asset)
        {
            try
            {
                AssetType baseType = null;
                Object baseTypeAsset = Value(asset, "Base.Name");
                if( baseTypeAsset!=DB.Null )
                {
                    baseType = GetAssetType((String) baseTypeAsset);
                }
                String name = StringValue(asset, "Name");
                String shortName = StringValue(asset, "ShortNameAttribute");
                String orderBy = StringValue(asset, "DefaultOrderByAttribute");
                String securityScopeRelation = StringValue(asset, "SecurityScopeRelation");
                String newSecurityScopeRelation = StringValue(asset, "NewSecurityScopeRelation");
                String instigatorVisibility = StringValue(asset, "VisibleToInstigator");
                String collaboratorVisibility = StringValue(asset, "VisibleToCollaborator");
                // The value NOT, in any letter case, is replaced by an empty string before it
                // reaches the AssetType.
                if (collaboratorVisibility.EqualsIgnoringCase("NOT")) collaboratorVisibility = string.Empty;
                String secureViaRelation = StringValue(asset, "SecureViaRelation");
                Boolean useViewRightsForUpdate = (Boolean) Value(asset, "UseViewRightsForUpdate");
                NamedBitCollection viewRights = new NamedBitCollection();
                baseTypeAsset = Value(asset, "ViewRights");
                if( DB.Null!=baseTypeAsset )
                {
                    // Rights masks resolve through LookupRight and the update privileges through
                    // LookupPrivilege; a DB.Null mask leaves the collection empty.
                    viewRights.FromMask((Int64) baseTypeAsset, new BitResolver(LookupRight));
                }
                NamedBitCollection updateRights = new NamedBitCollection();
                baseTypeAsset = Value(asset, "UpdateRights");
                if( DB.Null!=baseTypeAsset )
                {
                    updateRights.FromMask((Int64) baseTypeAsset, new BitResolver(LookupRight));
                }
                NamedBitCollection updatePrivileges = new NamedBitCollection();
                baseTypeAsset = Value(asset, "UpdatePrivileges");
                if( DB.Null!=baseTypeAsset )
                {
                    updatePrivileges.FromMask((Int64) baseTypeAsset, new BitResolver(LookupPrivilege));
                }
                String hierarchy = StringValue(asset, "DefaultHierarchyAttribute");
                String[] resolves = null;
                String resolvesText = StringValue(asset, "NameResolutionAttributes");
                if( resolvesText!=null )
                {
                    // NameResolutionAttributes is a comma-separated list, split without trimming;
                    // a null value leaves resolves null.
                    resolves = resolvesText.Split(',');
                }
                String resolver = StringValue(asset, "Resolver");
                String numberPattern;
                // A configured pattern wins. For example, if _patterns maps this type's name to
                // some pattern, that pattern is used even when NumberPattern holds a different
                // one.
                if( !_patterns.TryGetValue(name, out numberPattern) )
                {
                    numberPattern = StringValue(asset, "NumberPattern");
                }
                Boolean isCanned = (Boolean) Value(asset, "IsCanned");
                String sortListAt = StringValue(asset, "ListValidValuesFilter");
                AssetType assetType = new AssetType(
                    name,
                    baseType,
                    shortName,
                    orderBy,
                    securityScopeRelation,
                    newSecurityScopeRelation,
                    instigatorVisibility,
                    collaboratorVisibility,
                    secureViaRelation,
                    useViewRightsForUpdate,
                    hierarchy,
                    resolves,
                    resolver,
                    numberPattern,
                    name,
                    viewRights,
                    updateRights,
                    updatePrivileges,
                    isCanned,
                    sortListAt,
                    _nameMap,
                    this);
                // The type is saved before the initializer is chosen, so it is registered even if
                // the initializer class later fails to load.
                SaveAssetType(assetType);
                IAssetInitializer initializer = null;
                String initializerClass = StringValue(asset, "Initializer");
                // An explicit Initializer class takes precedence. Otherwise a derived type reuses
                // its base type's initializer, and a root type without one gets none.
                if( initializerClass!=null )
                {
                    initializer = (IAssetInitializer) Activator.CreateInstance(Type.GetType(initializerClass, true));
                }
                else if (baseType != null)
                {
                                      initializer = GetInitializer(baseType);
                }
                if( initializer!=null )
                {
                    SaveInitializer(assetType, initializer);
                }
            }
            catch( Exception ex )
            {
                throw new MetaLoadException(String.Format("Error loading {0}", asset.Oid.Token), ex);
            }
        }

        /// <summary>
        /// Reads the SecurityBits.xml resource located through this object's type and saves every
        /// right and every privilege as a named bit. The later mask decoding depends on these bits.
        /// </summary>
        private void LoadMetaBits()
        {
            MetaDataSet dataset = new MetaDataSet();
            // The using block disposes the stream once LoadData has read it; the rows stay in the
            // dataset.
            using(Stream reader = ResourceLoader.LoadClassStream("SecurityBits.xml", GetType()))
            {
                dataset.LoadData(reader, XmlReadMode.Auto);
            }
            foreach( MetaDataSet.RightRow right in dataset.Right )
            {
                SaveRight(new NamedBit(right.Name, right.Bit));
            }
            foreach( MetaDataSet.PrivilegeRow priv in dataset.Privilege )
            {
                SavePrivilege(new NamedBit(priv.Name, priv.Bit));
            }
        }
    }
}
#pragma warning restore 1591
