/*
 * Stores an attribute's values as rows of a separate table, with one row per asset and value.
 * KeyColumn points back to the asset, and the AuditBegin and AuditEnd columns carry the row's
 * history. Reads left-join that table to the asset's main table and cache the join in the shared
 * map, so every use in one query shares one alias. Filters build an EXISTS or NOT EXISTS subquery
 * against the same table. Writes queue values into the update's Added or Removed lists. Only the
 * first value queued into a list builds and registers a bulk statement; later values are added to
 * that same list.
 */
using System;
using System.Collections;
using ElviRa.Meta.Rules;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    internal class MultivalueAttributeDefinition : AttributeDefinition
    {
        protected string Table;
        protected string KeyColumn;
        protected string ValueColumn;

        /// <summary>
        /// Table, KeyColumn and ValueColumn name the value table and its two columns; every query
        /// and statement below is built from these three strings.
        /// </summary>
        public MultivalueAttributeDefinition(string name, AssetType assettype, AttributeType attributetype, bool isreadonly,
            bool isbasic, string table, string keycolumn, string valuecolumn)
            : base(name, assettype, attributetype, false, isreadonly, null, null, null, null, isbasic, true)
        {
            Table = table;
            KeyColumn = keycolumn;
            ValueColumn = valuecolumn;
        }

        /// <summary>
        /// Used for a derived asset type: it copies the base definition's table and column names,
        /// so both definitions read and write the same rows.
        /// </summary>
        public MultivalueAttributeDefinition(AssetType assettype, MultivalueAttributeDefinition basedef) : base(assettype, basedef)
        {
            Table = basedef.Table;
            KeyColumn = basedef.KeyColumn;
            ValueColumn = basedef.ValueColumn;
        }

        public override bool IsMultivalue => true;

        protected override RequiredAttributeRuleBase CreateRequiredAttributeRule()
        {
            return new MultiRelationRequiredAttributeRule(Meta, this);
        }

        /// <summary>
        /// The value column is reached through a left join from the select's projection main
        /// (promoted by JoinToValue) and projected under this attribute's token alias.
        /// </summary>
        public override void SetSelect(SelectBuilder builder, AttributeDefinition originator)
        {
            var select = SelectTo(builder, originator);
            var proj = select.ProjectionStatement.Select(GetField(select.ProjectionMain), select.Generate.Alias(Token));
            SelectedAttribute selected = new SimpleSelectedAttribute(originator, proj);
            select.AddSelectedAttribute(selected);
        }

        public override SubSelectBuilder CreateSubSelect(SelectBuilder builder, AttributeDefinition originator, bool preserveIdentity)
        {
            // The subselect's asset table is tied by ID to the outer main table's ID, which is
            // mapped into the correlation through TranslateKey.
            var sub = builder.CreateSubSelect(AssetType, originator);
            var id = builder.SelectionMain.MainTable["ID"];
            var other = AssetType.EnlistAssetTable(sub.SelectionMain);
            other.OnFieldEqual("ID", sub.Correlation[builder.TranslateKey(id)]);
            return sub;
        }

        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement,
            AssetJoin join)
        {
            // Whatever op is, the value test below is always built with OpType.Equal.
            InequalityAndLikeNotSupported(op);

            var idf = join.MainTable["ID"];

            var stmt = new SimpleSelectStatement();
            // The subquery aliases the value table per token, matches rows to the outer asset's ID
            // and restricts them to the join's moment slice.
            var from = stmt.From(Table, join.Generate.Alias(Token));

            from.OnFieldEqual(KeyColumn, idf);
            OnMoment(from, join.JoinMomentSlice);

            // A null value drops the value test, so the predicate only asks whether any row
            // exists. For example, value 5 with polarity true becomes EXISTS (row with KeyColumn =
            // ID and ValueColumn = 5); with polarity false it becomes NOT EXISTS.
            if (value != null)
                from.On(InternalBuildPredicate(from[ValueColumn], OpType.Equal, true, value));

            if (!polarity)
                return Predicate.NotExists(stmt);
            return Predicate.Exists(stmt);
        }

        protected override void InternalQueueAddValue(AssetUpdateBase update, object value)
        {
            // DB.Null queues nothing; any other non-expression value becomes a literal of the
            // attribute's DbType.
            if (value == DB.Null) return;

            var valueExpr = value as Expression ?? Expression.Literal(value, DbType);

            var values = update.Added(this);
            values.Add(valueExpr);

            // The map is keyed by the list object itself, so only the first value queued for this
            // update creates a statement.
            if (!update.Map.Contains(values))
            {
                Statement stmt = BuildBulkAddStatement(update, values);

                update.AddMultiMultiUpdate(stmt);
                update.Map.Add(values, stmt);
            }
        }

        private Statement BuildBulkAddStatement(AssetUpdateBase update, ListExpression values)
        {
            var vec = new Vector(values);
            var ins = TrackedInsert(update);
            // Values are read from a vector aliased per token, so one insert handles every queued
            // value.
            var vecAlias = ins.From(vec, update.Generate.Alias("added_" + Token));
            var vecColumn = vecAlias[vec.FieldName];

            ins.Insert("AuditBegin", update.Audit);
            ins.Insert(KeyColumn, update.ID);
            ins.Insert(ValueColumn, vecColumn);

            // The left join finds an existing row with the same key and value under the OnMoment
            // condition. The where clause keeps only vector rows with no such match and a non-null
            // value. Example: queued {A, B} with A already stored inserts only B, with AuditBegin
            // set to update.Audit.
            var tblAlias = vecAlias.LeftJoin(Table, update.Generate.Alias("existing_" + Table));

            tblAlias.OnFieldEqual(KeyColumn, update.ID);
            tblAlias.OnFieldEqual(ValueColumn, vecColumn);

            OnMoment(tblAlias, DB.Null);

            ins.Where(Predicate.And(Predicate.IsNotNull(vecColumn), Predicate.IsNull(tblAlias[KeyColumn])));

            return ins;
        }

        protected override void InternalQueueRemoveValue(AssetUpdateBase update, object value)
        {
            if (value == DB.Null) return;

            var valueExpr = value as Expression ?? Expression.Literal(value, DbType);

            var values = update.Removed(this);
            values.Add(valueExpr);

            if (!update.Map.Contains(values))
            {
                Statement stmt = BuildBulkRemoveStatement(update, values);

                update.AddMultiMultiUpdate(stmt);
                update.Map.Add(values, stmt);
            }
        }

        private Statement BuildBulkRemoveStatement(AssetUpdateBase update, ListExpression values)
        {
            // Removal never deletes rows. It stamps AuditEnd with the update's audit on rows that
            // are still open (AuditEnd null) for this asset and whose value appears in the vector.
            // Values that are not stored match no row.
            var vec = new Vector(values);
            var upd = TrackedUpdate(update);
            var vecAlias = upd.From(vec, update.Generate.Alias("removed_" + Token));

            upd.Update("AuditEnd", update.Audit);
            upd.WhereFieldIsNull("AuditEnd");
            upd.WhereFieldEqual(KeyColumn, update.ID);
            upd.WhereFieldEqual(ValueColumn, vecAlias[vec.FieldName]);

            return upd;
        }

        protected override void InternalBackfillInsert(AssetInsert insert)
        {
            // A default is applied only when a default rule exists and no value was added
            // explicitly.
            if (DefaultRule != null && !HasNewValue(insert))
                QueueAddValue(insert, DefaultRule.DefaultValue(insert, this));
        }

        protected override bool InternalHasNewValue(AssetUpdateBase update)
        {
            return update.Added(this).Items.Count > 0;
        }

        protected override Expression InternalOriginalExpression(AssetUpdateBase update)
        {
            // Selects the values valid just before this audit: AuditBegin strictly earlier, and
            // either still open or ending at or after the audit. Example: a row covering 10 to 20
            // is included for audit 15 and excluded for audit 10, since 10 is not less than 10.
            var stmt = new SimpleSelectStatement();
            var from = stmt.From(Table);
            stmt.Select(from[ValueColumn]);
            from.OnFieldEqual(KeyColumn, update.ID);
            from.On(Predicate.LessThan(from["AuditBegin"], update.Audit));
            from.On(Predicate.Or(Predicate.IsNull(from["AuditEnd"]), Predicate.GreaterOrEqual(from["AuditEnd"], update.Audit)));
            return Expression.Subquery(stmt);
        }

        protected override Expression InternalFinalExpression(AssetUpdateBase update)
        {
            // Unlike the original expression, this ignores the audit and returns every row still
            // open for the asset.
            var stmt = new SimpleSelectStatement();
            var from = stmt.From(Table);
            stmt.Select(from[ValueColumn]);
            from.OnFieldIsNull("AuditEnd");
            from.OnFieldEqual(KeyColumn, update.ID);
            return Expression.Subquery(stmt);
        }

        private FromClause.Field GetField(AssetJoin join)
        {
            var tbl = JoinToValue(join);
            return tbl[ValueColumn];
        }

        /// <summary>
        /// Promotion happens on the cached join, so other users of the same map entry see the
        /// promoted clause. The Select overload reuses the cache without promoting.
        /// </summary>
        private JoinClause JoinToValue(AssetJoin join)
        {
            var tbl = JoinToValue(join.MainTable, join.Map, join.Generate, join.JoinMomentSlice);
            tbl.PromoteToInner();
            return tbl;
        }

        private JoinClause JoinToValue(FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            // The cache key pairs the unwrapped table with Name plus Table, so a second request
            // for the same attribute on the same table reuses the join. The join matches KeyColumn
            // to the wrapper's Key column.
            var tableAlias = Name + Table;
            var tableUnwrapped = table.Unwrapped;
            var key = new Pair(tableUnwrapped, tableAlias);
            var join = (JoinClause)map[key];
            if (join == null)
            {
                join = tableUnwrapped.LeftJoin(Table, generate.Alias(tableAlias));
                join.OnFieldEqual(KeyColumn, table.Key);
                OnMoment(join, momentslice);
                map.Add(key, join);
            }
            return join;
        }

        public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator)
        {
            // View security is applied to the join before the value column is enlisted under the
            // token.
            join.ApplyViewSecurity();

            var fld = GetField(join);
            var col = join.EnlistColumn(fld, Token);
            SelectedAttribute selected = new SimpleSelectedAttribute(originator, col);

            return selected;
        }

        public override SelectColumn Select(SelectStatement select, FromClauseWrapper table, IDictionary map,
            AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            var tbl = JoinToValue(table, map, generate, momentslice);
            return select.Select(tbl[ValueColumn]);
        }

        private InsertStatement TrackedInsert(AssetUpdateBase update)
        {
            // When Tracked returns nothing, a plain statement is returned. Otherwise the statement
            // carries the tracking target, and its output clause reports KeyColumn to TrackMe
            // under the update's main asset type.
            var tracked = update.Tracked(true, false);
            if (tracked == null)
                return new InsertStatement(Table);

            var ret = new InsertStatement(Table, tracked);
            update.TrackMe(ret.OutputClause, ret.OutputClause.Inserted(KeyColumn), (AssetType)update.MainAssetType);
            return ret;
        }

        private UpdateStatement TrackedUpdate(AssetUpdateBase update)
        {
            // Same tracking pattern as TrackedInsert, applied to the update statement that closes
            // removed values.
            var tracked = update.Tracked(true, false);
            if (tracked == null)
                return new UpdateStatement(Table);

            var ret = new UpdateStatement(Table, tracked);
            update.TrackMe(ret.OutputClause, ret.OutputClause.Inserted(KeyColumn), (AssetType)update.MainAssetType);
            return ret;
        }
    }
}
