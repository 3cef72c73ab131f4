/*
 * Maps a single-valued attribute onto one column of its asset type's table and builds the SQL
 * pieces for it: selected columns, predicates, ordering, text search and aggregates. The
 * AssetJoin-based methods call ApplyViewSecurity on the join before they read the field. Writes
 * turn each value into a batch parameter, then into a batch variable, and store it on the field
 * update for this column. Old values become variables only when first asked for, and are cached on
 * that field update so later reads reuse the same variable.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using ElviRa.Utility;
using ElviRa.Localization;
using ElviRa.Meta.Rules;
using ElviRa.Relational;

using LeftJoinClause = ElviRa.Relational.JoinClause;

namespace ElviRa.Meta {

  internal class SimpleAttributeDefinition : AttributeDefinition {
    /// <summary>
    /// Column name in the asset table. Every copy constructor carries it over unchanged, so renamed
    /// or downcast definitions still read the same column.
    /// </summary>
    protected readonly string Column;

    public SimpleAttributeDefinition(string name, AssetType assettype, AttributeType attributetype, 
      bool isrequired, bool isreadonly, string validvaluesfilter, string newvalidvaluesfilter, string quickvaluesfilter, string newquickvaluesfilter,  string attributecolumn, bool isbasic)
      : base(name, assettype, attributetype, isrequired, isreadonly, validvaluesfilter, newvalidvaluesfilter, quickvaluesfilter, newquickvaluesfilter, isbasic, true) {
      this.Column = attributecolumn;
    }

    public SimpleAttributeDefinition(AssetType assettype, SimpleAttributeDefinition basedef) : base(assettype, basedef) {
      this.Column = basedef.Column;
    }

    public SimpleAttributeDefinition(SimpleAttributeDefinition originaldef, AssetType downcasttype) : base(originaldef, downcasttype) {
      this.Column = originaldef.Column;
    }

    public SimpleAttributeDefinition(SimpleAttributeDefinition original, string newname) : base(original, newname) {
      this.Column = original.Column;
    }

    #region IAttributeDefinition Members

    public override bool IsMultivalue {
      get {
        return false;
      }
    }

    public override AssetType RelatedAssetType {
      get {
        return this.AssetType;
      }
    }

    /// <summary>
    /// Ordering by a simple attribute sorts on its own column.
    /// </summary>
    public override AttributeDefinition OrderByAttribute {
      get {
        return this;
      }
    }

    public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator) {
      // Security is applied before the field is taken, so the column comes from a join that
      // already carries view restrictions; the column is then enlisted under Token.
      join.ApplyViewSecurity();
      FromClause.Field field = this.GetField(join);
      SelectColumn column = join.EnlistColumn(field, this.Token);
      return new SimpleSelectedAttribute(originator, column);
    }

    /// <summary>
    /// A simple attribute needs no extra table, so joining returns the same join.
    /// </summary>
    protected override AssetJoin InternalJoinTo(AssetJoin join) {
      return join;
    }

    public override void SetSelect(SelectBuilder builder, AttributeDefinition originator) {
      builder.AddSelectedAttribute(this.Enlist(builder.ProjectionMain, originator));
    }

    public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join) {
      // Inequality and like operators are rejected before any field is enlisted; equality-style
      // predicates go against GetEffectiveField, which subclasses may point at another column.
      InequalityAndLikeNotSupported(op);
      join.ApplyViewSecurity();
      FromClause.Field field = this.GetEffectiveField(join);
      return this.InternalBuildPredicate(field, op, polarity, value);
    }

    protected override void InternalSetFind(string searchText, SearchBuilder searchBuilder) {
      // Searches this column of the asset type's current read table for the text as a
      // case-insensitive substring.
      searchBuilder.SearchInTable(this.AssetType.ReadTableNow).WhereColumn(this.Column).ContainsIgnoringCase(searchText);
    }

    public override void SetOrder(ElviRa.Order direction, AssetJoin join) {
      join.ApplyViewSecurity();
      FromClause.Field byattr = this.GetField(join);
      // Order.Ascending maps to Sort.Ascending; any other direction sorts descending.
      join.SelectStatement.OrderBy(byattr, direction == Order.Ascending ? Sort.Ascending : Sort.Descending);
    }

    protected override void InternalQueueUpdate(AssetUpdate update, object value) {
      // A value that is already an Expression is used as is; any other value becomes an input
      // parameter aliased from "new_" plus Token and typed by DbType.
      Expression expr = value as Expression ?? update.Batch.InputParameter(update.Generate.Alias("new_" + this.Token), this.DbType, value);
      this.InternalSetNewValue(update, expr);
    }

    protected override void InternalQueueInsert(AssetInsert insert, object value) {
      Expression expr = value as Expression ?? insert.Batch.InputParameter(insert.Generate.Alias("new_" + this.Token), this.DbType, value);
      this.InternalSetNewValue(insert, expr);
    }

    protected override void InternalBackfillInsert(AssetInsert insert) {
      // The default rule fills the column only when nothing was queued for it, so a value set
      // explicitly on the insert is kept.
      if (this.DefaultRule != null && !this.HasNewValue(insert))
        this.SetNewValue(insert, this.DefaultRule.DefaultValue(insert, this)); 
    }


    #region Update Expression Access

    private FieldUpdate LookupFieldUpdate(AssetUpdateBase update) {
      // Keyed by asset type and column, so every definition of this type that reads the same
      // column shares one field update.
      return update.GetFieldUpdate(this.AssetType, this.Column);
    }

    protected override Expression InternalOriginalExpression(AssetUpdateBase update) {
     FieldUpdate fieldupdate = this.LookupFieldUpdate(update);
      // The old-value variable is created on first request and stored, so repeated calls return
      // the same Variable.
      if (!fieldupdate.HasOldValue)
        fieldupdate.OldValue = this.CreateOriginalExpression(update);
      return fieldupdate.OldValue;
    }

    protected override Expression InternalFinalExpression(AssetUpdateBase update) {
      FieldUpdate fieldupdate = this.LookupFieldUpdate(update);
      
      // A queued new value wins; otherwise the final value falls back to the old value, created
      // lazily as in InternalOriginalExpression.
      if (fieldupdate.HasNewValue)
        return fieldupdate.NewValue;
      
      if (!fieldupdate.HasOldValue)
        fieldupdate.OldValue = this.CreateOriginalExpression(update);
      
      return fieldupdate.OldValue;
    }

    private Variable CreateOriginalExpression(AssetUpdateBase update) {
      return update.Batch.Variable(update.Generate.Alias("old_" + this.Token), this.DbType);
    }

    protected override bool InternalHasNewValue(AssetUpdateBase update) {
      FieldUpdate fieldupdate = this.LookupFieldUpdate(update);
      // A missing field update counts as having no new value.
      return fieldupdate != null && fieldupdate.HasNewValue;
    }

    protected override void InternalSetNewValue(AssetUpdateBase update, Expression expr) {
      FieldUpdate fieldupdate = update.GetFieldUpdate(this.AssetType, this.Column);
      Variable tempvar = expr as Variable;
      // A non-Variable expression, such as the parameter made in InternalQueueUpdate, is copied
      // into a fresh "new_" variable by an assignment statement added to the update, so NewValue
      // ends up a Variable either way.
      if (tempvar == null) {
        tempvar = update.Batch.Variable(update.Generate.Alias("new_" + this.Token), this.DbType);
        SimpleSelectStatement assignstmt = new SimpleSelectStatement();
        assignstmt.Assign(tempvar, expr);
        update.AddNewValueAssignment(assignstmt);
      }
      fieldupdate.NewValue = tempvar;
    }

    #endregion

    #region Expression Access

    protected virtual FromClause.Field GetField(AssetJoin join) {
      // When Base is set, the table comes from the base definition's asset type, so an inherited
      // attribute reads its column from the table of the type that declares it.
      FromClause mytable = this.Base == null ? this.AssetType.EnlistAssetTable(join) : this.Base.AssetType.EnlistAssetTable(join);
      return mytable[this.Column];
    }

    //we need to distinguish between GetField() and GetEffectiveField() because, when we're getting the effective (or related) asset, we actually want the clustering key, ID, so that database indexes can be used
    protected virtual FromClause.Field GetEffectiveField(AssetJoin join) {
      return this.GetField(join);
    }

    protected virtual FromClause.Field GetField(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice) {
      // In the statement-based path the table is enlisted through EnlistBaseTable with the given
      // map and alias generator, and no view security is applied here.
      FromClause mytable = this.EnlistBaseTable(select, table, map, generate, momentslice);
      return mytable[this.Column];
    }

    public override Expression GetExpression(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
      return this.GetField(select, table, map, generate, momentslice);
    }

    public override SelectColumn Select(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
      return select.Select(this.GetExpression(select, table, map, generate, instigator, momentslice, assetIdentity));
    }

    public override SelectColumn SelectAggregate(SelectStatement select, FromClauseWrapper table, IAggregateOperation aggregation, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
      Expression aggregablevalue = this.GetExpression(select, table, map, generate, instigator, momentslice, assetIdentity);
      // The aggregate wraps the plain column expression, and the result column is aliased by
      // GenerateAlias from the aggregation.
      return select.Select(aggregation.Aggregate(aggregablevalue), this.GenerateAlias(aggregation, generate));
    }

    public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
      // Same rule as the join-based overload: inequality and like are refused before the field is
      // enlisted.
      InequalityAndLikeNotSupported(op);
      FromClause.Field fromfield = this.GetField(select, table, map, generate, momentslice);
      return this.InternalBuildPredicate(fromfield, op, polarity, value);
    }

    #endregion

    #endregion
  }
}
