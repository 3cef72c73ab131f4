/*
 * A single-valued attribute stored in a separate table, linked by an ID column equal to the asset
 * key, rather than in the asset's own table. Reads left-join that table once per from-clause and
 * cache the join in the shared map. As a result, every attribute stored in the same table reuses
 * one join. Writes share one UpdateOrInsertStatement per update and table, cached the same way.
 * That statement sets the column and inserts a missing row only if some attribute using it allows
 * inserts. Predicates go through a common operator check, and the attribute is not searchable.
 */
using System;
using System.Collections;
using System.Linq;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    internal class CredentialsAttributeDefinition : AttributeDefinition
    {
        /// <summary>
        /// These name the table holding the value and the column within it. The table must have an
        /// ID column matching the asset key.
        /// </summary>
        protected readonly string _tablename;
        protected readonly string _columnname;

        internal CredentialsAttributeDefinition( string name, AssetType assettype, AttributeType attributetype, bool isreadonly, string tablename, string columnname, bool isbasic )
            : base(name, assettype, attributetype, false, isreadonly, null, null, null, null, isbasic, true)
        {
            _tablename = tablename;
            _columnname = columnname;
        }

        public override bool IsMultivalue { get { return false; } }

        public override void SetSelect(SelectBuilder builder, AttributeDefinition originator)
        {
            builder.AddSelectedAttribute(Enlist(builder.ProjectionMain, originator));
        }

        /// <summary>
        /// The selection is cached per join and definition, so selecting the attribute twice on one
        /// join returns the same SelectedAttribute. View security is applied to the join before the
        /// column is enlisted.
        /// </summary>
        public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator)
        {
            var key = new Pair(join, this);

            var selected = (SelectedAttribute)join.Map[key];
            if (selected == null)
            {
                join.ApplyViewSecurity();
                var expr = join.EnlistColumn(GetField(join), Token);
                selected = new SimpleSelectedAttribute(originator, expr);
                join.Map.Add(key, selected);
            }
            return selected;
        }

        protected FromClause.Field GetField(AssetJoin join)
        {
            var jclause = GetLoginTableClause(join.MainTable, join.Map, join.Generate);
            return jclause[_columnname];
        }

        protected FromClause.Field GetField(FromClauseWrapper table, IDictionary map, AliasGenerator generate)
        {
            var jclause = GetLoginTableClause(table, map, generate);
            return jclause[_columnname];
        }

        /// <summary>
        /// A left join is used so assets without a row in the credentials table still appear, with
        /// a null column value. The cache key is the unwrapped table plus the table name.
        /// </summary>
        protected JoinClause GetLoginTableClause(FromClauseWrapper table, IDictionary map, AliasGenerator generate)
        {
            var key = new Pair(table.Unwrapped, _tablename);
            var jclause = (JoinClause)map[key];
            if (null == jclause)
            {
                jclause = table.Unwrapped.LeftJoin(_tablename, generate.Alias(_tablename));
                jclause.OnFieldEqual("ID", table.Key);
                map.Add(key, jclause);
            }
            return jclause;
        }

        /// <summary>
        /// The value becomes an input parameter whose alias is built from "new_" and the token. It
        /// is then written through InternalSetNewValue, which subclasses may override.
        /// </summary>
        protected override void InternalQueueUpdate(AssetUpdate update, object value)
        {
            InternalSetNewValue(update,
                update.Batch.InputParameter(update.Generate.Alias("new_" + Token), DbType, value));
        }

        protected override void InternalQueueInsert(AssetInsert insert, object value)
        {
            InternalSetNewValue(insert,
                insert.Batch.InputParameter(insert.Generate.Alias("new_" + Token), DbType, value));
        }

        protected override void InternalSetNewValue(AssetUpdateBase update, Expression expr)
        {
            var updateOrInsert = GetUpdateStatement(update);
            // The |= means the flag can only turn on. For example, if a username (CanInsert true)
            // and a password (false) are written in one update, the shared statement will insert.
            updateOrInsert.InsertIfNoUpdate |= CanInsert;
            updateOrInsert.Update(_columnname, expr);
        }

        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join)
        {
            // The operator is checked by InequalityAndLikeNotSupported before view security or any
            // join is added.
            InequalityAndLikeNotSupported(op);

            join.ApplyViewSecurity();
            var field = GetField(join);
            return InternalBuildPredicate(field, op, polarity, value);
        }

        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator,
            Expression momentslice, Expression assetIdentity)
        {
            InequalityAndLikeNotSupported(op);
            var field = GetField(table, map, generate);
            return InternalBuildPredicate(field, op, polarity, value);
        }

        /// <summary>
        /// Each update creates a single statement per table. It is keyed on ID, starts with inserts
        /// disabled, and is queued once as a multi-multi update.
        /// </summary>
        private UpdateOrInsertStatement GetUpdateStatement(AssetUpdateBase insert)
        {
            var key = new Pair(insert, _tablename);
            var ret = (UpdateOrInsertStatement)insert.Map[key];
            if (null == ret)
            {
                ret = new UpdateOrInsertStatement(_tablename);
                ret.InsertIfNoUpdate = false;
                ret.Key("ID", insert.ID);
                insert.Map.Add(key, ret);
                insert.AddMultiMultiUpdate(ret);
            }
            return ret;
        }

        protected virtual bool CanInsert { get { return false; } }

        protected override Expression InternalOriginalExpression(AssetUpdateBase update)
        {
            return FieldUpdateHelper.InternalOriginalExpression(update, Token, CreateOriginalExpression);
        }

        /// <summary>
        /// Reads the stored value directly from the credentials table by ID into an "old_"
        /// variable. It uses a plain From rather than the left join and applies no view security.
        /// The query is queued with the new-value assignments.
        /// </summary>
        protected Variable CreateOriginalExpression(AssetUpdateBase update)
        {
            var original = update.Batch.Variable(update.Generate.Alias("old_" + Token), DbType);
            var query = new SimpleSelectStatement();
            var source = query.From(_tablename);
            source.OnFieldEqual("ID", update.ID);
            query.Assign(original, source[_columnname]);
            update.AddNewValueAssignment(query);
            return original;
        }

        public override bool IsSearchable { get { return false; } }
    }
}
