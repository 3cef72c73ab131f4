/*
 * Defines a multi-valued relation from an owning asset to many related assets. The link is a
 * foreign key column (FKColumn) on the child asset type's table that holds the owner's ID. Joins,
 * correlated and grouped subqueries, predicates and update expressions all enlist the child table,
 * tie FKColumn to the owner key, and then apply the downcast join and the attribute filter. Moment
 * slices pass through EffectiveMomentSlice before use. The extra constructors copy state for
 * renaming, for inheriting into another asset type and for downcasting, and only the downcast
 * constructor and OverrideRelatedAsset change the related type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.Relational;

namespace ElviRa.Meta {
    internal class MultiRelationDefinition : AttributeDefinition {
        /// <summary>
        /// The asset type whose table holds FKColumn. It stays fixed while _relatedassettype may be
        /// narrowed to a subtype.
        /// </summary>
        protected readonly AssetType ChildAssetType;
        /// <summary>
        /// Name of the reciprocal attribute. ReciprocalRelation looks it up on the current related
        /// type at every read, so the lookup follows any later narrowing.
        /// </summary>
        protected readonly string _reciprocalname;
        /// <summary>
        /// Not readonly because OverrideRelatedAsset can replace it after construction.
        /// </summary>
        AssetType _relatedassettype;
        /// <summary>
        /// Column on the child table that holds the owner's ID. Every join and subquery here
        /// correlates on it.
        /// </summary>
        protected readonly string FKColumn;

        /// <summary>
        /// A null child type or reciprocal name throws ArgumentNullException, but keycolumn is not
        /// checked. The related type starts out equal to the child type.
        /// </summary>
        public MultiRelationDefinition(string name, AssetType assettype, AssetType childassettype, string reciprocalname, string validvaluesfilter, string newvalidvaluesfilter, string quickvaluesfilter, string newquickvaluesfilter, string keycolumn, bool isbasic) : base(name, assettype, AttributeType.Relation, false, true, validvaluesfilter, newvalidvaluesfilter, quickvaluesfilter, newquickvaluesfilter, isbasic, true) {
            if (childassettype == null)
                throw new ArgumentNullException("childassettype");
            if (reciprocalname == null)
                throw new ArgumentNullException("reciprocalname");

            ChildAssetType = childassettype;
            _reciprocalname = reciprocalname;
            _relatedassettype = childassettype;
            FKColumn = keycolumn;
        }

        public MultiRelationDefinition(MultiRelationDefinition original, string newname) : base(original, newname) {
            ChildAssetType = original.ChildAssetType;
            _reciprocalname = original._reciprocalname;
            _relatedassettype = original._relatedassettype;
            FKColumn = original.FKColumn;
        }

        public MultiRelationDefinition(AssetType assettype, MultiRelationDefinition basedef) : base(assettype, basedef) {
            ChildAssetType = basedef.ChildAssetType;
            _reciprocalname = basedef._reciprocalname;
            _relatedassettype = basedef._relatedassettype;
            FKColumn = basedef.FKColumn;
        }

        /// <summary>
        /// Downcast copy: keeps the child type and FK column but narrows the related type to
        /// downcasttype. When IsDowncast holds, JoinRelated and FindRelated add the related type's
        /// table on top of the child table.
        /// </summary>
        public MultiRelationDefinition(MultiRelationDefinition originaldef, AssetType downcasttype) : base(originaldef, downcasttype) {
            ChildAssetType = originaldef.ChildAssetType;
            _reciprocalname = originaldef._reciprocalname;
            _relatedassettype = downcasttype;
            FKColumn = originaldef.FKColumn;
        }

        /// <summary>
        /// Accepts only a type that AssetType.Is reports as the current related type. Otherwise it
        /// throws MetaLoadException naming the rejected token, so repeated overrides can only
        /// narrow further.
        /// </summary>
        public override void OverrideRelatedAsset(AssetType relatedasset) {
            if (!relatedasset.Is(_relatedassettype))
                throw new MetaLoadException("Invalid RelatedAssetType: " + relatedasset.Token);

            _relatedassettype = relatedasset;
        }

        public override bool IsMultivalue {
            get { return true; }
        }

        public override AssetType RelatedAssetType {
            get { return _relatedassettype; }
        }

        public override AttributeDefinition ReciprocalRelation {
            get { return _relatedassettype.GetAttributeDefinition(_reciprocalname); }
        }

        /// <summary>
        /// Builds the ordering attribute as a dotted path on the owning type. If this relation is
        /// "Items" and the related type's default order-by is "Title", it looks up "Items.Title".
        /// The result is null when the related type has no default.
        /// </summary>
        public override AttributeDefinition OrderByAttribute {
            get {
                var deforderby = RelatedAssetType.DefaultOrderByAttribute;
                return deforderby == null ? null : AssetType.GetAttributeDefinition(Name + '.' + deforderby.Name);
            }
        }

        /// <summary>
        /// Same path rule as OrderByAttribute, but with no default display-by it falls back to this
        /// relation itself instead of null.
        /// </summary>
        public override AttributeDefinition DisplayByAttribute {
            get {
                var defdisplayby = RelatedAssetType.DefaultDisplayByAttribute;
                return defdisplayby == null ? this : AssetType.GetAttributeDefinition(Name + '.' + defdisplayby.Name);
            }
        }

        #region Reading/Writing Queries

        /// <summary>
        /// Projects the related assets' IDs inside the sub-select from SelectTo, so each owner
        /// contributes a set of IDs rather than one value.
        /// </summary>
        public override void SetSelect(SelectBuilder builder, AttributeDefinition originator) {
            var subbuilder = SelectTo(builder, originator);

            var selectedattribute = RelatedAssetType.IDAttribute.Enlist(subbuilder.ProjectionMain, originator);
            subbuilder.AddSelectedAttribute(selectedattribute);
        }

        /// <summary>
        /// Joins child rows through FKColumn, and promotes the related asset table to inner so that
        /// child rows with no matching related-table row are dropped.
        /// </summary>
        protected override AssetJoin InternalJoinTo(AssetJoin join) {
            var related = join.JoinFrom(FKColumn, ChildAssetType, EffectiveMomentSlice(join.JoinMomentSlice));
            var relatedasset = RelatedAssetType.EnlistAssetTable(related);
            relatedasset.PromoteToInner();

            ApplyAttributeFilter(related);

            return related;
        }

        /// <summary>
        /// The outer ID is passed to the sub-select as the join-back key only when preserveIdentity
        /// is set. The child table's FKColumn is always correlated to that ID through the
        /// sub-select's Correlation map after TranslateKey.
        /// </summary>
        public override SubSelectBuilder CreateSubSelect(SelectBuilder builder, AttributeDefinition originator, bool preserveIdentity) {
            var joinbackkey = builder.SelectionMain.MainTable["ID"];
            var subbuilder = builder.CreateSubSelect(RelatedAssetType, originator, EffectiveMomentSlice(builder.SelectionMain.JoinMomentSlice), preserveIdentity ? joinbackkey : null);

            var childtable = ChildAssetType.EnlistAssetTable(subbuilder.SelectionMain);
            childtable.PromoteToInner();
            childtable.OnFieldEqual(FKColumn, subbuilder.Correlation[builder.TranslateKey(joinbackkey)]);

            ApplyAttributeFilter(subbuilder.SelectionMain);

            return subbuilder;
        }

        protected override SubSelectBuilder InternalTreeBy(SelectBuilder builder, AttributeDefinition originator) {
            return CreateSubSelect(builder, originator);
        }

        #endregion

        #region Filtering

        /// <summary>
        /// Produces "ID IN (select FKColumn from child …)", or NOT IN for false polarity, after
        /// rejecting inequality and like ops. With a null value no ID condition is added, so true
        /// polarity matches owners with at least one related asset (after the attribute filter) and
        /// false matches owners with none.
        /// </summary>
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join) {
            InequalityAndLikeNotSupported(op);
            var subselect = new SimpleSelectStatement();
            var subjoin = new AssetJoin(RelatedAssetType, subselect, null, join.Builder, EffectiveMomentSlice(join.JoinMomentSlice), join.GetIdentity, join.IsProjection);
            var childtable = ChildAssetType.EnlistAssetTable(subjoin);
            childtable.PromoteToInner();

            ApplyAttributeFilter(subjoin);
            join.SaveJoinedAsset(subjoin); // Save off main asset joins to support search by global types against multi-value attributes allowing the local filter to use the joins

            if (value != null)
                RelatedAssetType.IDAttribute.SetCondition(true, value, subselect, subjoin);

            // Excludes null FK values because one NULL in a NOT IN subquery makes NOT IN unknown
            // for every row in SQL, and the negative predicate would then match nothing.
            childtable.On(Predicate.IsNotNull(childtable[FKColumn]));
            subselect.Select(childtable[FKColumn]);
            var id = join.MainTable["ID"];
            return polarity ? Predicate.In(id, Expression.Subquery(subselect)) : Predicate.NotIn(id, Expression.Subquery(subselect));
        }

        /// <summary>
        /// Root selection of related assets for one owner. A null rootoid selects rows whose FK is
        /// null. Otherwise the owning asset is joined on the FK, constrained to rootoid, and saved
        /// on the main join so that later filters can use it.
        /// </summary>
        protected override SelectBuilder InternalCreateRootOidSelect(Oid rootoid, object momentslice, IDictionary filtercontext, Oid instigator) {
            SelectBuilder builder = new DaddySelectBuilder(RelatedAssetType, EffectiveMomentSlice(momentslice), instigator);
            builder.FilterContext = filtercontext;

            var childtable = ChildAssetType.EnlistAssetTable(builder.SelectionMain);
            childtable.PromoteToInner();

            if (rootoid.IsNull)
                childtable.OnFieldIsNull(FKColumn);
            else {
                var asset = new AssetJoin(AssetType, builder.SelectionStatement, childtable[FKColumn], builder, builder.SelectionMain.JoinMomentSlice, () => builder.SelectionMain.Identity);
                AssetType.EnlistAssetTable(asset).PromoteToInner();
                AssetType.IDAttribute.SetCondition(true, rootoid, builder.SelectionStatement, asset);
                builder.SelectionMain.SaveJoinedAsset(asset);
            }

            ApplyAttributeFilter(builder.SelectionMain);

            return builder;
        }

        /// <summary>
        /// Returns a correlated subquery that yields the related keys for each row of table.
        /// </summary>
        public override Expression GetExpression(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
            SimpleSelectStatement subselect;
            FromClauseWrapper subtable;

            CreateCorrelatedSubquery(select, table, map, generate, instigator, ref momentslice, assetIdentity, out subselect, out subtable);

            subselect.Select(subtable.Key);

            return Expression.Subquery(subselect);
        }

        /// <summary>
        /// Involved in matching multi-value attributes on persisted values; immediate objective
        /// <para /> in select will be to retrieve a value, or values, for each main-line tuple.
        /// </summary>
        public override SelectColumn Select(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
            // Joining directly rather than through a subquery gives the main select one row per
            // related asset, so an owner with three related assets yields three rows.
            var last = JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity);
            last.PromoteToInner(table);
            return select.Select(last.Key);
        }

        /// <summary>
        /// Immediate objective will be to aggregate a multi-value attribute, e.g.
        /// <para /> Owners.Only returns AVG(?) -> is an aggregation, not a multi-tiered select.
        /// </summary>
        public override SelectColumn SelectAggregate(SelectStatement select, FromClauseWrapper table, IAggregateOperation aggregation, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
            // build the relational statement that looks up the desired value
            var last = JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity);
            last.PromoteToInner(table);
            // Aggregate the desired value across potentially multiple related keys
            return select.Select(aggregation.Aggregate(last.Key), GenerateAlias(aggregation, generate));
        }

        /// <summary>
        /// Sealed: always correlates on table.Key and delegates to the virtual CreateSubquery,
        /// which subclasses override instead.
        /// </summary>
        public override sealed void CreateCorrelatedSubquery(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity, out SimpleSelectStatement subselect, out FromClauseWrapper subtable) {
            CreateSubquery(table.Key, map, generate, instigator, ref momentslice, assetIdentity, out subselect, out subtable);
        }

        /// <summary>
        /// momentslice is passed by ref so that the caller gets the effective slice back. The child
        /// rows are tied to id through FKColumn before the related join and filter are added.
        /// </summary>
        protected virtual void CreateSubquery(Expression id, IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity, out SimpleSelectStatement subselect, out FromClauseWrapper subtable) {
            momentslice = EffectiveMomentSlice(momentslice);

            subselect = new SimpleSelectStatement();
            var childwrap = ChildAssetType.EnlistTable(subselect, map, generate, momentslice);
            childwrap.OnFieldEqual(FKColumn, id);

            subtable = JoinRelated(subselect, childwrap, map, generate, instigator, momentslice, assetIdentity);
        }

        /// <summary>
        /// One subquery for all owners, grouped by FKColumn, which it returns so the caller can
        /// join on it. With no moment slice it reads moments from AssetAuditWithNext, uses AuditID
        /// as the slice, ties the child ID to the moment's ID, and registers that table through
        /// SaveMomentTable.
        /// </summary>
        public override Expression CreateGroupedSubquery(IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, out SimpleSelectStatement subselect, out FromClauseWrapper subtable) {
            momentslice = EffectiveMomentSlice(momentslice);

            subselect = new SimpleSelectStatement();

            FromClause momenttable = null;
            if (momentslice == null) {
                momenttable = subselect.From("AssetAuditWithNext", generate.Alias("Moments"));
                SaveMomentTable(momenttable, map, subselect);
                momentslice = momenttable["AuditID"];
            }

            var childwrap = ChildAssetType.EnlistTable(subselect, momenttable, map, generate, momentslice);
            if (momenttable != null)
                childwrap.OnFieldEqual("ID", momenttable["ID"]);

            // The identity passed on is the FK column rather than an outer key, because the rows
            // here belong to many owners.
            subtable = JoinRelated(subselect, childwrap, map, generate, instigator, momentslice, childwrap[FKColumn]);

            subselect.GroupBy(childwrap[FKColumn]);

            return childwrap[FKColumn];
        }

        /// <summary>
        /// Uncorrelated variant. It adds no FK equality and instead returns the FK column as
        /// correlationKey, so the caller applies the correlation; it always returns true.
        /// </summary>
        public override bool CreateSubquery(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity, out SimpleSelectStatement subselect, out FromClauseWrapper subtable, out Expression correlationKey) {
            momentslice = EffectiveMomentSlice(momentslice);

            subselect = new SimpleSelectStatement();
            var childwrap = ChildAssetType.EnlistTable(subselect, map, generate, momentslice);
            correlationKey = childwrap[FKColumn];

            subtable = JoinRelated(subselect, childwrap, map, generate, instigator, momentslice, assetIdentity);
            return true;
        }

        /// <summary>
        /// Hangs the child table off table.Unwrapped with FKColumn equal to table.Key, then adds
        /// the downcast join and filter.
        /// </summary>
        public override FromClauseWrapper JoinTo(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity) {
            momentslice = EffectiveMomentSlice(momentslice);
            var childwrap = ChildAssetType.EnlistTable(select, table.Unwrapped, map, generate, momentslice);
            childwrap.OnFieldEqual(FKColumn, table.Key);

            var relatedwrap = JoinRelated(select, childwrap, map, generate, instigator, momentslice, assetIdentity);

            return relatedwrap;
        }

        /// <summary>
        /// True polarity filters by adding joins and the ID condition straight into select and
        /// returns null, so the caller must read null as "no extra predicate". False polarity
        /// builds a NOT IN subquery with the same null-FK guard as the other overload.
        /// </summary>
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
            InequalityAndLikeNotSupported(op);
            momentslice = EffectiveMomentSlice(momentslice);

            if (polarity) {
                var filterwrap = JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity);

                if (value != null)
                    RelatedAssetType.IDAttribute.SetCondition(true, value, select, filterwrap, map, generate, instigator, momentslice, assetIdentity);

                return null;
            }

            var temp = new SimpleSelectStatement();
            var childtable = ChildAssetType.EnlistTable(temp, map, generate, momentslice);
            childtable.On(Predicate.IsNotNull(childtable[FKColumn]));

            var filtertable = JoinRelated(temp, childtable, map, generate, instigator, momentslice, assetIdentity);

            if (value != null)
                RelatedAssetType.IDAttribute.SetCondition(true, value, temp, filtertable, map, generate, instigator, momentslice, assetIdentity);

            temp.Select(childtable[FKColumn]);

            return Predicate.NotIn(table.Key, Expression.Subquery(temp));
        }

        /// <summary>
        /// Adds the relational table that reads the related asset (child or downcast type).
        /// </summary>
        /// <param name="map">The map of unique relational table patterns to tables, for the given select statement.</param>
        /// <param name="generate">Provides unique alias names for second and further references to the same (pattern of) table.</param>
        protected FromClause JoinRelated(SelectStatement select, FromClause childTable, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
            // With no downcast, the child table itself is returned after the attribute filter is
            // applied.
            FromClause resultTable = childTable;

            // join related type table on top of child table, when downcasting
            if (IsDowncast) {
                resultTable = RelatedAssetType.EnlistTable(select, childTable, map, generate, momentslice);
                resultTable.PromoteToInner();
                resultTable.OnFieldEqual("ID", childTable["ID"]);
                // Registers the child table in map under the key the child type makes from the
                // related table.
                map.Add(ChildAssetType.MakeKey(resultTable), childTable);
            }

            ApplyAttributeFilter(select, resultTable, map, generate, instigator, momentslice, assetIdentity);
            return resultTable;
        }

        #endregion

        /// <summary>
        /// Original value as a subquery of related keys for update.ID. It uses a null moment slice
        /// and passes update.ID as the asset identity.
        /// </summary>
        protected override Expression InternalOriginalExpression(AssetUpdateBase update) {
            SimpleSelectStatement subselect;
            FromClauseWrapper subtable;

            Expression momentslice = Expression.Null();
            CreateSubquery(update.ID, update.Map, update.Generate, update.ChangedBy, ref momentslice, update.ID, out subselect, out subtable);
            subselect.Select(subtable.Key);

            return Expression.Subquery(subselect);
        }

        /// <summary>
        /// The final value uses the same subquery as the original value.
        /// </summary>
        protected override Expression InternalFinalExpression(AssetUpdateBase update) {
            return InternalOriginalExpression(update);
        }

        /// <summary>
        /// Searches from the child type's current read table through FKColumn and applies this
        /// attribute's filter. For a downcast it also narrows to the related type's read table.
        /// </summary>
        public override SearchBuilder FindRelated(SearchBuilder searchBuilder) {
            var related = searchBuilder.SearchRelatedFrom(ChildAssetType.ReadTableNow, FKColumn);
            related.ApplyAttributeFilter(this);
            if (IsDowncast)
                related.ByAsset(RelatedAssetType.ReadTableNow);

            return related.RelatedSearchBuilder;
        }
    }
}
