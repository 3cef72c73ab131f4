/*
 * Serves as the shared base for attributes whose column holds an integer key into a separate
 * string store table rather than the text itself. Reads resolve the store's field from the owning
 * asset table, which is the base definition's table when the attribute is inherited. Like
 * comparisons become full-text predicates restricted to this definition, and all other operators
 * go to SimpleAttributeDefinition. Inserts and updates follow one order: StringToID turns the
 * value into a key, that key is set as the new column value, and then a tracking change is
 * registered. Subclasses change how keys are produced by overriding StringToID or
 * GetStringToKeyStatement.
 */
using System;
using System.Collections;
using System.Data;
using ElviRa.Data;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    internal abstract class SimpleTextAttributeDefinitionBase : SimpleAttributeDefinition
    {
        /// <summary>
        /// Shared with every definition created through the inheriting constructor, so an inherited
        /// definition reads and writes the same store table.
        /// </summary>
        protected readonly StringStoreModel Strings;
        /// <summary>
        /// Captured from Token once and then copied by the inheriting constructor, so derived
        /// definitions report their base's Definition rather than their own Token.
        /// </summary>
        private readonly string _definition;

        public SimpleTextAttributeDefinitionBase(string name, AssetType assettype, AttributeType attributetype, bool isrequired, bool isreadonly, string attributecolumn, StringStoreModel strings, bool isbasic) :
            base(name, assettype, attributetype, isrequired, isreadonly,
                null, null, null, null, attributecolumn, isbasic)
        {
            Strings = strings;
            _definition = Token;
        }

        public SimpleTextAttributeDefinitionBase(AssetType assettype, SimpleTextAttributeDefinitionBase basedef) :
            base(assettype, basedef)
        {
            Strings = basedef.Strings;
            _definition = basedef._definition;
        }

        protected override string Definition
        {
            get { return _definition; }
        }

        protected override FromClause.Field GetField(AssetJoin join)
        {
            var mytable = Base == null ? AssetType.EnlistAssetTable(join) : Base.AssetType.EnlistAssetTable(join);
            return GetStringField(mytable, join.Map, join.Generate);
        }

        protected override FromClause.Field GetField(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            var mytable = EnlistBaseTable(select, table, map, generate, momentslice);
            return GetStringField(mytable, map, generate);
        }

        /// <summary>
        /// Order matters: the key expression must exist before it is set as the new value and
        /// tracked, and both steps use that same expression.
        /// </summary>
        protected override void InternalQueueInsert(AssetInsert insert, object value)
        {
            var newID = StringToID(insert, value);
            InternalSetNewValue(insert, newID);
            TrackString(insert, newID);
        }

        protected override void InternalQueueUpdate(AssetUpdate update, object value)
        {
            var newID = StringToID(update, value);
            InternalSetNewValue(update, newID);
            TrackString(update, newID);
        }

        /// <summary>
        /// Queues a cascading change that links this asset's ID, this definition and the string key
        /// in the store.
        /// </summary>
        private void TrackString(IBusinessRuleContext ctx, Expression stringID)
        {
            ctx.AddCascadingChange(Strings.Track(ctx.ID, DefinitionExpression, stringID));
        }
        
        protected override void InternalSetFind(string searchText, SearchBuilder searchBuilder)
        {
            // Restricting to Definition keeps a search from matching the same text stored under other
            // attributes in the shared table.
            searchBuilder.SearchText(searchText, Strings.Table).WhereAttributeIs(Definition);
        }

        /// <summary>
        /// Declares an Int32 batch variable aliased from "new_" plus Token. Null or DB.Null assigns
        /// SQL null; anything else is converted by GetStringToKeyStatement. The variable is
        /// returned so the caller can set it as the column's new value.
        /// </summary>
        protected virtual Expression StringToID(AssetUpdateBase update, object value)
        {
            var id = update.Batch.Variable(update.Generate.Alias("new_" + Token), DbType.Int32);
            if (value == null || value == DB.Null)
            {
                var assign = new SimpleSelectStatement();
                assign.Assign(id, Expression.Null());
                update.AddNewValueAssignment(assign);
            }
            else
            {
                update.AddNewValueAssignment(GetStringToKeyStatement(update.Batch, update.Generate, id, value));
            }

            return id;
        }

        /// <summary>
        /// Like expects value to be an IEnumerable of search terms, and the cast throws otherwise.
        /// The field is narrowed to this definition, and view security is applied to the join
        /// before the predicate is built.
        /// </summary>
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join)
        {
            if (op == OpType.Like)
            {
                var field = GetAssetStringField(join);
                join.ApplyViewSecurity();
                return Predicate.FullText(field, (IEnumerable) value, polarity);
            }

            return base.BuildPredicate(op, polarity, value, statement, join);
        }

        /// <summary>
        /// The same Like handling as the join overload, but without a view security step.
        /// </summary>
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            if (op == OpType.Like)
            {
                var field = GetAssetStringField(select, table, map, generate, momentslice);
                return Predicate.FullText(field, (IEnumerable) value, polarity);
            }
            return base.BuildPredicate(op, polarity, value, select, table, map, generate, instigator, momentslice, assetIdentity);
        }

        /// <summary>
        /// Resolves the stored value without narrowing by definition; it is used for plain reads.
        /// </summary>
        private FromClause.Field GetStringField(FromClause mytable, IDictionary map, AliasGenerator generate)
        {
            return Strings.GetField(mytable, map, generate);
        }

        /// <summary>
        /// Passes DefinitionExpression so full-text matches only hit text stored for this
        /// attribute.
        /// </summary>
        private FromClause.Field GetAssetStringField(AssetJoin join)
        {
            var mytable = Base == null ? AssetType.EnlistAssetTable(join) : Base.AssetType.EnlistAssetTable(join);
            return Strings.GetField(mytable, join.Map, join.Generate, DefinitionExpression);
        }

        private FromClause.Field GetAssetStringField(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            var mytable = EnlistBaseTable(select, table, map, generate, momentslice);
            return Strings.GetField(mytable, map, generate, DefinitionExpression);
        }

        /// <summary>
        /// Casts the value to string, so a non-string value throws unless a subclass intercepts it
        /// first.
        /// </summary>
        protected virtual Statement GetStringToKeyStatement(Batch batch, AliasGenerator generate, Variable id, object value)
        {
            return Strings.StringToKey(batch, generate, id, (string)value);
        }
    }
}
