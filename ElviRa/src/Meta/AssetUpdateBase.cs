using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ElviRa.Data;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Parsing;
using ElviRa.Relational;
using ElviRa.Utility.Extensions;
using ElviRa.Meta.Parse;

namespace ElviRa.Meta
{
    /// <summary>
    /// AssetUpdateBase is the superclass of AssetInsert and AssetModification. It is an abstract class that
    /// encapsulates the behaviors common to updating assets.
    /// </summary>
    abstract class AssetUpdateBase : IBatchUpdate, IBusinessRuleContext, IAssignmentRuleContext, IAssetResolverContext
    {
        protected readonly IDictionary _map;
        protected readonly UpdateBuilder _builder;
        protected readonly AssetType _assettype;
        protected readonly AssetType _mainassettype;
        private readonly IDictionary<string, FieldUpdate> _fieldupdates;
        protected readonly IList<IBusinessRuleBase> _rules;
        protected readonly IList<IAttributeDefinition> _changedattributes;
        
        private readonly StatementCollection _newvalueassignments;
        private readonly StatementCollection _prevalidations;
        private readonly StatementCollection _securitychecks;
        private readonly StatementCollection _multimultiupdates;
        private readonly StatementCollection _postvalidations;
        private readonly StatementCollection _preCascadingchanges;
        private readonly StatementCollection _cascadingchanges;

        private IBusinessRuleBase _currentrule;

        public abstract Target Tracked(bool trackMySide, bool trackRelatedSide);

        /// <summary>
        /// AssetUpdateBase objects need the asset ID of the asset that is being modified or inserted. The mechanism 
        /// for generating the asset ID for new assets must be deferred until later in the process and must be provided
        /// by subclasses.
        /// </summary>
        public abstract Expression ID { get; }

        public abstract Oid AssetOid { get; }

        protected abstract void SetValue(AttributeDefinition attribdef, object value);

        protected abstract void RegisterRules(AttributeDefinition attribdef);
        protected abstract void RegisterEventRules(AttributeDefinition attribdef);

        /// <summary>
        /// For asset variants, update objects are are chained. For instance, a Bug isa Workitem isa PrimaryWorkitem. 
        /// Updating a Bug requires in actually making a sequence of updates that start at the root of the variant 
        /// hierarchy (a PrimaryWorkitem at the time of this writing) and progresses to the most specific level
        /// of update (a Bug). A given AssetUpdateBase instance has a reference to the next (or previous) more specific
        /// (or general) base update if one exists. This provides access to that base update.
        /// </summary>
        protected abstract AssetUpdateBase BaseUpdate { get; }

        /// <summary>
        /// Each AssetUpdateBase instance must implement the rendering process to output the SQL statements that 
        /// enact the modification of a three2.OM asset.
        /// </summary>
        public abstract void Render();

        
        public abstract void TrackMe(OutputClause output, Expression id, AssetType assetType);
        public abstract void TrackRelated(OutputClause output, Expression id, AssetType assetType);

        protected AssetUpdateBase(AssetUpdateBase main, UpdateBuilder builder, AssetType assettype, IDictionary map)
        {
            // A chained update for a more general type shares the statement collections,
            // changed-attribute list and main asset type of the most specific update, so every
            // level of the variant chain renders into one set of phases.
            if (main != null)
            {
                _newvalueassignments = main._newvalueassignments;
                _prevalidations = main._prevalidations;
                _securitychecks = main._securitychecks;
                _multimultiupdates = main._multimultiupdates;
                _postvalidations = main._postvalidations;
                _preCascadingchanges = main._preCascadingchanges;
                _cascadingchanges = main._cascadingchanges;
                _mainassettype = main._assettype;
                _changedattributes = main._changedattributes;
            }
            else // Infrequently an asset type will not have any attributes and will therefore guarantee that "main" will be null.
            {
                _newvalueassignments = new StatementCollection();
                _prevalidations = new StatementCollection();
                _securitychecks = new StatementCollection();
                _multimultiupdates = new StatementCollection();
                _postvalidations = new StatementCollection();
                _cascadingchanges = new StatementCollection();
                _preCascadingchanges = new StatementCollection();
                _mainassettype = assettype;
                _changedattributes = new List<IAttributeDefinition>();
            }

            // The map is shared by every level of the chain, while field updates and rules stay
            // per level; a field is stored on the update whose asset type owns it.
            _map = map;
            _builder = builder;
            _assettype = assettype;
            _fieldupdates = new Dictionary<string, FieldUpdate>();
            _rules = new List<IBusinessRuleBase>();
        }


        public IDictionary Map
        {
            get { return _map; }
        }

        public bool HasNativeUpdates
        {
            get
            {
                // True when this level or any more general level has at least one field with a new
                // value; the check walks the whole BaseUpdate chain.
                return FieldUpdates.Any(fu => fu.HasNewValue)
                    || (BaseUpdate != null && BaseUpdate.HasNativeUpdates)
                    ;
            }
        }

        public IEnumerable<IAttributeDefinition> ChangedAttributes
        {
            get { return _changedattributes; }
        }

        public IMetaModel Meta
        {
            get { return _builder.Meta; }
        }

        public Batch Batch
        {
            get { return _builder.Batch; }
        }

        public Target EventLog
        {
            get { return _builder.EventLogTable; }
        }

        public IRankUpdateManager RankManager
        {
            get { return _builder.RankManager; }
        }

        public AliasGenerator Generate
        {
            get { return _builder.Generate; }
        }

        public Variable Audit
        {
            get { return _builder.AuditIDVariable; }
        }

        public Variable LastAudit
        {
            get { return _builder.LastAuditVariable; }
        }

        public Expression ChangedBy
        {
            get { return _builder.ChangedByIDVariable; }
        }
        private Expression ChangeReasonID
        {
            get { return _builder.ReasonID; }
        }
        private Expression ChangeCommentID
        {
            get { return _builder.CommentID; }
        }

        #region IRuleContext Members
        public IAssetType AssetType
        {
            get { return _assettype; }
        }

        public IAssetType MainAssetType
        {
            get { return _mainassettype; }
        }
        #endregion

        protected ICollection<FieldUpdate> FieldUpdates
        {
            get { return _fieldupdates.Values; }
        }

        protected void ProcessRules()
        {
            // Rules of the most general level run first, so more specific levels can see and
            // override what base rules assigned.
            if (BaseUpdate != null)
            {
                BaseUpdate.ProcessRules();
            }

            // Assignment rules run before business rules, and event definitions run last, so
            // checks see the values that assignments produced. The ToList copy lets a rule
            // register further rules in _rules while this pass is running. Resetting _currentrule
            // stops later statements from being tagged with a rule that has finished.
            _rules.Where(rule => rule is IAssignmentRule).Cast<IAssignmentRule>().ToList().ForEach(ProcessRule);
            _currentrule = null;

            _rules.Where(rule => rule is IBusinessRule).Cast<IBusinessRule>().ToList().ForEach(ProcessRule);
            _currentrule = null;

            _rules.Where(rule => rule is IMetaEventDefinition).Cast<IMetaEventDefinition>().ToList().ForEach(ProcessRule);
            _currentrule = null;
        }

        /// <summary>
        /// The cast through IBusinessRuleContext is needed because CTX is open here; it throws
        /// InvalidCastException if this update does not implement the context type the rule
        /// expects.
        /// </summary>
        void ProcessRule<CTX>(IBusinessRule<CTX> rule)
        {
            if (RuleIsLicensed(rule))
            {
                // Set before Process so DebugRuleName can label each statement the rule adds with
                // the rule's name.
                _currentrule = rule;
                rule.Process((CTX)(IBusinessRuleContext)this);
            }
        }

        static bool RuleIsLicensed(IBusinessRuleBase rule)
        {
            // A rule with no name is always treated as licensed; only named rules are checked
            // against the license.
            return string.IsNullOrEmpty(rule.Name) || LicensingSettings.IsLicensed(new LicenseQuery(LicenseDimension.Rule, rule.Name));
        }

        public FieldUpdate GetFieldUpdate(IAssetType assettype, string fieldname)
        {
            return GetFieldUpdate((AssetType) assettype, fieldname);
        }

        public void OnSuccess(Action action)
        {
            _builder.OnSuccess(action);
        }

        /// <summary>
        /// Finds or creates the field update on the level of the chain whose asset type matches
        /// exactly. Returns null when no level matches, and never creates a field on the wrong
        /// level.
        /// </summary>
        public FieldUpdate GetFieldUpdate(AssetType assettype, string fieldname)
        {
            if (assettype != _assettype)
            {
                return BaseUpdate == null ? null : BaseUpdate.GetFieldUpdate(assettype, fieldname);
            }

            FieldUpdate fieldupdate = LookupFieldUpdate(fieldname);

            if (fieldupdate == null)
            {
                fieldupdate = new FieldUpdate(fieldname);
                SaveFieldUpdate(fieldupdate);
            }

            return fieldupdate;
        }

        protected FieldUpdate LookupFieldUpdate(string fieldname)
        {
            FieldUpdate fieldupdate;
            _fieldupdates.TryGetValue(fieldname, out fieldupdate);
            return fieldupdate;
        }

        public FieldUpdate FindFieldUpdate(IAssetType assettype, string fieldname)
        {
            return FindFieldUpdate((AssetType)assettype, fieldname);
        }

        /// <summary>
        /// Like GetFieldUpdate, but it never creates a field update, so a lookup alone does not
        /// make a field count toward HasNativeUpdates.
        /// </summary>
        public FieldUpdate FindFieldUpdate(AssetType assettype, string fieldname)
        {
            // If this is the specific asset type that we're looking for we just check for the 
            // supplied attribute definition (field name). Otherwise for variants we are recursive
            // and just chase the chain, looking for the AssetUpdate that this attribute definition
            // belongs to. Return null if there are no more AssetUpdate objects to search.
            return assettype != _assettype ? BaseUpdate == null ? null : BaseUpdate.FindFieldUpdate(assettype, fieldname) : LookupFieldUpdate(fieldname);
        }

        protected void SaveFieldUpdate(FieldUpdate fieldupdate)
        {
            // Dictionary.Add throws on a duplicate field name, so callers must look up the field
            // before saving it.
            _fieldupdates.Add(fieldupdate.FieldName, fieldupdate);
        }

        public void QueueBlobSave(string tablename, string columnname, Blob blob, Relational.Variable id, Relational.Variable handle)
        {
            _builder.QueueBlobSave(tablename, columnname, blob, id, handle);
        }

        #region IRuleContext Members
        public void AddNewValueAssignment(Relational.Statement statement)
        {
            DebugRuleName(_newvalueassignments);
            _newvalueassignments.Add(statement);
        }

        public void AddPrevalidation(Relational.Statement statement)
        {
            DebugRuleName(_prevalidations);
            _prevalidations.Add(statement);
        }

        public void AddSecurityCheck(Relational.Statement statement)
        {
            DebugRuleName(_securitychecks);
            _securitychecks.Add(statement);
        }

        public void AddMultiMultiUpdate(Relational.Statement statement)
        {
            DebugRuleName(_multimultiupdates);
            _multimultiupdates.Add(statement);
        }

        public void AddPostvalidation(Relational.Statement statement)
        {
            DebugRuleName(_postvalidations);
            _postvalidations.Add(statement);
        }

        public void AddPreCascadingChange(Relational.Statement statement)
        {
            DebugRuleName(_preCascadingchanges);
            _preCascadingchanges.Add(statement);
        }

        public void AddCascadingChange(Relational.Statement statement)
        {
            DebugRuleName(_cascadingchanges);
            _cascadingchanges.Add(statement);
        }

        // Support for building reference graphs through hash of hashes
        // Taking advantage of the AssetType system, which can search
        // topologically through a graph. In many ways much more expressive
        // than just a tree.

        public FromClause EnlistAssetTable(IAssetType iassettype, Relational.SelectStatement select, FromClause table)
        {
            return EnlistAssetTable(iassettype, select, table, false);
        }

        public FromClause EnlistAssetTable(IAssetType iassettype, Relational.SelectStatement select, FromClause table, bool secure)
        {
            var assettype = (AssetType) iassettype;

            FromClause enlisted = assettype.EnlistTable(select, table, Map, Generate, Expression.Null());

            if (secure)
            {
                // The null admin expression means view security is applied even for an
                // administrator.
                assettype.ApplyViewSecurity(select, enlisted, Map, Generate, ChangedBy, Expression.Null() /* never admin, always applies security. */);
            }

            return enlisted;
        }

        // Search for attribute type indexed by its asset type or
        // one of its select asset type ancestors.

        public Expression GetExpression(IAttributeDefinition definition, Relational.SelectStatement select, FromClause from)
        {
            return ((AttributeDefinition) definition)
                .GetExpression(select, (FromClauseWrapper) from, Map, Generate, ChangedBy, Expression.Null(), Expression.Null());
        }

        /// <summary>
        /// Resolved names are cached in the shared map under (asset type, name), so each name is
        /// resolved at most once per builder. Map.Add would throw if the key were present with a
        /// null value.
        /// </summary>
        public Expression ResolveAsset(IAssetType iassettype, string name, IAssetType sourceassettype, IAttributeDefinition sourceattribdef)
        {
            var assettype = (AssetType) iassettype;

            var key = new Pair(assettype, name);
            var oid = (Expression)Map[key];

            if (oid == null)
            {
                oid = assettype.Resolver.Resolve(name, sourceassettype, sourceattribdef, this);
                Map.Add(key, oid);
            }

            return oid;
        }

        public void ResolveAttribute(IAttributeDefinition iattribdef, string name, Relational.SelectStatement select, FromClause table)
        {
            var attribdef = (AttributeDefinition) iattribdef;
            attribdef.SetResolve(name, select, table, Map, Generate, ChangedBy, ID);
        }

        public void SetCondition(IAttributeDefinition iattribdef, bool polarity, object value, Relational.SelectStatement select, FromClause table)
        {
            var attribdef = (AttributeDefinition) iattribdef;
            attribdef.SetCondition(polarity, value, select, (FromClauseWrapper) table, Map, Generate, ChangedBy, Expression.Null(), ID);
        }

        public Predicate BuildPredicate(IAttributeDefinition iattribdef, OpType op, bool polarity, object value, Relational.SelectStatement select, FromClauseWrapper table)
        {
            var attribdef = (AttributeDefinition) iattribdef;
            return attribdef.BuildPredicate(op, polarity, value, select, table, Map, Generate, ChangedBy, Expression.Null(), ID);
        }

        public Predicate BuildPredicate(string filterToken, Relational.SelectStatement select, FromClauseWrapper table)
        {
            AST filter = AttributeTokenParser.ParseFilter2(filterToken);
            var filterTermGroup = new AndFilterTermGroup();
            // Filters are processed against the main, most specific asset type, not the level this
            // update belongs to.
            ElviRa.Meta.AssetType.ProcessFilter(filter, filterTermGroup, _mainassettype);
            return filterTermGroup.BuildPredicate(select, table, Map, Generate, ChangedBy, DB.Null, DB.Null);
        }

        #endregion

        private void DebugRuleName(StatementCollection statements)
        {
            // Adds a comment statement that names the rule in front of each statement a rule
            // contributes. Statements added outside a rule carry no comment.
            if (_currentrule != null)
            {
                statements.Add(new CommentStatement(_currentrule.Name));
            }
        }

        #region Batch Update methods

        /// <summary>
        /// Upon completion of setting the attribute this method registers all business rules and all assignment 
        /// rules that are applicable to the invariant attribute definition so that the behavior of those rules 
        /// gets rendered.
        /// </summary>
        void IBatchUpdate.SetValue(IAttributeDefinition attribdef, object param)
        {
            // Attributes of an asset type this update does not derive from are ignored.
            if (AssetType.Is(attribdef.AssetType))
            {
                var local = Normalize(attribdef);

                // When the asset type is licensed, an unlicensed attribute is dropped, and it is
                // not recorded as changed.
                if (!AssetType.IsLicensed || local.IsLicensed)
                {
                    SetValue(local.VariantOf, param);
                    // The attribute as the caller passed it is recorded, not the normalized one.
                    _changedattributes.Add(attribdef);
                }
            }
        }

        /// <summary>
        /// Upon completion of setting the attribute this method registers all business rules and all assignment 
        /// rules that are applicable to the invariant attribute definition so that the behavior of those rules 
        /// gets rendered.
        /// </summary>
        void IBatchUpdate.SetValues(IAttributeDefinition attribdef, bool clear, ICollection remove, ICollection add)
        {
            if (AssetType.Is(attribdef.AssetType))
            {
                var local = Normalize(attribdef);

                if (!AssetType.IsLicensed || local.IsLicensed)
                {
                    SetValues(local.VariantOf, clear, remove, add);
                    _changedattributes.Add(attribdef);
                }
            }
        }

        private AttributeDefinition Normalize(IAttributeDefinition attribdef)
        {
            // An attribute inherited from a more general type is replaced by this type's
            // definition of the same name, so variant overrides apply.
            if (attribdef.AssetType != AssetType)
            {
                attribdef = AssetType.GetAttributeDefinition(attribdef.Name);
            }

            return (AttributeDefinition) attribdef;
        }

        protected void SetValues(AttributeDefinition attribdef, bool clear, ICollection remove, ICollection add)
        {
            // Clearing is queued as a removal of a null value, and it is queued before the
            // explicit removals and additions.
            if (clear)
            {
                attribdef.QueueRemoveValue(this, null);
            }

            if (remove != null)
            {
                foreach (object obj in remove)
                {
                    attribdef.QueueRemoveValue(this, obj);
                }
            }

            if (add != null)
            {
                foreach (object obj in add)
                {
                    attribdef.QueueAddValue(this, obj);
                }
            }

            RegisterRules(attribdef);
        }

        object IBatchUpdate.OID
        {
            get { return ID; }
        }

        #endregion

        #region Business-Rule Methods

        /// <returns>
        /// A virtual column expression that resolves to the value of the attribute in before the update operation.
        /// </returns>
        public Expression Original(IAttributeDefinition iattribdef)
        {
            var attribdef = (AttributeDefinition) iattribdef;
            return attribdef.OriginalExpression(this);
        }

        /// <returns>
        /// A virtual column expression that resolves to the value of the attribute in after the update operation.
        /// </returns>
        public Expression Final(IAttributeDefinition iattribdef)
        {
            var attribdef = (AttributeDefinition) iattribdef;
            return attribdef.FinalExpression(this);
        }

        /// <returns>
        /// A list expression whose expression values are available after the update operation.
        /// </returns>
        public ListExpression Added(IAttributeDefinition iattribdef)
        {
            // The anonymous-type key compares by value, so repeated calls return the same list.
            // Including the update keeps lists separate per update level that shares this map.
            var key = new {
                              Update = this,

                              // The Added/Removed lists in FieldUpdate are keyed of the base definition.
                              // adding it here to be consistent.
                              AttributeDefinition = (iattribdef.Base ?? iattribdef)};

            var list = (ListExpression) _map[key];
            if (list == null)
            {
                _map.Add(key, list = Expression.List());
            }
            return list;
        }

        /// <returns>
        /// A list expression whose expression values were removed by the update operation.
        /// </returns>
        public ListExpression Removed(IAttributeDefinition iattribdef)
        {
            // This key uses a different property name from the one in Added, so the added and
            // removed lists for the same attribute never collide in the shared map.
            var key = new {
                              RemovedFrom = this,

                              // The Added/Removed lists in FieldUpdate are keyed of the base definition.
                              // adding it here to be consistent.
                              AttributeDefinition = (iattribdef.Base ?? iattribdef)};

            var list = (ListExpression) _map[key];
            if (list == null)
            {
                _map.Add(key, list = Expression.List());
            }
            return list;
        }

        /// <returns>
        /// True if the supplied attribute definition's value is being modified. Will always
        /// return false on insert operations.
        /// </returns>
        public bool HasNewValue(IAttributeDefinition iattribdef)
        {
            var attribdef = (AttributeDefinition) iattribdef;
            return attribdef.HasNewValue(this);
        }

        public void SetNewValue(IAttributeDefinition iattribdef, Expression expr)
        {
            var attribdef = (AttributeDefinition) iattribdef;
            attribdef.SetNewValue(this, expr);

            // Only event rules are registered here, so a value that a rule sets does not bring in
            // that attribute's whole rule set again.
            RegisterEventRules(attribdef);
        }
        #endregion

        /// <summary>
        /// For those assets being updated (as opposed to inserted) we must retrieve the old value so that
        /// update rules have the possibility of updating based on the old value instead of the new value.
        /// </summary>
        protected void RenderGetOldValues(Batch batch)
        {
            // Old values are read level by level, from the most general table to the most
            // specific.
            if (BaseUpdate != null)
            {
                BaseUpdate.RenderGetOldValues(batch);
            }

            var select = new Relational.SimpleSelectStatement();
            FromClause table = _assettype.EnlistTable(select, Map, Generate, Expression.Null());

            if (table != null)
            {
                foreach (FieldUpdate fieldupdate in FieldUpdates)
                {
                    if (fieldupdate.HasOldValue)
                    {
                        select.Assign(fieldupdate.OldValue, table[fieldupdate.FieldName]);
                    }
                }

                // No SELECT is emitted when this level has no field that needs its old value.
                if (select.AssignColumns.Count > 0)
                {
                    table.OnFieldEqual("ID", ID);
                    batch.Statements.Add(select);
                }
            }
        }

        /// <summary>
        /// At this point in the rendering progress everything the update operation knows about gets rendered in 
        /// reverse order. If it's an UPDATE operation it renders old values from the old state of the asset. Then 
        /// it renders the new values about to be set. Finally it renders the actual UPDATE operation.
        /// </summary>
        protected void RenderNewValueAssignments(Batch batch)
        {
            batch.Statements.AddRange(_newvalueassignments);
        }

        protected void RenderPrevalidations(Batch batch)
        {
            batch.Statements.AddRange(_prevalidations);
        }

        protected void RenderSecurityChecks(Batch batch)
        {
            batch.Statements.AddRange(_securitychecks);
        }

        protected void RenderInsertRecord(Batch batch, AssetType concretetype)
        {
            if (BaseUpdate != null)
            {
                BaseUpdate.RenderInsertRecord(batch, concretetype);
            }

            InsertStatement s = _assettype.InsertStatement();

            if (s != null)
            {
                // Every level's row carries the same ID and audit, and it records the concrete
                // type rather than the type of that level.
                s.Insert("ID", ID);
                s.Insert("AuditBegin", Audit);
                s.Insert("AssetType", concretetype.TokenExpression);

                foreach (FieldUpdate fieldupdate in FieldUpdates)
                {
                    if (fieldupdate.HasNewValue)
                    {
                        s.Insert(fieldupdate.FieldName, fieldupdate.NewValue);
                    }
                }

                batch.Statements.Add(s);
            }
        }

        protected void RenderUpdateRecord(Batch batch)
        {
            if (BaseUpdate != null)
            {
                BaseUpdate.RenderUpdateRecord(batch);
            }

            // This test prevents emitting the UpdateStatement if there are no changes, which causes an error 
            if (!FieldUpdates.Any(x => x.HasNewValue))
            {
                return;
            }

            UpdateStatement s = _assettype.UpdateStatement(Tracked(true, false));

            if (s != null)
            {
                var predicate = Predicate.Or();
                
                foreach (var fieldupdate in FieldUpdates)
                {
                    if (fieldupdate.HasNewValue)
                    {
                        s.Update(fieldupdate.FieldName, fieldupdate.NewValue);
                        // Collects "column differs from the new value" terms, so an UPDATE can
                        // skip rows where nothing changes.
                        predicate.Terms.Add(Predicate.IsNot(s[fieldupdate.FieldName], fieldupdate.NewValue));
                    }
                }

                if (s.UpdateColumns.Count > 0)
                {
                    // AuditBegin is only stamped when at least one column really changes.
                    s.Update("AuditBegin", Audit);
                    s.WhereFieldEqual("ID", ID);

                    // When enabled, an UPDATE whose values equal the stored ones affects no row,
                    // so no audit or history is written for it.
                    if(MetaConfiguration.SkipNoopUpdates)
                    {
                        s.Where(predicate);
                    }

                    batch.Statements.Add(s);
                }
            }
        }

        protected void RenderMultiMultiUpdates(Batch batch)
        {
            batch.Statements.AddRange(_multimultiupdates);
        }

        protected void RenderPostvalidations(Batch batch)
        {
            batch.Statements.AddRange(_postvalidations);
        }

        /// <summary>
        /// Updates of several assets should be performed at the end of the batch
        /// for performance and/or locking issues, such as recalculating PrimaryWorkitem.ChildrenPlan[] on 
        /// PrimaryWorkitem.EstimatedEffort update.
        /// </summary>
        protected void RenderPreCascadingChanges(Batch batch)
        {
            batch.Statements.AddRange(_preCascadingchanges);
        }

        protected void RenderCascadingChanges(Batch batch)
        {
            batch.Statements.AddRange(_cascadingchanges);
        }

        protected void RenderTrackAuditStrings(Batch batch)
        {
            // Both the change reason and the comment are recorded for every rendered asset, using
            // the builder's string IDs.
            TrackString("ChangeReason", ChangeReasonID, batch);
            TrackString("ChangeComment", ChangeCommentID, batch);
        }

        private void TrackString(string definition, Expression stringID, Batch batch)
        {
            var proc = new ProcedureStatement("TrackString");
            proc.Parameter(ID);
            proc.Parameter(Expression.Literal(definition, System.Data.DbType.AnsiStringFixedLength));
            proc.Parameter(stringID);
            batch.Statements.Add(proc);
        }

        public UpdateStatement UpdateStatementWithHistoryTracking(string tableName)
        {
            return AssetMaintainHistory.Update(tableName,Tracked(false, true));
        }

        public void TrackUnknownAssetTypeOne(AssetType assetType)
        {
            _builder.TrackUnknownAssetTypeOne(assetType);
        }

        public void TrackUnknownAssetTypeTwo(AssetType assetType)
        {
            _builder.TrackUnknownAssetTypeTwo(assetType);
        }
    }
}
