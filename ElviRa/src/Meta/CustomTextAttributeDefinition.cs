/*
 * Custom text attributes keep an integer key per asset and attribute, and the text itself lives in
 * the string store passed in at construction. Reads join this attribute's custom table row first
 * and then the string store to reach the text. Writes turn the value into an Int32 batch variable,
 * which is created once per update context and cached in the context map. They then queue a
 * tracking change with the store for the asset, the definition and that key. Like becomes a
 * full-text predicate over the store, and other operators go to the base class. The short-text
 * class uses a StringStoreModel, while the long-text class uses a LongStringStoreModel and also
 * accepts an existing LongString by its ID.
 */
using System;
using System.Collections;
using System.Data;

using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.Meta {

    internal abstract class CustomTextAttributeDefinitionBase:CustomAttributeDefinition {

        /// <summary>
        /// Copies made for another asset type take this same store from basedef, so they read and
        /// write the same string table.
        /// </summary>
        protected readonly StringStoreModel Strings;
        /// <summary>
        /// Set from Token once the base constructor has run; the copy constructor takes it from
        /// basedef instead of reading Token again.
        /// </summary>
        private readonly string _definition;

        public CustomTextAttributeDefinitionBase(string name,AssetType assettype,AttributeType attributetype,bool isreadonly,
            string table,string definitioncolumn,string keycolumn,string valuecolumn,StringStoreModel strings,
            bool isbasic,bool iscanned)
            :base(name,assettype,attributetype,isreadonly,null,null,null,null,
            table,definitioncolumn,keycolumn,valuecolumn,isbasic,iscanned) {
            Strings=strings;
            _definition=Token;
        }

        public CustomTextAttributeDefinitionBase(AssetType assettype,CustomTextAttributeDefinitionBase basedef)
            : base(assettype,basedef) {
            Strings=basedef.Strings;
            _definition=basedef._definition;
        }

        protected override string Definition { get { return _definition; } }

        /// <summary>
        /// Two joins are needed to read the text: CustomJoinTo reaches this attribute's row in the
        /// custom table, and GetStringField joins the string store from that row.
        /// </summary>
        protected override FromClause.Field GetField(AssetJoin join) {
            JoinClause customtable=CustomJoinTo(join);
            return GetStringField(customtable, join.Map, join.Generate);
        }

        protected override FromClause.Field GetField(FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice) {
            JoinClause customtable=CustomJoinTo(table,map,generate,momentslice);
            return GetStringField(customtable, map, generate);
        }

        /// <summary>
        /// Same two-step join as GetField, but the custom table is reached through the optimized
        /// sub-select builder.
        /// </summary>
        protected override FromClause.Field GetFieldOptimized(CustomSubSelectBuilder builder, AssetJoin assetJoin) {

            JoinClause customtable=CustomJoinToOptimized(builder, assetJoin);
            return GetStringField(customtable, assetJoin.Map, assetJoin.Generate);
        }

        protected override void InternalSetFind(string searchText,SearchBuilder searchBuilder) {
            
            // Text search runs against the shared string table, so it is narrowed to rows for this
            // attribute's definition; otherwise matches from other attributes would count.
            searchBuilder.SearchText(searchText,Strings.Table).WhereAttributeIs(Definition);
        }

        /// <summary>
        /// The added value is the key variable from StringToID, not the text, so the string is
        /// resolved to a key before it is written.
        /// </summary>
        protected override Expression ValueToAdd(AssetUpdateBase update,object value) {
            
            return StringToID(update,value);
        }

        /// <summary>
        /// Removing a single value is not supported for text attributes and is rejected through
        /// ThrowNotSupported.
        /// </summary>
        protected override Expression ValueToRemove(AssetUpdateBase update,object value) {
            
            ThrowNotSupported();
            return null;
        }

        protected override Variable CreateOriginalExpression(AssetUpdateBase update) {
            // Holds the key stored before the update, read by ValueExpressionSubquery for this
            // asset's ID into an Int32 variable aliased from "old_"+Token.
            return update.Batch.Variable(update.Generate.Alias("old_"+Token),DbType.Int32,ValueExpressionSubquery(update.ID));
        }

        /// <summary>
        /// The map key pairs the context with "new_"+Token, so the variable and its lookup
        /// statement are made once per context. For example, ValueToAdd followed by TrackString on
        /// the same insert returns the same variable. For DB.Null no lookup statement is queued, so
        /// nothing here assigns the variable.
        /// </summary>
        private Expression StringToID(IBusinessRuleContext update,object value) {
            
            string varname="new_"+Token;
            object varkey=new Pair(update,varname);
            Variable strid=(Variable)update.Map[varkey];
            if (strid==null) {
                strid=update.Batch.Variable(update.Generate.Alias(varname),DbType.Int32);
                update.Map.Add(varkey,strid);
                if (value!=DB.Null) {
                    var stringtoidstatement=GetStringToKeyStatement(update.Batch,update.Generate,strid,value);
					update.AddPrevalidation(stringtoidstatement);
                }
            }
            return strid;
        }

        private FromClause.Field GetStringField(FromClause mytable, IDictionary map, AliasGenerator generate) {
            
            return Strings.GetField(mytable,map,generate);
        }

        /// <summary>
        /// Virtual so the long-text class can handle values that already carry a key. Here the
        /// value is cast to string, so any other non-null type throws InvalidCastException.
        /// </summary>
        protected virtual Statement GetStringToKeyStatement(Batch batch,AliasGenerator generate,Variable id,object value) {
            return Strings.StringToKey(batch,generate,id,(string)value);
        }

        /// <summary>
        /// The base queues the write first; TrackString then reuses the cached key variable, so no
        /// second lookup is queued.
        /// </summary>
        protected override void InternalQueueInsert(AssetInsert insert,object value) {
            base.InternalQueueInsert(insert,value);
            TrackString(insert,value);
        }

        protected override void InternalQueueUpdate(AssetUpdate update,object value) {
            base.InternalQueueUpdate(update,value);
            TrackString(update,value);
        }

        /// <summary>
        /// Passes the asset ID, this attribute's definition expression and the key to
        /// Strings.Track, and queues the result as a cascading change of the context.
        /// </summary>
        private void TrackString(IBusinessRuleContext ctx,object stringValue) {
            var newValue = StringToID(ctx, stringValue);
            var track = Strings.Track(ctx.ID, DefinitionExpression, newValue);
            ctx.AddCascadingChange(track);
        }

        /// <summary>
        /// Like is matched as full text over the stored strings, and value must be an IEnumerable
        /// of search terms or the cast throws. Other operators are left to the base class.
        /// </summary>
        public override Predicate BuildPredicate(OpType op,bool polarity,object value,SelectStatement statement,AssetJoin join) {
            if (op==OpType.Like) {
                FromClause.Field expr=GetAssetStringField(join);
                join.ApplyViewSecurity();
                return Predicate.FullText(expr,(IEnumerable)value,polarity);
            }
            return base.BuildPredicate(op,polarity,value,statement,join);
        }

        public override Predicate BuildPredicate(OpType op,bool polarity,object value,SelectStatement select,FromClauseWrapper table,IDictionary map,AliasGenerator generate,Expression instigator,Expression momentslice,Expression assetIdentity) {
            if (op==OpType.Like) {
                FromClause.Field expr=GetAssetStringField(select,table,map,generate,momentslice);
                return Predicate.FullText(expr,(IEnumerable)value,polarity);
            }
            return base.BuildPredicate(op,polarity,value,select,table,map,generate,instigator,momentslice,assetIdentity);
        }

        /// <summary>
        /// Unlike GetStringField, this passes DefinitionExpression to the store so the text is
        /// narrowed to this attribute. It also makes the custom join inner, so assets with no row
        /// for this attribute drop out rather than matching through nulls.
        /// </summary>
        private FromClause.Field GetAssetStringField(AssetJoin join) {
            JoinClause customtable=CustomJoinTo(join);
            customtable.PromoteToInner();
            return Strings.GetField(customtable,join.Map,join.Generate,DefinitionExpression);
        }

        private FromClause.Field GetAssetStringField(SelectStatement select,FromClauseWrapper table,IDictionary map,AliasGenerator generate,Expression momentslice) {
            JoinClause customtable=CustomJoinTo(table,map,generate,momentslice);
            customtable.PromoteToInner();
            return Strings.GetField(customtable,map,generate,DefinitionExpression);
        }
    }

    /// <summary>
    /// Short text: fixes the type to AttributeType.Text and builds its own StringStoreModel from
    /// name and valuecolumn.
    /// </summary>
    internal class CustomTextAttributeDefinition:CustomTextAttributeDefinitionBase {

        public CustomTextAttributeDefinition(string name,AssetType assettype,bool isreadonly,
                string table,string definitioncolumn,string keycolumn,string valuecolumn,bool isbasic,bool iscanned)
            :base(name,assettype,AttributeType.Text,isreadonly,table,definitioncolumn,keycolumn,valuecolumn,new StringStoreModel(name,valuecolumn),isbasic,iscanned) {
        }

        public CustomTextAttributeDefinition(AssetType assettype,CustomTextAttributeDefinition basedef)
            : base(assettype,basedef) {
        }
    }

    /// <summary>
    /// Long text: uses a LongStringStoreModel, selects key and text together, refuses ordering and
    /// screens comparison operators.
    /// </summary>
    internal class CustomLongTextAttributeDefinition:CustomTextAttributeDefinitionBase {

        public CustomLongTextAttributeDefinition(string name,AssetType assettype,bool isreadonly,
                string table,string definitioncolumn,string keycolumn,string valuecolumn,bool isbasic,bool iscanned)
            :base(name,assettype,AttributeType.LongText,isreadonly,table,definitioncolumn,keycolumn,valuecolumn,new LongStringStoreModel(name,valuecolumn),isbasic,iscanned) {
        }

        public CustomLongTextAttributeDefinition(AssetType assettype,CustomLongTextAttributeDefinition basedef)
            : base(assettype,basedef) {
        }

        /// <summary>
        /// Enlists two columns, the raw key from the custom table's value column and the text from
        /// the string store aliased as Token, and hands both to LongStringSelectedAttribute.
        /// </summary>
        public override SelectedAttribute Enlist(AssetJoin join,AttributeDefinition originator) {
            join.ApplyViewSecurity();
            SelectColumn id=join.EnlistColumn(CustomJoinTo(join)[ValueColumn]);
            SelectColumn str=join.EnlistColumn(GetField(join),Token);
            return new LongStringSelectedAttribute(originator,id,str);
        }

        public override void SetOrder(Order direction,AssetJoin join) {
            ThrowNotSupported();
        }
        /// <summary>
        /// ValueComparisonNotSupported screens op first; anything it lets through, Like included,
        /// is then handled by the text base class.
        /// </summary>
        public override Predicate BuildPredicate(OpType op,bool polarity,object value,SelectStatement stmt,AssetJoin join) {
            ValueComparisonNotSupported(op);
            return base.BuildPredicate(op,polarity,value,stmt,join);
        }

        public override Predicate BuildPredicate(OpType op,bool polarity,object value,SelectStatement select,FromClauseWrapper table,IDictionary map,AliasGenerator generate,Expression instigator,Expression momentslice,Expression assetIdentity) {
            ValueComparisonNotSupported(op);
            return base.BuildPredicate(op,polarity,value,select,table,map,generate,instigator,momentslice,assetIdentity);
        }

        protected override Statement GetStringToKeyStatement(Batch batch,AliasGenerator generate,Variable id,object value) {
            
            // A LongString already carries its key, so the variable is assigned from its ID by a
            // plain select with no store lookup. Any other value goes through the string store as
            // in the base class.
            if (value is LongString) {
                SimpleSelectStatement stmt=new SimpleSelectStatement();
                stmt.Assign(id,(Expression)((LongString)value).ID);
                return stmt;
            } else {
                return base.GetStringToKeyStatement(batch,generate,id,value);
            }
        }
    }
}
