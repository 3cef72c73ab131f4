/*
 * Models a many-to-many relation whose pairs live in a middle table, where KeyColumn holds the
 * owning asset's ID and OtherKeyColumn holds the related asset's ID. Reads join the owner's key to
 * KeyColumn, narrow middle rows by moment through QualifyMiddleJoin, and then join or wrap the
 * related side. Writes collect values in the update's Added and Removed lists, and each list
 * registers its bulk statement in update.Map, so later queue calls for that list add no second
 * statement. Inserts stamp AuditBegin and skip pairs that already have a row; removals stamp
 * AuditEnd on rows still open. The activity-stream flags add audit rules that compare the
 * relation's original and final sets.
 */
using System;
using System.Collections;
using System.Data;
using ElviRa.Meta.Rules;
using ElviRa.Relational;

namespace ElviRa.Meta {
    /// <summary>
    /// Each instance describes one direction of the relation; the fifth constructor builds the
    /// opposite direction over the same middle table.
    /// </summary>
    internal class MultiMultiRelationDefinition : AttributeDefinition {
        /// <summary>
        /// Related side of the relation; the downcast constructor replaces it with the narrower
        /// type.
        /// </summary>
        private readonly AssetType _otherAssetType;
        /// <summary>
        /// Name of the matching attribute on the related type, or null when there is none.
        /// </summary>
        private readonly string _reciprocalName;
        /// <summary>
        /// When set, rows written by the bulk statements are reported to the update's owner-side
        /// tracking through TrackMe.
        /// </summary>
        private readonly bool _isAssetHistory;
        /// <summary>
        /// When set, rows written are reported to related-side tracking through TrackRelated.
        /// </summary>
        private readonly bool _isAssetHistory2;
        /// <summary>
        /// Adds the default and conditional multi-multi audit rules to both insert and update.
        /// </summary>
        private readonly bool _isActivityStream;
        /// <summary>
        /// Adds the reverse-history audit rule for the related side.
        /// </summary>
        private readonly bool _isActivityStream2;

        /// <summary>
        /// Middle table that stores one row per owner/related pair, with AuditBegin and AuditEnd
        /// bounding each row's life.
        /// </summary>
        protected readonly string Table;
        protected readonly string KeyColumn;
        protected readonly string OtherKeyColumn;

        public MultiMultiRelationDefinition(string name, AssetType assetType, AssetType otherAssetType, string reciprocalName, string validValuesFilter, string newValidvaluesFilter,
            string quickValuesFilter, string newQuickValuesFilter, string table, string keyColumn, string otherKeyColumn, bool isBasic,
            bool isAssetHistory, bool isAssetHistory2, bool isActivityStream, bool isActivityStream2)
            : base(name, assetType, AttributeType.Relation, false, false, validValuesFilter, newValidvaluesFilter, quickValuesFilter,
            newQuickValuesFilter, isBasic, true) {
            // Each constructor copies all nine fields because they are readonly and the base class
            // does not hold them.
            _otherAssetType = otherAssetType;
            _reciprocalName = reciprocalName;
            _isAssetHistory = isAssetHistory;
            _isAssetHistory2 = isAssetHistory2;
            _isActivityStream = isActivityStream;
            _isActivityStream2 = isActivityStream2;

            Table = table;
            KeyColumn = keyColumn;
            OtherKeyColumn = otherKeyColumn;
        }

        /// <summary>
        /// Copies every setting and changes only the name given to the base.
        /// </summary>
        public MultiMultiRelationDefinition(MultiMultiRelationDefinition original, string newname)
            : base(original, newname) {
            _otherAssetType = original._otherAssetType;
            _reciprocalName = original._reciprocalName;
            _isAssetHistory = original._isAssetHistory;
            _isAssetHistory2 = original._isAssetHistory2;
            _isActivityStream = original._isActivityStream;
            _isActivityStream2 = original._isActivityStream2;

            Table = original.Table;
            KeyColumn = original.KeyColumn;
            OtherKeyColumn = original.OtherKeyColumn;
        }

        /// <summary>
        /// Copies the relation settings from baseDef while the base constructor attaches the copy
        /// to assettype.
        /// </summary>
        public MultiMultiRelationDefinition(AssetType assettype, MultiMultiRelationDefinition baseDef)
            : base(assettype, baseDef) {
            _otherAssetType = baseDef._otherAssetType;
            _reciprocalName = baseDef._reciprocalName;
            _isAssetHistory = baseDef._isAssetHistory;
            _isAssetHistory2 = baseDef._isAssetHistory2;
            _isActivityStream = baseDef._isActivityStream;
            _isActivityStream2 = baseDef._isActivityStream2;

            Table = baseDef.Table;
            KeyColumn = baseDef.KeyColumn;
            OtherKeyColumn = baseDef.OtherKeyColumn;
        }

        public MultiMultiRelationDefinition(MultiMultiRelationDefinition originaldef, AssetType downcasttype)
            : base(originaldef, downcasttype) {
            // The related type becomes downcasttype; table, columns and flags stay as in the
            // original.
            _otherAssetType = downcasttype;
            _reciprocalName = originaldef._reciprocalName;
            _isAssetHistory = originaldef._isAssetHistory;
            _isAssetHistory2 = originaldef._isAssetHistory2;
            _isActivityStream = originaldef._isActivityStream;
            _isActivityStream2 = originaldef._isActivityStream2;

            Table = originaldef.Table;
            KeyColumn = originaldef.KeyColumn;
            OtherKeyColumn = originaldef.OtherKeyColumn;
        }

        /// <summary>
        /// Swaps both ends: the owner becomes reciprocal's related type, the columns trade places,
        /// and each paired flag trades with its partner. Example: reciprocal with KeyColumn "A",
        /// OtherKeyColumn "B" and _isAssetHistory true yields KeyColumn "B", OtherKeyColumn "A" and
        /// _isAssetHistory2 true.
        /// </summary>
        public MultiMultiRelationDefinition(string validvaluesfilter, string newvalidvaluesfilter,
            string quickvaluesfilter, string newquickvaluesfilter, MultiMultiRelationDefinition reciprocal,
            bool isbasic)
            : this(
                reciprocal._reciprocalName, reciprocal._otherAssetType, reciprocal.AssetType, reciprocal.Name,
                validvaluesfilter, newvalidvaluesfilter, quickvaluesfilter, newquickvaluesfilter, reciprocal.Table,
                reciprocal.OtherKeyColumn, reciprocal.KeyColumn, isbasic, reciprocal._isAssetHistory2,
                reciprocal._isAssetHistory, reciprocal._isActivityStream2, reciprocal._isActivityStream) {
        }

        public override bool IsMultivalue => true;

        public override AssetType RelatedAssetType => _otherAssetType;

        /// <summary>
        /// Looks the reciprocal up by name on the related type each time it is read, not at
        /// construction.
        /// </summary>
        public override AttributeDefinition ReciprocalRelation => _reciprocalName == null
            ? null
            : _otherAssetType.GetAttributeDefinition(_reciprocalName);

        protected override RequiredAttributeRuleBase CreateRequiredAttributeRule() =>
            new MultiRelationRequiredAttributeRule(Meta, this);

        /// <summary>
        /// Order matters: base rules are added first, then validation, then the audit rules, so
        /// they run after the ones before them in each list.
        /// </summary>
        public override void SetStandardRules() {
            base.SetStandardRules();

            // Read-only attributes get no validation; one rule instance is shared by the insert
            // and update lists.
            if (!IsReadOnly) {
                IBusinessRule ruleValidate = new ValidateMultiRelationRule(Meta, this);
                AddInsertRule(ruleValidate);
                AddUpdateRule(ruleValidate);
            }

            // track all changes if there is at least one audited multivalued attribute
            if (_isActivityStream) {
                // The condition is a delegate and not a value, so the HasChanged variable is
                // fetched or created per rule context when the rule is evaluated.
                IBusinessRule track = new TrackHistoryConditionallyAtMultiMultiAuditRule(HasChanged());
                AddInsertRule(TrackAtMultiMultiAuditDefaultRule.GetInstance);
                AddInsertRule(track);
                AddUpdateRule(TrackAtMultiMultiAuditDefaultRule.GetInstance);
                AddUpdateRule(track);
            }

            // track another side if there is at least 2 audited multivalued attribute in reciprocal relations
            if (_isActivityStream2) {
                // Reverse tracking is added independently of _isActivityStream; both blocks run
                // when both flags are set.
                IBusinessRule track = new TrackReverseHistoryAtMultiMultiAuditRule(Meta, this);
                AddInsertRule(track);
                AddUpdateRule(track);
            }
        }

        /// <summary>
        /// Wraps the shared boolean variable as a predicate so the audit rule can branch on whether
        /// this relation's set changed.
        /// </summary>
        private Func<IBusinessRuleContext, Predicate> HasChanged() => delegate(IBusinessRuleContext ctx) {
            return Predicate.OfExpression(GetOrSetHasChangedSharedVariable(ctx));
        };

        /// <summary>
        /// The key is an anonymous object of the context and attribute name, and anonymous types
        /// compare by value, so each context holds one variable per attribute name. On first use a
        /// boolean batch variable is declared, cached, and its initializing statement queued as a
        /// pre-cascading change so it is set before cascading statements run. Example: Name
        /// "Owners" gives an alias generated from "OwnersHasChanged".
        /// </summary>
        private Variable GetOrSetHasChangedSharedVariable(IBusinessRuleContext ctx) {
            string ANNKEY = "HasChanged";
            var HASCHANGED = new {
                ctx,
                Name
            };
            // The cast yields null for a missing key, which is the signal to create the variable.
            var value = (Variable)ctx.Map[HASCHANGED];
            if (value == null) {
                value = ctx.Batch.Variable(ctx.Generate.Alias(Name + ANNKEY), DbType.Boolean);
                ctx.Map.Add(HASCHANGED, value);
                SimpleSelectStatement statement = InitializeHasChanged(ctx, value);
                ctx.AddPreCascadingChange(statement);
            }

            return value;
        }

        private SimpleSelectStatement InitializeHasChanged(IBusinessRuleContext ctx, Variable hasChanged) {
            var statement = new SimpleSelectStatement();
            // Sets the variable to EXISTS over the symmetric difference, so it is true only when
            // at least one related ID was added or removed.
            statement.Assign(hasChanged, Expression.OfPredicate(Predicate.Exists(ChangeCheckStatement(ctx))));

            return statement;
        }

        /// <summary>
        /// Builds the symmetric difference of original and final related IDs. Example: original
        /// {1,2}, final {2,3}: query1 keeps 1 (not in final), query2 keeps 3 (not in original), the
        /// union is non-empty. With original {1,2} and final {2,1} both halves are empty.
        /// </summary>
        private SimpleSelectStatement ChangeCheckStatement(IBusinessRuleContext ctx) {
            var query1 = new SimpleSelectStatement();
            // Each half gets its own generated alias so the two uses of the same subqueries do not
            // clash.
            query1.From(((SubqueryExpression)ctx.Original(this)).SelectStatement,
                ctx.Generate.Alias("original_" + Token));
            query1.Where(Predicate.NotIn(query1[OtherKeyColumn], (SubqueryExpression)ctx.Final(this)));

            var query2 = new SimpleSelectStatement();
            query2.From(((SubqueryExpression)ctx.Final(this)).SelectStatement,
                ctx.Generate.Alias("final_" + Token));
            query2.Where(Predicate.NotIn(query2[OtherKeyColumn], (SubqueryExpression)ctx.Original(this)));

            query1.Union = query2;

            return query1;
        }

        /// <summary>
        /// Projects the related asset's ID attribute through the sub-builder returned by SelectTo.
        /// </summary>
        public override void SetSelect(SelectBuilder builder, AttributeDefinition originator) {
            SelectBuilder sel = SelectTo(builder, originator);
            var selectedAttribute = RelatedAssetType.IDAttribute.Enlist(sel.ProjectionMain, originator);
            sel.AddSelectedAttribute(selectedAttribute);
        }

        /// <summary>
        /// Builds a sub-select over related assets linked to the outer main table's ID through the
        /// middle table.
        /// </summary>
        public override SubSelectBuilder CreateSubSelect(SelectBuilder builder, AttributeDefinition originator,
            bool preserveIdentity) {
            FromClause.Field keyField = builder.SelectionMain.MainTable["ID"];
            // The outer key field is handed on only when preserveIdentity is true; otherwise null
            // is passed.
            SubSelectBuilder sub = builder.CreateSubSelect(RelatedAssetType, originator,
                EffectiveMomentSlice(builder.SelectionMain.JoinMomentSlice), preserveIdentity ? keyField : null);

            JoinClause join = MiddleJoinFrom(sub.SelectionMain);
            // Correlates middle KeyColumn to the outer ID as translated into the sub-select's
            // correlation.
            join.OnFieldEqual(KeyColumn, sub.Correlation[builder.TranslateKey(keyField)]);
            ApplyAttributeFilter(sub.SelectionMain);

            return sub;
        }

        /// <summary>
        /// Returns a select of the assets related to rootoid: related table, then middle table,
        /// then the owner's table joined from middle KeyColumn.
        /// </summary>
        protected override SelectBuilder InternalCreateRootOidSelect(Oid rootoid, object momentslice, IDictionary filtercontext, Oid instigator) {
            SelectBuilder builder = new DaddySelectBuilder(RelatedAssetType, EffectiveMomentSlice(momentslice), instigator) { FilterContext = filtercontext };

            JoinClause join = MiddleJoinFrom(builder.SelectionMain);
            AssetJoin rootjoin = new AssetJoin(AssetType, builder.SelectionStatement, join[KeyColumn], builder,
                                               builder.SelectionMain.JoinMomentSlice,
                                               delegate { return builder.SelectionMain.Identity; });

            // The owner table is made an inner join so related rows without a matching owner row
            // drop out before the ID condition is applied.
            AssetType.EnlistAssetTable(rootjoin).PromoteToInner();
            AssetType.IDAttribute.SetCondition(true, rootoid, builder.SelectionStatement, rootjoin);

            builder.SelectionMain.SaveJoinedAsset(rootjoin);
            ApplyAttributeFilter(builder.SelectionMain);

            return builder;
        }

        #region Statement ops

        /// <summary>
        /// Produces table.Key IN (or NOT IN when polarity is false) a subquery of owner keys from
        /// the middle table whose related side matches value.
        /// </summary>
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
            InequalityAndLikeNotSupported(op);
            momentslice = EffectiveMomentSlice(momentslice);

            SimpleSelectStatement subselect = new SimpleSelectStatement();
            FromClause middlefrom = EnlistMiddleTable(subselect, generate, momentslice);
            FromClauseWrapper relatedfrom = JoinRelated(subselect, middlefrom, map, generate, instigator, momentslice, assetIdentity);

            // With a null value no ID condition is added, so IN matches owners with at least one
            // related row passing the filter at that moment, and NOT IN matches owners with none.
            if (value != null)
                RelatedAssetType.IDAttribute.SetCondition(true, value, subselect, relatedfrom, map, generate, instigator, momentslice, assetIdentity);

            subselect.Select(middlefrom[KeyColumn]);

            FromClause.Field selectfrom = table.Key;
            return polarity ? Predicate.In(selectfrom, Expression.Subquery(subselect)) : Predicate.NotIn(selectfrom, Expression.Subquery(subselect));
        }

        // Setup to select inner-joined rows, different predicate builder routine is used to select left-joined rows
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join) {
            // Same result shape as the overload above, but built from the related side through an
            // AssetJoin so the related join can be saved on the parent join.
            InequalityAndLikeNotSupported(op);

            SimpleSelectStatement subselect = new SimpleSelectStatement();
            // The related join gets no key expression of its own; it is linked to the middle table
            // by MiddleJoinFrom further down.
            var relatedjoin = new AssetJoin(RelatedAssetType, subselect, null, join.Builder,
                EffectiveMomentSlice(join.JoinMomentSlice), join.GetIdentity, join.IsProjection);
            ApplyAttributeFilter(relatedjoin);
            if (value != null) {
                RelatedAssetType.IDAttribute.SetCondition(true, value, subselect, relatedjoin);
            }

            join.SaveJoinedAsset(relatedjoin);

            // Joining from the related side lets the subquery return middle KeyColumn, the owner
            // IDs to test against join.MainTable ID.
            JoinClause middlejoin = MiddleJoinFrom(relatedjoin);
            subselect.Select(middlejoin[KeyColumn]);

            FromClause.Field selectfrom = join.MainTable["ID"];
            return polarity ? Predicate.In(selectfrom, Expression.Subquery(subselect)) : Predicate.NotIn(selectfrom, Expression.Subquery(subselect));
        }

        /// <summary>
        /// Fill the TreeBy with selects and joins from here to 
        /// the match items.  Return a SelectBuilder when they 
        /// should be joined in
        /// </summary>
        /// <param name="builder">The tree-by selector</param>
        /// <returns>A SelectBuilder to be joined in.  Null if there's no child select</returns>
        protected override SubSelectBuilder InternalTreeBy(SelectBuilder builder, AttributeDefinition originator) {
            // Tree-by output is exactly the correlated sub-select used elsewhere.
            return CreateSubSelect(builder, originator);
        }

        /// <summary>
        /// performance do batch inserts after insertion
        /// </summary>
        protected override void InternalBackfillInsert(AssetInsert insert) {
            // A default is queued only when a default rule exists and this insert has not already
            // added a value, so explicit values take precedence.
            if (DefaultRule != null && !HasNewValue(insert))
                QueueAddValue(insert, DefaultRule.DefaultValue(insert, this));
        }

        #endregion

        #region UpdateOps

        protected override bool InternalHasNewValue(AssetUpdateBase update) {
            // Only additions count as a new value; queued removals do not.
            return update.Added(this).Items.Count > 0;
        }

        protected override void InternalQueueAddValue(AssetUpdateBase update, object value) {
            ListExpression valueSet;

            // Expressions go into the list as given; Oids are resolved to an expression first.
            if (value is Expression expression) {
                valueSet = ProcessUpdateGetValueExpression(update, expression);
            }
            else {
                var oid = (Oid)value;
                // A null Oid queues nothing and builds no statement.
                if (oid.IsNull) return;

                valueSet = ProcessUpdateGetValueExpression(update, Resolve(oid, update));
            }
            AddUpdate(update, valueSet);
        }

        /// <summary>
        /// The Added list is the same object for each call on one update and attribute, which is
        /// what lets it act as the key in update.Map.
        /// </summary>
        private ListExpression ProcessUpdateGetValueExpression(AssetUpdateBase update, Expression expression) {
            var list = update.Added(this);
            list.Add(expression);
            return list;
        }

        /// <summary>
        /// Only the first call for a list builds and registers a statement; later calls just extend
        /// the list.
        /// </summary>
        private void AddUpdate(AssetUpdateBase update, ListExpression valueSet) {
            if (!update.Map.Contains(valueSet)) {
                Statement stmt = BuildBulkAddStatement(update, valueSet);
                update.AddMultiMultiUpdate(stmt);
                update.Map.Add(valueSet, stmt);
            }
        }

        /// <summary>
        /// Inserts one middle row per added ID, stamped with the update's audit and owner ID,
        /// skipping IDs that already have a matching row. Example: added {5,7} with a row for 7
        /// found by the join inserts only 5.
        /// </summary>
        private Statement BuildBulkAddStatement(AssetUpdateBase update, ListExpression values) {
            var vector = new Vector(values);
            InsertStatement set = TrackedInsert(update);
            FromClause subfrom = set.From(vector, update.Generate.Alias("added_" + Token));
            FromClause.Field key = subfrom[vector.FieldName];

            set.Insert("AuditBegin", update.Audit);
            set.Insert(KeyColumn, update.ID);
            set.Insert(OtherKeyColumn, key);

            // Left join against the middle table on the same owner/related pair; a match means the
            // pair already exists.
            JoinClause nojoin = subfrom.LeftJoin(Table, update.Generate.Alias("existing_" + Table));
            nojoin.OnFieldEqual(KeyColumn, update.ID);
            nojoin.OnFieldEqual(OtherKeyColumn, key);

            // performance: add new moment time so that index range seek can happen for all past audit rows
            OnMoment(nojoin, DB.Null);
            // Null entries in the added list are dropped, and rows that found an existing pair are
            // dropped.
            set.Where(Predicate.And(Predicate.IsNotNull(key), Predicate.IsNull(nojoin[KeyColumn])));

            return set;
        }

        protected override void InternalQueueRemoveValue(AssetUpdateBase update, object value) {
            // Removed entries share one list per update and attribute, the same pattern as
            // additions.
            ListExpression removed = update.Removed(this);
            Expression expression = null;

            if (value != null) {
                expression = value as Expression;
                if (expression == null) {
                    var oid = (Oid)value;
                    // A null Oid is ignored entirely, unlike a null value, which means remove all.
                    if (oid.IsNull) return;

                    expression = Resolve(oid, update);
                }
                removed.Add(expression);
            }

            // Same once-per-update rule as for adds. Note that if the first call passes a null
            // value, the statement is built with removeAll true, and later values in the list are
            // then ignored by that statement; a remove-all always queues its own unfiltered
            // statement.
            if (!update.Map.Contains(removed) || expression == null) {
                Statement stmt = BuildBulkRemoveStatement(update, removed, expression == null);
                update.AddMultiMultiUpdate(stmt);
                update.Map[removed] = stmt;
            }
        }

        /// <summary>
        /// Removes by closing rows, not deleting them: AuditEnd is set to the update's audit on
        /// this owner's rows where AuditEnd is still null.
        /// </summary>
        private Statement BuildBulkRemoveStatement(AssetUpdateBase update, ListExpression values, bool removeAll) {
            UpdateStatement set = TrackedUpdate(update);

            set.Update("AuditEnd", update.Audit);
            set.WhereFieldIsNull("AuditEnd");
            set.WhereFieldEqual(KeyColumn, update.ID);

            // For a remove-all no vector is joined, so every open row of the owner is closed.
            if (!removeAll) {
                var vector = new Vector(values);
                FromClause subfrom = set.From(vector, update.Generate.Alias("removed_" + Token));
                set.WhereFieldEqual(OtherKeyColumn, subfrom[vector.FieldName]);
            }

            return set;
        }

        /// <summary>
        /// Without a tracking target a plain update is returned; with one, its output clause feeds
        /// the history tracking below.
        /// </summary>
        private UpdateStatement TrackedUpdate(AssetUpdateBase update) {
            Target t = update.Tracked(_isAssetHistory, _isAssetHistory2);

            if (t == null) return new UpdateStatement(Table, null);

            UpdateStatement u = new UpdateStatement(Table, t);
            TrackOutputInto(update, u.OutputClause);
            return u;
        }

        /// <summary>
        /// Mirrors TrackedUpdate for inserts, so both bulk statements report rows the same way.
        /// </summary>
        private InsertStatement TrackedInsert(AssetUpdateBase update) {
            Target t = update.Tracked(_isAssetHistory, _isAssetHistory2);

            if (t == null) return new InsertStatement(Table);

            InsertStatement i = new InsertStatement(Table, t);
            TrackOutputInto(update, i.OutputClause);
            return i;
        }

        /// <summary>
        /// Each flag reports a different column of the written rows: owner IDs from KeyColumn,
        /// related IDs from OtherKeyColumn.
        /// </summary>
        private void TrackOutputInto(AssetUpdateBase update, OutputClause output) {
            if (_isAssetHistory)
                update.TrackMe(output, output.Inserted(KeyColumn), (AssetType)update.MainAssetType);

            if (_isAssetHistory2)
                update.TrackRelated(output, output.Inserted(OtherKeyColumn), RelatedAssetType);
        }

        /// <summary>
        /// Related IDs for this owner as of the update's last audit moment, used as the original
        /// set in ChangeCheckStatement.
        /// </summary>
        protected override Expression InternalOriginalExpression(AssetUpdateBase update) {
            SimpleSelectStatement subselect = new SimpleSelectStatement();
            FromClause middlefrom = EnlistMiddleTable(subselect, update.Generate, update.LastAudit);

            subselect.WhereEqual(middlefrom[KeyColumn], update.ID);
            JoinRelated(subselect, middlefrom, update.Map, update.Generate, update.ChangedBy, update.LastAudit, update.ID);

            subselect.Select(middlefrom[OtherKeyColumn]);
            return Expression.Subquery(subselect);
        }

        /// <summary>
        /// Same query as InternalOriginalExpression but with a null moment, the same moment the
        /// bulk insert uses when checking existing pairs.
        /// </summary>
        protected override Expression InternalFinalExpression(AssetUpdateBase update) {
            SimpleSelectStatement subselect = new SimpleSelectStatement();
            FromClause middlefrom = EnlistMiddleTable(subselect, update.Generate, DB.Null);

            subselect.WhereEqual(middlefrom[KeyColumn], update.ID);
            JoinRelated(subselect, middlefrom, update.Map, update.Generate, update.ChangedBy, DB.Null, update.ID);

            subselect.Select(middlefrom[OtherKeyColumn]);
            return Expression.Subquery(subselect);
        }

        #endregion

        /// <summary>
        /// Returns a correlated subquery selecting the related key for the outer row.
        /// </summary>
        public override Expression GetExpression(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
            SimpleSelectStatement csqS;
            FromClauseWrapper csqT;

            CreateCorrelatedSubquery(select, table, map, generate, instigator, ref momentslice, assetIdentity, out csqS, out csqT);
            csqS.Select(csqT.Key);

            return Expression.Subquery(csqS);
        }

        /// <summary>
        /// The middle table is correlated to the outer key after the related side is joined; the
        /// ref parameter hands the effective moment back to the caller.
        /// </summary>
        public override void CreateCorrelatedSubquery(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity, out SimpleSelectStatement subselect, out FromClauseWrapper subtable) {
            momentslice = EffectiveMomentSlice(momentslice);
            subselect = new SimpleSelectStatement();

            FromClause middle = EnlistMiddleTable(subselect, generate, momentslice);
            subtable = JoinRelated(subselect, middle, map, generate, instigator, momentslice, assetIdentity);
            middle.OnFieldEqual(KeyColumn, table.Key);
        }

        /// <summary>
        /// Groups middle rows by owner key and returns that key as the correlation column; the
        /// owner key also serves as the asset identity for filters.
        /// </summary>
        public override Expression CreateGroupedSubquery(IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, out SimpleSelectStatement subselect, out FromClauseWrapper subtable) {
            momentslice = EffectiveMomentSlice(momentslice);
            subselect = new SimpleSelectStatement();

            FromClause middle = EnlistMiddleTable(subselect, generate, momentslice);
            subtable = JoinRelated(subselect, middle, map, generate, instigator, momentslice, middle[KeyColumn]);
            subselect.GroupBy(middle[KeyColumn]);

            return middle[KeyColumn];
        }

        /// <summary>
        /// Unlike CreateCorrelatedSubquery, no correlation condition is added here; the caller
        /// receives middle KeyColumn and applies it.
        /// </summary>
        public override bool CreateSubquery(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity, out SimpleSelectStatement subselect, out FromClauseWrapper subtable, out Expression correlationKey) {
            momentslice = EffectiveMomentSlice(momentslice);
            subselect = new SimpleSelectStatement();

            FromClause middle = EnlistMiddleTable(subselect, generate, momentslice);
            correlationKey = middle[KeyColumn];

            subtable = JoinRelated(subselect, middle, map, generate, instigator, momentslice, assetIdentity);
            return true;         // joins cardinality will change expressions from this type
        }

        /// <summary>
        /// Puts the middle table in FROM under a generated alias and applies the moment
        /// qualification.
        /// </summary>
        private FromClause EnlistMiddleTable(SelectStatement select, AliasGenerator generate, Expression momentSlice) {
            FromClause middle = select.From(Table, generate.Alias(Table));
            QualifyMiddleJoin(middle, momentSlice);
            return middle;
        }

        /// <summary>
        /// Works from the related side: the related table is enlisted first, then the middle table
        /// is inner-joined on OtherKeyColumn equal to related ID.
        /// </summary>
        protected JoinClause MiddleJoinFrom(AssetJoin relatedjoin) {
            FromClause relatedfrom = RelatedAssetType.EnlistAssetTable(relatedjoin);

            JoinClause middlejoin = relatedfrom.InnerJoin(this.Table, relatedjoin.Generate.Alias(this.Table));
            middlejoin.OnFieldsEqual(OtherKeyColumn, "ID");
            QualifyMiddleJoin(middlejoin, relatedjoin.JoinMomentSlice);

            return middlejoin;
        }

        /// <summary>
        /// Works from the owner side: the middle table joins on KeyColumn, and the new related join
        /// is keyed by middle OtherKeyColumn, filtered and saved on the parent join.
        /// </summary>
        protected override AssetJoin InternalJoinTo(AssetJoin join) {
            Expression effectiveMomentSlice = EffectiveMomentSlice(join.JoinMomentSlice);
            JoinClause middlejoin = this.MiddleJoinTo(join.MainTable, join.Generate,
                                                           effectiveMomentSlice);
            
            AssetJoin relatedjoin = new AssetJoin(this.RelatedAssetType, join.SelectStatement, middlejoin[OtherKeyColumn], join.Builder, 
                effectiveMomentSlice, join.GetIdentity);
            ApplyAttributeFilter(relatedjoin);
            join.SaveJoinedAsset(relatedjoin);

            return relatedjoin;
        }

        public override FromClauseWrapper JoinTo(SelectStatement select, FromClauseWrapper table, IDictionary map,
            AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity) {
            momentslice = EffectiveMomentSlice(momentslice);
            JoinClause middlejoin = MiddleJoinTo(table, generate, momentslice);

            return JoinRelated(select, middlejoin, map, generate, instigator, momentslice, assetIdentity);
        }

        /// <summary>
        /// For a downcast the related table is inner-joined so only rows of the narrower type
        /// remain; otherwise middle OtherKeyColumn stands in as the related key with no join to the
        /// related table. The attribute filter is applied in both cases.
        /// </summary>
        private FromClauseWrapper JoinRelated(SelectStatement select, FromClause middlejoin, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
            FromClauseWrapper wrapper;
            if (IsDowncast) {
                FromClause relatedFrom = RelatedAssetType.EnlistTable(select, middlejoin, map, generate, momentslice);
                relatedFrom.PromoteToInner();

                relatedFrom.OnFieldEqual("ID", middlejoin[OtherKeyColumn]);  // Overridden primary attribute for downcast
                wrapper = relatedFrom;
            }
            else {
                wrapper = new FromClauseWrapper(middlejoin, OtherKeyColumn, IsHistoricalTable);  // Key as primary attribute
            }

            ApplyAttributeFilter(select, wrapper, map, generate, instigator, momentslice, assetIdentity);
            return wrapper;
        }

        /// <summary>
        /// Passed to the wrapper built over the middle table when there is no downcast; subclasses
        /// can override it.
        /// </summary>
        protected virtual bool IsHistoricalTable => true;

        /// <summary>
        /// Links the middle table to the given table by equating KeyColumn with its key, then
        /// applies the moment qualification.
        /// </summary>
        private JoinClause MiddleJoinTo(FromClauseWrapper table, AliasGenerator generate, Expression momentSlice) {
            JoinClause middlejoin = table.Unwrapped.Join(Table, generate.Alias(Table));
            middlejoin.OnFieldEqual(KeyColumn, table.Key);

            QualifyMiddleJoin(middlejoin, momentSlice);
            return middlejoin;
        }

        /// <summary>
        /// Selects the related key through the middle join, so the result has one row per
        /// owner/related pair.
        /// </summary>
        public override SelectColumn Select(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
            FromClauseWrapper related = JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity);
            related.PromoteToInner(table);

            return select.Select(related.Key);
        }

        /// <summary>
        /// Applies the aggregation to the related key over the joined pairs, under an alias
        /// generated from the aggregation.
        /// </summary>
        public override SelectColumn SelectAggregate(SelectStatement select, FromClauseWrapper table, IAggregateOperation aggregation, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
            FromClauseWrapper related = JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity);
            related.PromoteToInner(table);

            return select.Select(aggregation.Aggregate(related.Key), GenerateAlias(aggregation, generate));
        }

        /// <summary>
        /// Every middle-table join and FROM goes through this hook, so an override changes how
        /// moments narrow middle rows everywhere in this class.
        /// </summary>
        protected virtual void QualifyMiddleJoin(FromClause middlejoin, Expression momentslice) {
            OnMoment(middlejoin, momentslice);
        }

        /// <summary>
        /// Searches through the middle table's current rows only; for a downcast the related side
        /// is further limited to the related type's current table.
        /// </summary>
        public override SearchBuilder FindRelated(SearchBuilder searchBuilder) {
            SearchBuilder.IRelatedSearchBuilder related = searchBuilder.SearchRelatedThrough(Table, KeyColumn, OtherKeyColumn);
            related.NowOnly();

            related.ApplyAttributeFilter(this);

            if (IsDowncast)
                related.ByAsset(RelatedAssetType.ReadTableNow);

            return related.RelatedSearchBuilder;
        }
    }
}
