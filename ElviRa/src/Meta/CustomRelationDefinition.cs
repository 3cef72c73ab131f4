/*
 * Maps a relation attribute onto a link table in which each row ties an owning asset (KeyColumn)
 * to a related asset (ValueColumn) under a definition value, with AuditBegin and AuditEnd bounding
 * when the row holds. Single-valued relations mostly defer to the base attribute logic, while
 * multivalue relations build their own SQL: correlated or grouped subqueries, IN/NOT IN predicates
 * and joins for reading, and bulk INSERT and UPDATE statements for writing. Reads join outward
 * from the owner through the link table (JoinTo, CreateCorrelatedSubquery) or inward from the
 * related asset (CustomJoinFrom), and filter every link join by the definition and a moment slice.
 * Writes queue values into per-update lists and build one statement per list on first use.
 * Removing a value closes its row by stamping AuditEnd instead of deleting it, which the moment
 * filters and the original-value subquery rely on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta.Rules;
using ElviRa.Relational;

namespace ElviRa.Meta {
    /// <summary>
    /// A relation attribute whose values live in rows of Table rather than in a column of the
    /// owner; the five constructors cover a plain relation, its reciprocal, an inherited copy, a
    /// narrowed related type and a renamed copy.
    /// </summary>
    internal class CustomRelationDefinition : CustomAttributeDefinition {
        /// <summary>
        /// The asset type on the far end of the relation; the upcast constructor replaces it with
        /// the narrower type it is given.
        /// </summary>
        private readonly AssetType _otherassettype;
        /// <summary>
        /// Name of the attribute on the related type that points back to this one; null means there
        /// is no reciprocal (see ReciprocalRelation).
        /// </summary>
        private readonly string _reciprocalname;
        private readonly bool _ismultivalue;
        /// <summary>
        /// Value written to and matched against DefinitionColumn, which lets many relations share
        /// one link table.
        /// </summary>
        private readonly String _definition;

        //Original ctor.
        public CustomRelationDefinition(string name, AssetType assettype, AssetType otherassettype,
                                        string reciprocalname, bool isreadonly, string validvaluesfilter,
                                        string newvalidvaluesfilter, string quickvaluesfilter,
                                        string newquickvaluesfilter, bool ismultivalue, string table,
                                        string definitioncolumn, string keycolumn, string otherkeycolumn, bool isbasic, bool iscanned)
            : base(name, assettype, AttributeType.Relation, isreadonly, validvaluesfilter, newvalidvaluesfilter,
                   quickvaluesfilter, newquickvaluesfilter, table, definitioncolumn, keycolumn, otherkeycolumn, isbasic, iscanned) {
            _otherassettype = otherassettype;
            _reciprocalname = reciprocalname;
            _ismultivalue = ismultivalue;
            // By default the definition is this attribute's own Token; the reciprocal constructor
            // overwrites this after chaining to here.
            _definition = Token;
        }

        //Reciprocal relations: ctor.
        public CustomRelationDefinition(string name, CustomRelationDefinition recip, string validvaluesfilter,
                                        string newvalidvaluesfilter, string quickvaluesfilter, string newquickvaluesfilter, bool isbasic)
            : this(name, recip.RelatedAssetType, recip.AssetType, recip.Name, recip.IsReadOnly, validvaluesfilter,
                   newvalidvaluesfilter, quickvaluesfilter, newquickvaluesfilter, true, recip.Table, recip.DefinitionColumn,
                   recip.ValueColumn, recip.KeyColumn, isbasic, recip.IsCanned) {
            // The chained call swaps the two asset types and passes the original's ValueColumn as
            // key and its KeyColumn as other key, so the same rows are read from the opposite end,
            // and the reciprocal is always multivalue whatever the original is.
            _definition = recip.Definition; //Reciprocal relations must share the same physical definition, despite having different names and types.
        }

        //Inherited: copy ctor.
        public CustomRelationDefinition(AssetType assettype, CustomRelationDefinition basedef)
            : base(assettype, basedef) {
            // An inherited copy keeps the related type, reciprocal and definition, so the subtype
            // reads and writes the same link rows as its base.
            _otherassettype = basedef._otherassettype;
            _reciprocalname = basedef._reciprocalname;
            _ismultivalue = basedef._ismultivalue;
            _definition = basedef._definition;
        }

        //Upcast
        public CustomRelationDefinition(CustomRelationDefinition originaldef, AssetType downcasttype)
            : base(originaldef, downcasttype) {
            // Only the related type changes to downcasttype; the definition is copied, so the
            // narrowed relation still addresses the same link rows.
            _otherassettype = downcasttype;
            _reciprocalname = originaldef._reciprocalname;
            _ismultivalue = originaldef._ismultivalue;
            _definition = originaldef._definition;
        }

        //Rename
        public CustomRelationDefinition(CustomRelationDefinition originaldef, string newname) : base(originaldef, newname) {
            // Renaming keeps every relation field, including the definition, so the renamed
            // attribute stays bound to the same stored rows.
            _otherassettype = originaldef._otherassettype;
            _reciprocalname = originaldef._reciprocalname;
            _ismultivalue = originaldef._ismultivalue;
            _definition = originaldef._definition;
        }

        protected override string Definition {
            get { return _definition; }
        }

        public override bool IsMultivalue {
            get { return _ismultivalue; }
        }

        public override AssetType RelatedAssetType {
            get { return _otherassettype; }
        }

        public override AttributeDefinition ReciprocalRelation {
            // Resolved by name on the related type at each call rather than held as a reference.
            get { return _reciprocalname == null ? null : _otherassettype.GetAttributeDefinition(_reciprocalname); }
        }

        public override AttributeDefinition OrderByAttribute {
            get {
                // A multivalue relation has no single related asset to order by, so it has no
                // order-by attribute.
                if (IsMultivalue) {
                    return null;
                }
                IAttributeDefinition orderby = RelatedAssetType.DefaultOrderByAttribute;
                // Ordering follows the related type's default order through a dotted path; for a
                // relation named Owner whose related type orders by Name, the lookup is
                // "Owner.Name" on this asset type.
                return (orderby == null) ? null : AssetType.GetAttributeDefinition(Name + "." + orderby.Name);
            }
        }

        public override AttributeDefinition DisplayByAttribute {
            get {
                IAttributeDefinition displayby = RelatedAssetType.DefaultDisplayByAttribute;
                // Unlike ordering, display falls back to the relation itself when the related type
                // has no default display attribute.
                return (displayby == null) ? this : AssetType.GetAttributeDefinition(Name + "." + displayby.Name);
            }
        }

        /// <summary>
        /// Read-only relations get only the base rules; writable ones share one
        /// ValidateMultiRelationRule instance between insert and update and may get a history
        /// integrity check.
        /// </summary>
        public override void SetStandardRules() {
            base.SetStandardRules();
            if (!IsReadOnly) {
                IBusinessRule rule = new ValidateMultiRelationRule(Meta, this);
                AddInsertRule(rule);
                AddUpdateRule(rule);
                SetCustomRelationHistoryIntegrityRule();
            }
        }

        private void SetCustomRelationHistoryIntegrityRule() {
            // The history integrity rule is added on update only, only for single-valued
            // relations, and only while the configuration flag is on.
            if (!IsMultivalue && MetaConfiguration.VerifyCustomRelationHistoryIntegrity) {
                AddUpdateRule(new CustomRelationHistoryIntegrityRule(this));
            }
        }

        protected override RequiredAttributeRuleBase CreateRequiredAttributeRule() {
            // Multivalue relations need their own required-attribute rule because the value is a
            // set of rows, not one column.
            return IsMultivalue ? new MultiRelationRequiredAttributeRule(Meta, this) : base.CreateRequiredAttributeRule();
        }

        protected override Expression InternalOriginalExpression(AssetUpdateBase update) {
            // For multivalue the original value is the set of related keys as they stood at the
            // update's audit moment, built by the subquery below.
            return IsMultivalue ? OriginalValueExpressionSubquery(update.ID, update.Audit) : base.InternalOriginalExpression(update);
        }

        /// <summary>
        /// Selects ValueColumn from link rows for this definition and owner key whose lifetime
        /// covers the moment: AuditBegin strictly before it and AuditEnd null or at or after it.
        /// Because adds stamp AuditBegin and removes stamp AuditEnd with update.Audit, a row
        /// removed by this update still counts (AuditEnd equals the moment) while a row added by it
        /// does not (AuditBegin is not less than the moment), giving the values before the update.
        /// </summary>
        private SubqueryExpression OriginalValueExpressionSubquery(Expression key, Expression moment) {
            SimpleSelectStatement _SimpleSelectStatement = new SimpleSelectStatement();
            FromClause _FromClause = _SimpleSelectStatement.From(Table);
            _SimpleSelectStatement.Select(_FromClause[ValueColumn]);
            _FromClause.OnFieldEqual(DefinitionColumn, DefinitionExpression);
            _FromClause.OnFieldEqual(KeyColumn, key);
            _FromClause.On(Predicate.LessThan(_FromClause["AuditBegin"], moment));
            _FromClause.On(Predicate.Or(Predicate.IsNull(_FromClause["AuditEnd"]),
                                        Predicate.GreaterOrEqual(_FromClause["AuditEnd"], moment)));
            return Expression.Subquery(_SimpleSelectStatement);
        }

        protected override Expression InternalFinalExpression(AssetUpdateBase update) {
            // The final value for multivalue is the owner's current related keys, taken from
            // ValueExpressionSubquery with no moment bound.
            return IsMultivalue ? ValueExpressionSubquery(update.ID) : base.InternalFinalExpression(update);
        }

        /// <summary>
        /// Chooses one of three select strategies: the shared optimized custom sub-select when
        /// CanOptimizeSelect allows it, a separate sub-select for other multivalue relations, or
        /// the base single-column select.
        /// </summary>
        public override void SetSelect(SelectBuilder builder, AttributeDefinition originator) {
            if (CanOptimizeSelect(originator)) {
                CustomSubSelectBuilder subSelectBuilder = CustomSelectTo(builder, originator);
                // Each strategy projects the related asset's ID, so the selected value is the
                // related key.
                SelectedAttribute selectedAttribute = RelatedAssetType.IDAttribute.Enlist(subSelectBuilder.ProjectionMain, originator);
                AddCustomSelectedAttribute(subSelectBuilder, selectedAttribute);
                return;
            }
            if (IsMultivalue) {
                SelectBuilder subSelect = SelectTo(builder, originator);
                var selectedAttribute = RelatedAssetType.IDAttribute.Enlist(subSelect.ProjectionMain, originator);
                subSelect.AddSelectedAttribute(selectedAttribute);
                return;
            }

            base.SetSelect(builder, originator);
        }

        public override void AddCustomSelectedAttribute(CustomSubSelectBuilder selectBuilder, SelectedAttribute selectedAttribute) {
            // Passes Definition so the shared sub-select can tell this relation's link rows from
            // those of others in the same table.
            selectBuilder.AddCustomSelectedAttribute(selectedAttribute, Definition);
        }

        //Needs to be able to optimize selects.
        public override bool CanOptimizeSelect(AttributeDefinition originator) {
            // Optimization needs the configuration flag on, a related physical type that is or
            // derives from the List asset type, and an originator (and its JoinedBy, if any) that
            // is its own VariantOf rather than a variant of another attribute.
            return
                MetaConfiguration.OptimizeCustomRelationSelect &&
                RelatedAssetType.PhysicalType.Is(Meta.GetAssetType("List")) &&
                ReferenceEquals(originator.VariantOf, originator) &&
                (originator.JoinedBy == null || ReferenceEquals(originator.JoinedBy.VariantOf, originator.JoinedBy));
        }

        public override CustomSubSelectBuilder CustomSelectTo(SelectBuilder builder, AttributeDefinition originator) {
            // One custom sub-select is kept per originator attribute type and reused, so several
            // optimized relations of that type share a single sub-select.
            CustomSubSelectBuilder subBuilder = builder.GetCustomSubSelect(originator.AttributeType);
            if (subBuilder == null) {
                // A new sub-select is keyed on the main selection's identity, which must be a
                // FromClause.Field for the cast to succeed, and uses this relation's effective
                // moment slice.
                FromClause.Field subqueryKey = (FromClause.Field)builder.SelectionMain.Identity;
                subBuilder = builder.CreateCustomSubSelect(originator, EffectiveMomentSlice(builder.SelectionMain.JoinMomentSlice), subqueryKey);
                builder.CustomSubSelects.Add(subBuilder);
            }
            return subBuilder;
        }

        public override AssetJoin CreateMainAssetJoin(SelectStatement statement, FromClause fromtable, CustomSubSelectBuilder builder, IDictionary map,
            Expression momentslice, Func<Expression> getIdentity) {
            // Joins the link table on KeyColumn equal to the caller's identity and hands the
            // definition column to the builder instead of filtering on it, since the shared
            // sub-select serves several definitions.
            JoinClause joinClause = fromtable.Join(Table);
            joinClause.OnFieldEqual(KeyColumn, getIdentity()); //CustomRelationDefinition only
            builder.SelectDefinitionColumn(joinClause[DefinitionColumn]);
            OnMoment(joinClause, momentslice);

            // The asset join targets the base of the related physical type when one exists,
            // otherwise the physical type itself.
            AssetType assetType = RelatedAssetType.PhysicalType.Base ?? RelatedAssetType.PhysicalType;
            AssetJoin mainJoin = new AssetJoin(assetType, builder.SelectionStatement, joinClause, builder, momentslice, getIdentity);
            // Made inner so link rows without a matching related asset are dropped; the related
            // main table is matched on ID equal to the link row's ValueColumn.
            mainJoin.PromoteToInner();
            mainJoin.MainTable.OnFieldEqual("ID", joinClause[ValueColumn]);
            return mainJoin;
        }

        public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator) {
            // Enlisting yields a single related ID, so multivalue relations are rejected here
            // before any join is built.
            if (IsMultivalue) {
                ThrowNotSupported();
            }
            AssetJoin relatedjoin = InternalJoinTo(join);
            return RelatedAssetType.IDAttribute.Enlist(relatedjoin, originator);
        }

        /// <summary>
        /// Joins are cached in join.Map under a key pairing the link-table join with the related
        /// type's Token, so repeated enlistments of the same relation reuse one related join; the
        /// attribute filter and SaveJoinedAsset run only when the join is first created.
        /// </summary>
        protected override AssetJoin InternalJoinTo(AssetJoin join) {
            JoinClause customjoin = CustomJoinTo(join);
            object key = new Pair(customjoin, RelatedAssetType.Token);
            AssetJoin relatedjoin = (AssetJoin)join.Map[key];
            if (relatedjoin == null) {
                relatedjoin = new AssetJoin(RelatedAssetType, join.SelectStatement, customjoin[ValueColumn], join.Builder,
                                            EffectiveMomentSlice(join.JoinMomentSlice), join.GetIdentity);
                join.Map.Add(key, relatedjoin);
                ApplyAttributeFilter(relatedjoin);
                join.SaveJoinedAsset(relatedjoin);
            }
            return relatedjoin;
        }

        /// <summary>
        /// Accepts either one Oid or an enumerable of Oids and takes the first. An empty enumerable
        /// makes First throw, and a value that is neither raises an InvalidCastException.
        /// </summary>
        private static Oid GetSingleOid(object value) {
            var oid = value as Oid;
            return oid ?? ((IEnumerable)value).Cast<Oid>().First();
        }

        /// <summary>
        /// Handles comparisons such as less-than on a single-valued relation by comparing ranks: it
        /// computes the rank attribute's expression for the given asset's key, joins through to the
        /// related asset, and lets the rank attribute build the comparison.
        /// </summary>
        private Predicate BuildInequalityPredicate(RankAttributeDefinition orderby, OpType op, bool polarity, object value,
            SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator,
            Expression momentslice, Expression assetIdentity) {

            value = GetSingleOid(value);
            Expression space = Expression.Infer(OidToKey.Transform(GetSingleOid(value)));

            // The rank expression is built with the caller's moment slice, before JoinTo replaces
            // momentslice with the effective slice through its ref parameter.
            Expression expression = orderby.GetExpression(table.Unwrapped, space, momentslice, generate);
            table = (JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity));
            return orderby.BuildPredicate(op, polarity, expression, select, table, map, generate, instigator, momentslice, assetIdentity);
        }

        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join) {
            // Inequalities are handled only for single-valued relations whose related type orders
            // by a rank attribute; every other inequality or like operator reaches
            // InequalityAndLikeNotSupported.
            if (IsInequality(op) && !IsMultivalue) {
                RankAttributeDefinition orderby = RelatedAssetType.DefaultOrderByAttribute as RankAttributeDefinition;
                if (orderby != null) {
                    return BuildInequalityPredicate(orderby, op, polarity, value,
                        statement, join.MainTable, join.Map, join.Generate, join.Instigator, join.MomentSlice, join.AssetIdentity);
                }
            }
            InequalityAndLikeNotSupported(op);

            if (IsMultivalue) {
                // Multivalue match: a subquery starts at the related asset, filtered by the
                // attribute filter and optionally by ID, inner-joins the link table, and lists
                // owner keys, so the owner matches by ID IN (or NOT IN when polarity is false).
                SimpleSelectStatement _SimpleSelectStatement = new SimpleSelectStatement();
                AssetJoin selectmulti = new AssetJoin(RelatedAssetType, _SimpleSelectStatement, null,
                                                      join.Builder,
                                                      EffectiveMomentSlice(join.JoinMomentSlice),
                                                      join.GetIdentity,
                                                      join.IsProjection);
                ApplyAttributeFilter(selectmulti);
                // A null value adds no ID condition, so the subquery lists every owner with at
                // least one link row in the moment slice, and polarity true then means the
                // relation has any value.
                if (value != null) {
                    RelatedAssetType.IDAttribute.SetCondition(true, value, _SimpleSelectStatement, selectmulti);
                }
                join.SaveJoinedAsset(selectmulti);
                JoinClause _JoinClause = CustomJoinFrom(selectmulti);
                _SimpleSelectStatement.Select(_JoinClause[KeyColumn]);
                FromClause.Field field = join.MainTable["ID"];
                return polarity ? Predicate.In(field, Expression.Subquery(_SimpleSelectStatement))
                                : Predicate.NotIn(field, Expression.Subquery(_SimpleSelectStatement));
            }

            // Single-valued relations join through to the related asset and compare its ID
            // directly.
            AssetJoin relatedjoin = JoinTo(join);
            return RelatedAssetType.IDAttribute.BuildPredicate(op, polarity, value, statement, relatedjoin);
        }

        /// <summary>
        /// Same decisions as the AssetJoin overload, but the multivalue subquery starts at the link
        /// table (EnlistCustomTable) and reaches outward to the related asset through JoinRelated.
        /// </summary>
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table,
                                                 IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice,
                                                 Expression assetIdentity) {
            if (IsInequality(op) && !IsMultivalue) {
                RankAttributeDefinition orderby = RelatedAssetType.DefaultOrderByAttribute as RankAttributeDefinition;
                if (orderby != null) {
                    return BuildInequalityPredicate(orderby, op, polarity, value, select, table, map, generate, instigator, momentslice, assetIdentity);
                }
            }
            InequalityAndLikeNotSupported(op);

            if (IsMultivalue) {
                // The moment slice is narrowed before the link table is enlisted, so both the link
                // filter and the related-asset filter use the effective slice.
                momentslice = EffectiveMomentSlice(momentslice);
                SimpleSelectStatement _SimpleSelectStatement = new SimpleSelectStatement();
                FromClause _FromClause = EnlistCustomTable(_SimpleSelectStatement, generate, momentslice);
                FromClauseWrapper selectmulti =
                    JoinRelated(_SimpleSelectStatement, _FromClause, map, generate, instigator, momentslice, assetIdentity);
                if (value != null) {
                    RelatedAssetType.IDAttribute.SetCondition(true, value, _SimpleSelectStatement, selectmulti, map, generate, instigator,
                                                              momentslice, assetIdentity);
                }
                _SimpleSelectStatement.Select(_FromClause[KeyColumn]);
                // The outer table's key is tested against the owner keys the subquery returns.
                FromClause.Field field = table.Key;
                return polarity ? Predicate.In(field, Expression.Subquery(_SimpleSelectStatement))
                                : Predicate.NotIn(field, Expression.Subquery(_SimpleSelectStatement));
            }

            // JoinTo updates momentslice through its ref parameter before the ID predicate is
            // built.
            FromClauseWrapper relatedTable = JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity);
            return RelatedAssetType.IDAttribute.BuildPredicate(op, polarity, value, select, relatedTable, map, generate, instigator,
                                                               EffectiveMomentSlice(momentslice), assetIdentity);
        }

        /// <summary>
        /// Every link-table subquery begins here: an aliased link table restricted to this
        /// relation's definition and to rows valid in the given moment slice.
        /// </summary>
        private FromClause EnlistCustomTable(SelectStatement select, AliasGenerator generate, Expression momentSlice) {
            FromClause _FromClause = select.From(Table, generate.Alias(Table));
            _FromClause.OnFieldEqual(DefinitionColumn, DefinitionExpression);
            OnMoment(_FromClause, momentSlice);
            return _FromClause;
        }

        public override SubSelectBuilder CreateSubSelect(SelectBuilder builder, AttributeDefinition originator, bool preserveIdentity) {
            // The related sub-select is correlated to the outer row: the link row's KeyColumn must
            // equal the outer main table's ID, translated into the sub-select's correlation.
            FromClause.Field correlator = builder.SelectionMain.MainTable["ID"];
            SubSelectBuilder subSelect =
                builder.CreateSubSelect(RelatedAssetType, originator, EffectiveMomentSlice(builder.SelectionMain.JoinMomentSlice),
                                        preserveIdentity ? correlator : null);
            JoinClause customjoin = CustomJoinFrom(subSelect.SelectionMain);
            customjoin.OnFieldEqual(KeyColumn, subSelect.Correlation[builder.TranslateKey(correlator)]);
            ApplyAttributeFilter(subSelect.SelectionMain);
            return subSelect;
        }

        /// <summary>
        /// Builds a select of the related assets of one root asset: it starts at the related type,
        /// joins the link table inward, joins the owning type on the link's KeyColumn as an inner
        /// join, and restricts that owner's ID to rootoid.
        /// </summary>
        protected override SelectBuilder InternalCreateRootOidSelect(Oid rootoid, object momentslice, IDictionary filtercontext, Oid instigator) {
            SelectBuilder builder = new DaddySelectBuilder(RelatedAssetType, EffectiveMomentSlice(momentslice), instigator);
            builder.FilterContext = filtercontext;
            JoinClause customJoin = CustomJoinFrom(builder.SelectionMain);
            AssetJoin assetJoin = new AssetJoin(AssetType, builder.SelectionStatement, customJoin[KeyColumn], builder,
                                                builder.SelectionMain.JoinMomentSlice, () => builder.SelectionMain.Identity);
            AssetType.EnlistAssetTable(assetJoin).PromoteToInner();
            AssetType.IDAttribute.SetCondition(true, rootoid, builder.SelectionStatement, assetJoin);
            builder.SelectionMain.SaveJoinedAsset(assetJoin);
            ApplyAttributeFilter(builder.SelectionMain);
            return builder;
        }

        protected override SubSelectBuilder InternalTreeBy(SelectBuilder builder, AttributeDefinition originator) {
            // Tree traversal reuses the correlated sub-select, so children of a node are its
            // related assets through the link table.
            return CreateSubSelect(builder, originator);
        }

        protected override void InternalQueueAddValue(AssetUpdateBase update, object value) {
            if (!IsMultivalue) {
                base.InternalQueueAddValue(update, value);
                return;
            }
            // An Expression value is used as it stands; anything else goes through ValueToAdd, and
            // a null Oid resolves to Expression.Null and is ignored.
            Expression expr = (value as Expression) ?? ValueToAdd(update, value);
            if (expr == Expression.Null()) {
                return;
            }
            // All adds for this attribute in one update collect in the same ListExpression, and
            // update.Map keyed by that list keeps the bulk insert from being built or queued more
            // than once.
            ListExpression added = update.Added(this);
            added.Add(expr);
            if (!update.Map.Contains(added)) {
                Statement add = BuildBulkAddStatement(update, added);
                update.AddMultiMultiUpdate(add);
                update.Map.Add(added, add);
            }
        }

        protected override void QualifyInsert(InsertStatement insertStatement) {
            // Stamps each inserted link row with whether the relation is multivalue.
            insertStatement.Insert("IsMultiValue", IsMultivalue);
        }

        /// <summary>
        /// Inserts one link row per added value, stamped with the update's audit moment, the
        /// definition and the owner key. The left join against existing link rows plus the WHERE
        /// keeps only non-null values with no matching row, so adding an already-linked value is a
        /// no-op: with existing {A} and added {A, B}, only B is inserted.
        /// </summary>
        private Statement BuildBulkAddStatement(AssetUpdateBase update, ListExpression values) {
            Vector vector = new Vector(values);
            InsertStatement _InsertStatement = TrackedInsert(update);

            // The vector's alias is prefixed "added_" and the link join's "existing_", so both can
            // appear in one statement without alias clashes.
            FromClause _FromClause = _InsertStatement.From(vector, update.Generate.Alias("added_" + Token));
            FromClause.Field addedValues = _FromClause[vector.FieldName];

            _InsertStatement.Insert("AuditBegin", update.Audit);
            _InsertStatement.Insert(DefinitionColumn, DefinitionExpression);
            _InsertStatement.Insert(KeyColumn, update.ID);
            _InsertStatement.Insert(ValueColumn, addedValues);

            QualifyInsert(_InsertStatement);

            JoinClause _JoinClause = _FromClause.LeftJoin(Table, update.Generate.Alias("existing_" + Table));
            _JoinClause.OnFieldEqual(KeyColumn, update.ID);
            _JoinClause.OnFieldEqual(DefinitionColumn, DefinitionExpression);
            _JoinClause.OnFieldEqual(ValueColumn, addedValues);
            OnMoment(_JoinClause, DB.Null);

            _InsertStatement.Where(
                Predicate.And(Predicate.IsNotNull(addedValues), Predicate.IsNull(_JoinClause[KeyColumn])));
            return _InsertStatement;
        }

        protected override Expression ValueToAdd(AssetUpdateBase update, object value) {
            // Expects an Oid; a null Oid maps to Expression.Null, which the queueing methods drop
            // instead of writing.
            Oid oid = (Oid)value;
            return oid.IsNull ? Expression.Null() : Resolve(oid, update);
        }

        protected override void InternalQueueRemoveValue(AssetUpdateBase update, object value) {
            if (!IsMultivalue) {
                base.InternalQueueRemoveValue(update, value);
                return;
            }

            // The removed list is fetched even for a remove-all, because it is the key under which
            // the statement is recorded in update.Map.
            ListExpression removed = update.Removed(this);

            // expr stays null only when value is null, and that null marks a remove-all rather
            // than the removal of one value.
            Expression expr = null;
            if (value != null) {
                expr = (value as Expression) ?? ValueToRemove(update, value);
                if (expr == Expression.Null()) {
                    return;
                }
                removed.Add(expr);
            }

            // As with adds, one statement per update covers every removed value, because the list
            // it holds keeps growing after it is built; a remove-all always queues its own
            // unfiltered statement.
            if (!update.Map.Contains(removed) || expr == null) {
                Statement remove = BuildBulkRemoveStatement(update, removed, expr == null);
                update.AddMultiMultiUpdate(remove);
                // The indexer is used instead of Add because a remove-all may find the list
                // already mapped to an earlier statement.
                update.Map[removed] = remove;
            }
        }

        /// <summary>
        /// Removal closes rows rather than deleting them: open rows (AuditEnd null) for this
        /// definition and owner get AuditEnd set to the update's audit moment. With removeAll every
        /// open row of the owner is closed; otherwise only rows whose value appears in the removed
        /// vector are closed.
        /// </summary>
        private Statement BuildBulkRemoveStatement(AssetUpdateBase update, ListExpression values, bool removeAll) {
            UpdateStatement _UpdateStatement = TrackedUpdate(update);
            _UpdateStatement.Update("AuditEnd", update.Audit);
            _UpdateStatement.WhereFieldIsNull("AuditEnd");
            _UpdateStatement.WhereFieldEqual(DefinitionColumn, DefinitionExpression);
            _UpdateStatement.WhereFieldEqual(KeyColumn, update.ID);
            if (!removeAll) {
                Vector vector = new Vector(values);
                FromClause _FromClause = _UpdateStatement.From(vector, update.Generate.Alias("removed_" + Token));
                _UpdateStatement.WhereFieldEqual(ValueColumn, _FromClause[vector.FieldName]);
            }
            return _UpdateStatement;
        }

        protected override Expression ValueToRemove(AssetUpdateBase update, object value) {
            // Same conversion as ValueToAdd: a null Oid becomes Expression.Null and the removal is
            // skipped.
            Oid oid = (Oid)value;
            return oid.IsNull ? Expression.Null() : Resolve(oid, update);
        }

        /// <summary>
        /// Joins inward from a related asset: the link table is inner-joined on ValueColumn equal
        /// to the related ID, so related assets without a link row for this definition in the
        /// join's moment slice are excluded. Callers reach the owner through the link row's
        /// KeyColumn.
        /// </summary>
        private JoinClause CustomJoinFrom(AssetJoin relatedjoin) {
            FromClause relatedTable = RelatedAssetType.EnlistAssetTable(relatedjoin);
            JoinClause customjoin = relatedTable.InnerJoin(Table, relatedjoin.Generate.Alias(Table));
            customjoin.OnFieldEqual(ValueColumn, relatedTable["ID"]);
            customjoin.OnFieldEqual(DefinitionColumn, DefinitionExpression);
            OnMoment(customjoin, relatedjoin.JoinMomentSlice);
            return customjoin;
        }

        public override FromClauseWrapper JoinTo(SelectStatement select, FromClauseWrapper table, IDictionary map,
                                                 AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity) {
            // The caller's momentslice is replaced through ref, so later steps in the caller use
            // the effective slice too.
            momentslice = EffectiveMomentSlice(momentslice);
            JoinClause customjoin = CustomJoinTo(table, map, generate, momentslice);
            return JoinRelated(select, customjoin, map, generate, instigator, momentslice, assetIdentity);
        }

        private FromClauseWrapper JoinRelated(SelectStatement select, FromClause customjoin, IDictionary map, AliasGenerator generate,
                                              Expression instigator, Expression momentslice, Expression assetIdentity) {
            FromClauseWrapper joinedTable;
            // For a downcast relation the related asset table is joined on ID equal to ValueColumn
            // and made inner, so only links to assets of the narrowed type remain. Otherwise the
            // link table's ValueColumn serves as the related key with no asset table joined.
            if (IsDowncast) {
                FromClause relatedtable = RelatedAssetType.EnlistTable(select, customjoin, map, generate, momentslice);
                relatedtable.OnFieldEqual("ID", customjoin[ValueColumn]);
                relatedtable.PromoteToInner();
                joinedTable = relatedtable;
            } else {
                joinedTable = new FromClauseWrapper(customjoin, ValueColumn);
            }
            // The attribute filter is applied on both paths, after the related key is available.
            ApplyAttributeFilter(select, joinedTable, map, generate, instigator, momentslice, assetIdentity);
            return joinedTable;
        }

        public override Expression GetExpression(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
            // Single-valued relations yield a plain column expression; multivalue ones yield a
            // correlated subquery of related keys.
            if (!IsMultivalue) {
                return base.GetExpression(select, table, map, generate, instigator, momentslice, assetIdentity);
            }

            SimpleSelectStatement subselect;
            FromClauseWrapper subtable;
            CreateCorrelatedSubquery(select, table, map, generate, instigator, ref momentslice, assetIdentity,
                                     out subselect, out subtable);
            subselect.Select(subtable.Key);
            return Expression.Subquery(subselect);
        }

        public override void CreateCorrelatedSubquery(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate,
                                                      Expression instigator, ref Expression momentslice, Expression assetIdentity,
                                                      out SimpleSelectStatement subselect, out FromClauseWrapper subtable) {
            // Correlation happens on the link table: its KeyColumn must equal the outer table's
            // key. Like JoinTo, this narrows the caller's moment slice through ref.
            momentslice = EffectiveMomentSlice(momentslice);
            subselect = new SimpleSelectStatement();
            FromClause customtable = EnlistCustomTable(subselect, generate, momentslice);
            subtable = JoinRelated(subselect, customtable, map, generate, instigator, momentslice, assetIdentity);
            customtable.OnFieldEqual(KeyColumn, table.Key);
        }

        /// <summary>
        /// Unlike the correlated form, this subquery has no outer reference: it groups link rows by
        /// owner key and returns KeyColumn so the caller can join or correlate on it, and passes
        /// that column to JoinRelated as the asset identity.
        /// </summary>
        public override Expression CreateGroupedSubquery(IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentSlice, out SimpleSelectStatement subSelect, out FromClauseWrapper subTable) {
            momentSlice = EffectiveMomentSlice(momentSlice);
            subSelect = new SimpleSelectStatement();
            FromClause customtable = EnlistCustomTable(subSelect, generate, momentSlice);
            subTable = JoinRelated(subSelect, customtable, map, generate, instigator, momentSlice, customtable[KeyColumn]);
            subSelect.GroupBy(customtable[KeyColumn]);
            return customtable[KeyColumn];
        }

        public override SelectColumn Select(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
            if (!IsMultivalue) {
                return base.Select(select, table, map, generate, instigator, momentslice, assetIdentity);
            }

            // A multivalue select joins to the related rows, so the outer query gets one result
            // row per related value; PromoteToInner is called with the outer table.
            FromClauseWrapper relatedtable = JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity);
            relatedtable.PromoteToInner(table);
            return select.Select(relatedtable.Key);
        }

        public override SelectColumn SelectAggregate(SelectStatement select, FromClauseWrapper table, IAggregateOperation aggregation, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
            if (!IsMultivalue) {
                return base.SelectAggregate(select, table, aggregation, map, generate, instigator, momentslice, assetIdentity);
            }

            // Aggregates such as counts run over the related keys joined for each owner, under an
            // alias from GenerateAlias.
            FromClauseWrapper relatedtable = JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity);
            relatedtable.PromoteToInner(table);
            return select.Select(aggregation.Aggregate(relatedtable.Key), GenerateAlias(aggregation, generate));
        }

        public override SearchBuilder FindRelated(SearchBuilder searchBuilder) {
            // Searches through the link table from KeyColumn to ValueColumn, restricted to current
            // rows and to the attribute filter.
            SearchBuilder.IRelatedSearchBuilder relatedSearchBuilder = searchBuilder. SearchRelatedThrough(Table, KeyColumn, ValueColumn);
            relatedSearchBuilder.NowOnly();
            relatedSearchBuilder.ApplyAttributeFilter(this);
            // For a downcast relation results are limited to assets present in the related type's
            // current table.
            if (IsDowncast) {
                relatedSearchBuilder.ByAsset(RelatedAssetType.ReadTableNow);
            }
            return relatedSearchBuilder.RelatedSearchBuilder;
        }

        protected override SelectBuilder InternalGroupBy(SelectBuilder builder) {
            // The group select is keyed on the related asset's ID column, reached through
            // InternalJoinTo.
            Expression effectiveField = GetEffectiveField(builder.ProjectionMain);
            SelectBuilder groupSelect = builder.CreateGroupSelect(RelatedAssetType, this, builder.ProjectionStatement, effectiveField);

            // Enlist goes through the same cached join as GetEffectiveField, and for a multivalue
            // relation it reaches ThrowNotSupported before joining.
            SelectedAttribute selectedAttribute = Enlist(builder.ProjectionMain, this);
            groupSelect.SetGroup(selectedAttribute);

            return groupSelect;
        }

        private Expression GetEffectiveField(AssetJoin join) {
            // Because InternalJoinTo caches its join in the join's map, this and Enlist share one
            // related join rather than joining twice.
            AssetJoin relatedTable = InternalJoinTo(join);
            return relatedTable.MainTable["ID"];
        }

        protected override void InternalBackfillInsert(AssetInsert insert) {
            // On insert, a multivalue relation with a default rule and no queued values gets the
            // default queued as an add; all other cases use the base backfill.
            if (DefaultRule != null && !HasNewValue(insert) && IsMultivalue) {
                object defaultValue = DefaultRule.DefaultValue(insert, this);
                QueueAddValue(insert, defaultValue);
            } else {
                base.InternalBackfillInsert(insert);
            }
        }

        protected override bool InternalHasNewValue(AssetUpdateBase update) {
            if (!IsMultivalue) {
                return base.InternalHasNewValue(update);
            }
            // Only queued adds count as a new value for a multivalue relation; queued removals do
            // not.
            return update.Added(this).Items.Count > 0;
        }

        protected override Func<IBusinessRuleContext, Predicate> TrackAssetHistoryCheck() {
            // Multivalue relations need a set comparison instead of the base history check.
            if (!IsMultivalue) {
                return base.TrackAssetHistoryCheck();
            }
            return TrackAssetHistoryCheckMultiValue();
        }
        /// <summary>
        /// Builds a predicate that is true when the original and final value sets differ. The first
        /// anti-join keeps original values absent from the final set and the second keeps final
        /// values absent from the original, and EXISTS over their union is true if either is
        /// non-empty. For original {A, B} and final {B, C} it finds A and C; for equal sets it
        /// finds nothing.
        /// </summary>
        private Func<IBusinessRuleContext, Predicate> TrackAssetHistoryCheckMultiValue() {
            return ctx => {
                SimpleSelectStatement antiJoin1 = new SimpleSelectStatement();
                // The casts assume the rule context returns subquery expressions for this
                // attribute, as the multivalue original and final expressions are built.
                antiJoin1.From(((SubqueryExpression)ctx.Original(this)).SelectStatement, ctx.Generate.Alias("original_" + Token));
                antiJoin1.Where(Predicate.NotIn(antiJoin1[ValueColumn], (SubqueryExpression)ctx.Final(this)));

                SimpleSelectStatement antiJoin2 = new SimpleSelectStatement();
                antiJoin2.From(((SubqueryExpression)ctx.Final(this)).SelectStatement, ctx.Generate.Alias("final_" + Token));
                antiJoin2.Where(Predicate.NotIn(antiJoin2[ValueColumn], (SubqueryExpression)ctx.Original(this)));

                antiJoin1.Union = antiJoin2;

                return Predicate.Exists(antiJoin1);
            };
        }
    }
}
