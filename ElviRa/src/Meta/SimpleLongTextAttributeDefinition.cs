/*
 * Defines a long-text attribute backed by a LongStringStoreModel. Reads return a
 * LongStringSelectedAttribute, which pairs the key column with the resolved text field. Value
 * comparisons are screened before the base handles them, and ordering throws. On write, an
 * existing LongString is linked by its ID instead of storing new text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.Data;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    internal class SimpleLongTextAttributeDefinition : SimpleTextAttributeDefinitionBase
    {

        public SimpleLongTextAttributeDefinition(string name, AssetType assettype, bool isrequired, bool isreadonly, string attributecolumn, bool isbasic) :
            // LongStringStoreModel extends StringStoreModel
            base(name, assettype, AttributeType.LongText, isrequired, isreadonly, attributecolumn, new LongStringStoreModel(name, attributecolumn), isbasic)
        {
        }

        public SimpleLongTextAttributeDefinition(AssetType assettype, SimpleLongTextAttributeDefinition basedef) :
            base(assettype, basedef)
        {
        }

        /// <summary>
        /// The key column comes from the base definition's asset table when this definition is
        /// inherited, so derived asset types join the same table. The text field is enlisted under
        /// the Token alias.
        /// </summary>
        public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator)
        {
            join.ApplyViewSecurity();
            var mytable = Base == null ? AssetType.EnlistAssetTable(join) : Base.AssetType.EnlistAssetTable(join);
            var mycolumn = join.EnlistColumn(mytable[Column]);
            var myexpression = GetField(join);
            var mysel = join.EnlistColumn(myexpression, Token);
            var rval = new LongStringSelectedAttribute(originator, mycolumn, mysel);

            return rval;
        }

        /// <summary>
        /// The operator is screened first; Like then becomes a full-text predicate in the base.
        /// </summary>
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join)
        {
            ValueComparisonNotSupported(op);
            return base.BuildPredicate(op, polarity, value, statement, join);
        }

        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            ValueComparisonNotSupported(op);
            return base.BuildPredicate(op, polarity, value, select, table, map, generate, instigator, momentslice, assetIdentity);
        }

        /// <summary>
        /// An already stored LongString is assigned its existing ID, so no new text row is written.
        /// Any other value falls through to the base, which casts it to string.
        /// </summary>
        protected override Statement GetStringToKeyStatement(Batch batch, AliasGenerator generate, Variable id, object value)
        {
            if (value is LongString)
            {
                var assign = new SimpleSelectStatement();
                assign.Assign(id, ((LongString) value).ID);
                return assign;
            }

            return base.GetStringToKeyStatement(batch, generate, id, value);
        }

        public override void SetOrder(Order direction, AssetJoin join)
        {
            ThrowNotSupported();
        }
    }
}
