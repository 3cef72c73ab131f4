using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta.Rules;
using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.Meta {
  /// <summary>
  /// A relation stored as a foreign key column on the asset's table that points at the ID of the
  /// related asset type.
  /// </summary>
  internal class SimpleRelationDefinition : SimpleAttributeDefinition {
    private AssetType _parentassettype;
    protected readonly string ReciprocalName;
    // A Scope.Parent relation should directly compare Scope.ParentID = XYZ (rather than Scope.ID = XYZ). As context scoping was removed in 
    // V1 13.3 (and earlier versions), these two tokens should be considered and handled exactly the same. This check is made available 
    // to avoid the proliferation of literal string checking for both these tokens.
    // As an update process is underway to depricate Scope.Parent as the "Please Update Foundation" error suggests.
    private readonly bool _isScopeParent;
    private const string SCOPE_PARENT_TOKEN = "Scope.Parent";

    public SimpleRelationDefinition(string name, AssetType assettype, AssetType parentassettype, string reciprocalname, bool isrequired, bool isreadonly, 
      string validvaluesfilter, string newvalidvaluesfilter, string quickvaluesfilter, string newquickvaluesfilter,  string keycolumn, bool isbasic) 
      : base(name, assettype, ElviRa.AttributeType.Relation, isrequired, isreadonly, validvaluesfilter, newvalidvaluesfilter, quickvaluesfilter, newquickvaluesfilter, keycolumn, isbasic) {
      this._parentassettype = parentassettype;
      this.ReciprocalName = reciprocalname;
      // The flag is only set by the name-based constructor; the other constructors leave it false.
      _isScopeParent = Token == SCOPE_PARENT_TOKEN;
    }

    public SimpleRelationDefinition(AssetType assettype, SimpleRelationDefinition basedef) : base(assettype, basedef) {
      this._parentassettype = basedef._parentassettype;
      this.ReciprocalName = basedef.ReciprocalName;
    }

    public SimpleRelationDefinition(SimpleRelationDefinition originaldef, AssetType downcasttype) : base(originaldef, downcasttype) {
      // A downcast copy points the relation at the downcast type rather than the original related
      // type.
      this._parentassettype = downcasttype;
      this.ReciprocalName = originaldef.ReciprocalName;
    }

    public SimpleRelationDefinition(SimpleRelationDefinition original, string newname) : base(original, newname) {
      this._parentassettype = original._parentassettype;
      this.ReciprocalName = original.ReciprocalName;
    }

    /// <summary>
    /// Provides a way for federated asset types to override the type of related asset.
    /// At the moment we only expect this to be used for non-persistent relations that can only ever be loaded
    /// from federated sources, but it may be useful for persistent relations in the future.
    /// </summary>
    /// <param name="relatedasset"></param>
    public override void OverrideRelatedAsset(AssetType relatedasset) {
      // The replacement must be the current related type or derive from it, or metadata loading
      // fails.
      if (!relatedasset.Is(this._parentassettype))
        throw new MetaLoadException("Invalid RelatedAssetType: " + relatedasset.Token);
      this._parentassettype = relatedasset;
    }

    public override void SetStandardRules() {
      base.SetStandardRules();
      // Read-only relations get no validation rule because they are never inserted or updated
      // through this attribute.
      if (!this.IsReadOnly) {
        IBusinessRule validate = new ValidateRelationRule(this.Meta, this);
        this.AddInsertRule(validate);
        this.AddUpdateRule(validate);
      }
    }

    //we need to distinguish between RelatedAssetType (or EffectiveAssetType) and AttributeType because some relations (aggregates, namely) don't fully implement the operations for the related type itself (for example, you can't select the ID attribute from an aggregate relation because we don't join to the target type)
    public override AssetType RelatedAssetType {
      get { return this._parentassettype; }
    }

    /// <summary>
    /// The related table's ID is compared instead of the local key column, which means the related
    /// asset is joined in.
    /// </summary>
    protected override FromClause.Field GetEffectiveField(AssetJoin join) {
      AssetJoin relatedjoin = this.JoinTo(join);
      return relatedjoin.MainTable["ID"];
    }

    public override AttributeDefinition ReciprocalRelation {
      get {
        if (this.ReciprocalName == null)
          return null;
        return this._parentassettype.GetAttributeDefinition(this.ReciprocalName);
      }
    }

    public override AttributeDefinition OrderByAttribute {
      get {
        IAttributeDefinition parentorderby = this.RelatedAssetType.DefaultOrderByAttribute;
        if (parentorderby == null)
          return null;
        // The order-by attribute is the dotted path through this relation, e.g. "Owner" plus
        // "Name" gives "Owner.Name"; no default order on the target means no ordering.
        return this.AssetType.GetAttributeDefinition(this.Name + "." + parentorderby.Name);
      }
    }

    public override AttributeDefinition DisplayByAttribute {
      get {
        IAttributeDefinition parentdisplay = this.RelatedAssetType.DefaultDisplayByAttribute;
        if (parentdisplay == null) {
          // With no display attribute on the target, the relation displays as itself.
          return this;
        } else {
          return this.AssetType.GetAttributeDefinition(this.Name + "." + parentdisplay.Name);
        }
      }
    }

    /// <summary>
    /// This method checks only the base chain of this specific instance, not any of its inheritors.
    /// We don't fully implement scope attributes on inheritors, so it shouldn't cause any issues for its use below.
    /// </summary>
    /// <returns></returns>
    private bool GetIsCannedRequired() {
      for (AttributeDefinition attrdef = this; attrdef != null; attrdef = attrdef.Base)
        if (attrdef.IsCannedRequired)
          return true;
      return false;
    }

    public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator) {
      AssetJoin relatedjoin = this.JoinTo(join);
      // The join is made inner only when the relation is required somewhere in its base chain, not
      // downcast, unfiltered, not the scope parent, and the join's type is this asset type or
      // derives from it; any of these could make an inner join drop rows that should show.
      bool promoteinner = GetIsCannedRequired() && !this.IsDowncast && this.FilterText == null && !this._isScopeParent && join.AssetType.Is(this.AssetType);
      relatedjoin.SetInnerPromotionStatus(promoteinner);
      return this.RelatedAssetType.IDAttribute.Enlist(relatedjoin, originator);
    }

    public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join) {
      // Inequalities on a relation compare the rank of the related asset when its default order-by
      // is a rank attribute; otherwise they fall through and are rejected.
      if (IsInequality(op)) {
        RankAttributeDefinition orderby = this.RelatedAssetType.DefaultOrderByAttribute as RankAttributeDefinition;
        if (orderby != null)
          return BuildInequalityPredicate(orderby, op, polarity, value, statement, join.MainTable, join.Map, join.Generate, join.Instigator, join.MomentSlice, join.AssetIdentity);
      }

      InequalityAndLikeNotSupported(op);

      // NB: We may create different relational structures depending on the associated value 
      // on the operation.  This is because dereferencing the relation may rely on the target 
      // type or on a conservative guess of the target type.  By perturbing the Predicate 
      // function evaluated (remanding it to attempt to optimize based on the structure 
      // resulting from the value argument), we can obtain more targeted SQL.  This also means 
      // the predicate may be evaluated once per instance of this relation attribute in each 
      // instance of an Asset being matched against.
      Predicate result = null;
      switch (GetPredicateMode(polarity, value)) {
        case PredicateMode.VectorizedList:
          // A list of several values without a null entry is matched by joining to a vector of
          // keys instead of an IN list.
          result = this.CreateVectorizedListPredicate(join.Builder.Batch, this.GetEffectiveField(join), ((IEnumerable)value).Cast<Oid>(), join.Generate);
          break;
        case PredicateMode.List:
          result = base.BuildPredicate(op, polarity, new TransformEnumerable((IEnumerable)value, AttributeDefinition.OidToKey), statement, join);
          break;
        case PredicateMode.Single:
          result = base.BuildPredicate(op, polarity, AttributeDefinition.OidToKey.Transform(value), statement, join);
          break;
        case PredicateMode.Existence:
          result = polarity ? Predicate.IsNotNull(GetEffectiveField(join)) : Predicate.IsNull(GetEffectiveField(join));
          break;
      }
      
      // For a downcast, a non-null key must also hit a row of the downcast type; a null key still
      // passes.
      if (this.IsDowncast) {
        AssetJoin relatedjoin = this.JoinTo(join);
        result = Predicate.And(
          result,
          Predicate.Or(
            Predicate.IsNull(GetField(join)),
            Predicate.IsNotNull(relatedjoin.MainTable["ID"])));
      }

      return result;
    }

    protected override AssetJoin InternalJoinTo(AssetJoin join) {
      FromClause.Field fkfield = this.GetField(join);
      Expression momentslice = this.EffectiveMomentSlice(join.JoinMomentSlice);
      AssetJoin relatedjoin = join.JoinTo(fkfield.From, fkfield, this.MakeJoinKey(fkfield, momentslice), this.RelatedAssetType, momentslice);
      this.ApplyAttributeFilter(relatedjoin);
      return relatedjoin;
    }

    //I strongly believe that this should be promoted to AttributeDefinition, but the AssetSmartJoin needs it to not be and the AssetJoin can't be downcast safely
    public object MakeJoinKey(FromClause.Field fkfield, Expression momentslice) {
      // The filter text is part of the join key, so differently filtered joins on the same column
      // are never merged into one.
      return AssetJoin.MakeJoinKey(fkfield, this.RelatedAssetType, momentslice) + this.FilterText;
    }

    public override SubSelectBuilder CreateSubSelect(SelectBuilder builder, AttributeDefinition originator, bool preserveIdentity) {
      FromClause.Field fkfield = this.GetField(builder.SelectionMain);
      SubSelectBuilder sub = builder.CreateSubSelect(this.RelatedAssetType, originator, this.EffectiveMomentSlice(builder.SelectionMain.JoinMomentSlice), preserveIdentity ? fkfield : null);
      FromClause subtable = this.RelatedAssetType.EnlistAssetTable(sub.SelectionMain);
      // The sub-select correlates on the related ID equal to the outer row's foreign key.
      subtable.OnFieldEqual("ID", sub.Correlation[builder.TranslateKey(fkfield)]);
      return sub;
    }

    protected override SubSelectBuilder InternalTreeBy(SelectBuilder builder, AttributeDefinition originator) {
      return this.CreateSubSelect(builder, originator);
    }

    protected override SelectBuilder InternalCreateRootOidSelect(Oid rootoid, object momentslice, IDictionary filtercontext, Oid instigator) {
      SelectBuilder builder = new DaddySelectBuilder(this.AssetType, momentslice, instigator) { FilterContext = filtercontext };  //we may need to keep track of this, but we may not as well
      this.AssetType.IDAttribute.SetCondition(true, rootoid, builder.SelectionStatement, builder.SelectionMain);
      // The root asset is selected by its own ID first; the builder's main join then moves across
      // this relation.
      builder.SelectionMain = this.JoinTo(builder.SelectionMain);
      return builder;
    }

    protected override SelectBuilder InternalGroupBy(SelectBuilder builder) {
      FromClause.Field fkfield = this.GetEffectiveField(builder.ProjectionMain);
      SelectBuilder sub = builder.CreateGroupSelect(this.RelatedAssetType, this, builder.ProjectionStatement, fkfield);
      SelectedAttribute groupby = this.Enlist(builder.ProjectionMain, this);
      sub.SetGroup(groupby);
      return sub;
    }

    #region Update Value Managing

    protected override void InternalQueueUpdate(AssetUpdate update, object value) {
      Oid newoid = value as Oid;
      // OIDs are resolved to their key parameter; any other value, such as an expression, passes
      // through unchanged.
      object exprvalue = newoid == null ? value : Resolve(newoid, update);
      base.InternalQueueUpdate(update, exprvalue);
    }

    protected override void InternalQueueInsert(AssetInsert insert, object value) {
      Oid newoid = value as Oid;
      object exprvalue = newoid == null ? value : Resolve(newoid, insert);
      base.InternalQueueInsert(insert, exprvalue);
    }

    protected override Expression InternalResolve(Oid oid, AssetUpdateBase update) {
      return update.Batch.InputParameter(update.Generate.Alias("new_" + this.Token), this.DbType, oid.Key);
    }

    #endregion

    #region Conditional Expression

    /// <summary>
    /// Gets an OID from a value as it may be provided to BuildPredicate, by
    /// weeding out Lists and treating them as a collection of possible OID values.
    /// 
    /// If the value is a list, the first entry in the list is treated as the OID. In
    /// cases where this function is invoked, the request is for an OID-like behavior
    /// and so having multiple OIDs of the same type is meaningless with respect to this
    /// function's goal.
    /// </summary>
    private static Oid GetSingleOid(object value) {
      // A list yields its first entry; an empty list throws from First.
      return (value as Oid) ?? ((IEnumerable)value).Cast<Oid>().First();
    }

    private Predicate BuildInequalityPredicate(RankAttributeDefinition orderby, OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
      // Use first specified value to create an expression for orderby attribute
      // to use in inequalities.
      value = GetSingleOid(value);
      object orderbyValue = AttributeDefinition.OidToKey.Transform(GetSingleOid(value));
      Expression orderbyValueExpression = orderby.GetExpression(table.Unwrapped, Expression.Infer(orderbyValue), momentslice, generate);

      // Perform join.
      FromClauseWrapper relatedtable = this.JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity);

      // Evaluate on orderby attribute, not the identity of the relation, since rank diff seems anticipated.
      return orderby.BuildPredicate(op, polarity, orderbyValueExpression, select, relatedtable, map, generate, instigator, momentslice, assetIdentity);
    }

    public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
      if (IsInequality(op)) {
        RankAttributeDefinition orderby = this.RelatedAssetType.DefaultOrderByAttribute as RankAttributeDefinition;
        if (orderby != null)
          return BuildInequalityPredicate(orderby, op, polarity, value, select, table, map, generate, instigator, momentslice, assetIdentity);
      }

      InequalityAndLikeNotSupported(op);

      // NB: We may create different relational structures depending on the associated value 
      // on the operation.  This is because dereferencing the relation may rely on the target 
      // type or on a conservative guess of the target type.  By perturbing the Predicate 
      // function evaluated (remanding it to attempt to optimize based on the structure 
      // resulting from the value argument), we can obtain more targeted SQL.  This also means 
      // the predicate may be evaluated once per instance of this relation attribute in each 
      // instance of an Asset being matched against.
      Predicate result = null;
      FromClause.Field fromfield = this.GetField(select, table, map, generate, momentslice);
      switch (GetPredicateMode(polarity, value)) {
        case PredicateMode.VectorizedList:
          result = this.CreateVectorizedListPredicate((Batch)map["Batch"], fromfield, ((IEnumerable)value).Cast<Oid>(), generate);
          break;
        case PredicateMode.List:
          result = base.BuildPredicate(op, polarity, new TransformEnumerable((IEnumerable)value, AttributeDefinition.OidToKey), select, table, map, generate, instigator, momentslice, assetIdentity);
          break;
        case PredicateMode.Single:
          result = base.BuildPredicate(op, polarity, AttributeDefinition.OidToKey.Transform(value), select, table, map, generate, instigator, momentslice, assetIdentity);
          break;
        case PredicateMode.Existence:
          result = polarity ? Predicate.IsNotNull(fromfield) : Predicate.IsNull(fromfield);
          break;
      }
      if (this.IsDowncast) {
        FromClauseWrapper relatedtable = this.JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity);
        result = Predicate.And(
          result, 
          Predicate.Or(
            Predicate.IsNull(fromfield),
            Predicate.IsNotNull(relatedtable.Key)));
      }
      return result;
    }

    protected enum PredicateMode {
      VectorizedList, List, Single, Existence
    }

    protected static PredicateMode GetPredicateMode(bool polarity, object value) {
      // A null value tests only whether the relation is set or unset.
      if (value == null)
        return PredicateMode.Existence;
      if (value.IsList()) {
        //this assumes that you'll only query for this if you're actually checking that the result is bound,fails somewhat silently if you use it as such
        if (polarity && value is IList && ((IList)value).Count > 1 && !((IEnumerable)value).Cast<Oid>().Contains(Oid.Null))
          return PredicateMode.VectorizedList;
        return PredicateMode.List;
      }
      return PredicateMode.Single;
    }

    #endregion

    #region Subquery Generation

    public override bool GroupedSubqueryIncludesAssetIdentity(FromClauseWrapper table, Expression assetIdentity) {
      // Grouping is by the related asset's key, so the asset's own identity is never part of the
      // grouped subquery.
      return false;
    }

    public override void CreateCorrelatedSubquery(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity, out SimpleSelectStatement subselect, out FromClauseWrapper subtable) {
      FromClause primarytable = this.EnlistBaseTable(select, table, map, generate, momentslice);
      subselect = new SimpleSelectStatement();
      momentslice = this.EffectiveMomentSlice(momentslice);
      FromClause mytable = this.RelatedAssetType.EnlistTable(subselect, map, generate, momentslice);
      // The related table joins on its ID matching this asset's foreign key column.
      mytable.OnFieldEqual("ID", primarytable[this.Column]);
      subtable = mytable;
    }

    public override Expression CreateGroupedSubquery(IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, out SimpleSelectStatement subselect, out FromClauseWrapper subtable) {
      subselect = new SimpleSelectStatement();
      momentslice = this.EffectiveMomentSlice(momentslice);
      subtable = this.RelatedAssetType.EnlistTable(subselect, map, generate, momentslice);
      // The grouped subquery groups by the related key and returns it for the caller to correlate
      // on.
      subselect.GroupBy(subtable.Key);
      return subtable.Key;
    }

    public override FromClause.Field GetRollupJoinFrom(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentSlice) {
      FromClause primarytable = this.EnlistBaseTable(select, table, map, generate, momentSlice);
      return primarytable[this.Column];
    }

    public override FromClauseWrapper JoinTo(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity) {
      FromClause primarytable = this.EnlistBaseTable(select, table, map, generate, momentslice);
      momentslice = this.EffectiveMomentSlice(momentslice);
      FromClause.Field fkfield = primarytable[this.Column];
      FromClause relatedtable = AssetJoin.EnlistRelatedTable(this.RelatedAssetType, fkfield, this.MakeJoinKey(fkfield, momentslice), select, primarytable, map, generate, momentslice);
      this.ApplyAttributeFilter(select, relatedtable, map, generate, instigator, momentslice, assetIdentity);
      return relatedtable;
    }

    public override FromClause JoinEffectiveACL(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice) {
      FromClause primarytable = this.EnlistBaseTable(select, table, map, generate, momentslice);
      //we can look up existing joins based on both tables and name
      Pair joinID = new Pair(primarytable, "EffectiveACL");
      JoinClause acljoin = (JoinClause)map[joinID];
      if (acljoin == null) {
        acljoin = primarytable.LeftJoin("EffectiveACL", generate.Alias("JoinedEffectiveACL"));
        // The ACL row is keyed by the foreign key as scope and the instigator as member; it is a
        // left join, so a missing row still keeps the asset.
        acljoin.OnFieldsEqual("ScopeID", this.Column);
        acljoin.OnFieldEqual("MemberID", instigator);
        map.Add(joinID, acljoin);
      }
      return acljoin;
    }

    public override void SecureViewable(AssetType assettype, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice) {
      // Skipped when there is no instigator or the type has no subtypes and a zero view mask, and
      // done at most once per table through the map marker.
      if (!NeedsViewSecurity(instigator, assettype) || IsAlreadySecured(table, map)) return;
      FromClause primarytable = this.EnlistBaseTable(select, table, map, generate, momentslice);
      // The table becomes an inner join so the rights check added to its join condition actually
      // removes rows.
      primarytable.PromoteToInner(table.Unwrapped);
      Expression scope = primarytable[this.Column];
      generate = generate.GetSubGenerator(assettype.Token);
      // A type with subtypes needs the rights of each row's actual type, read from the asset type
      // table; otherwise the type's own view mask is a constant.
      if (assettype.HasTypes) {
        SecureViewableOfUnknownType(primarytable, scope, instigator, generate);
      } else {
        SecureViewableOfKnownType(primarytable, scope, instigator, assettype.ViewRights.Mask, generate);
      }
      MarkAsSecured(table, map);
    }

    public override SearchBuilder FindRelated(SearchBuilder searchBuilder) {
      SearchBuilder.IRelatedSearchBuilder relatedSearchBuilder = searchBuilder.SearchRelatedTo(AssetType.ReadTableNow, Column);
      relatedSearchBuilder.ApplyAttributeFilter(this);
      if (IsDowncast) {
        relatedSearchBuilder.ByAsset(RelatedAssetType.ReadTableNow);
      }
      return relatedSearchBuilder.RelatedSearchBuilder;
    }

    private static bool IsAlreadySecured(FromClauseWrapper table, IDictionary map) {
      return map.Contains(GetSecuredKey(table));
    }

    private static void MarkAsSecured(FromClauseWrapper table, IDictionary map) {
      map.Add(GetSecuredKey(table), null);
    }

    private static Pair GetSecuredKey(FromClauseWrapper table) {
      return new Pair(table.Unwrapped, "Secured");
    }

    private static bool NeedsViewSecurity(Expression instigator, IAssetType assettype) {
      return !ReferenceEquals(instigator, Expression.Null()) && (assettype.HasTypes || assettype.ViewRights.Mask != 0);
    }

    private static void SecureViewableOfUnknownType(FromClause mytable, Expression scope, Expression instigator, AliasGenerator generate) {
      JoinClause typejoin = mytable.InnerJoin("AssetType_Now", generate.Alias("AssetType"));
      typejoin.OnFieldsEqual("Name", "AssetType");
      Expression neededrights = typejoin["EffectiveViewRights"];
      typejoin.On(RightsCheckPredicate(scope, instigator, neededrights, generate));
    }

    private static void SecureViewableOfKnownType(FromClause mytable, Expression scope, Expression instigator, long neededrights, AliasGenerator generate) {
      mytable.On(RightsCheckPredicate(scope, instigator, (Expression)neededrights, generate));
    }

    private static Predicate RightsCheckPredicate(Expression scope, Expression instigator, Expression neededRights, AliasGenerator generate) {
      SimpleSelectStatement subselect = new SimpleSelectStatement();
      FromClause acltable = subselect.From("EffectiveACL", generate.Alias("EffectiveACL"));
      acltable.OnFieldEqual("MemberID", instigator);
      acltable.OnFieldEqual("ScopeID", scope);
      subselect.Select(acltable["RightsMask"]);
      // A user with no ACL row gets zero rights, which passes only when no bits are needed; e.g.
      // needed mask 5 against rights 7 passes, against 4 fails.
      Expression currentrights = Expression.IfNull(Expression.Subquery(subselect), Expression.Zero());
      return Predicate.AllBitsSet(currentrights, neededRights);
    }

    /// <summary>
    /// This should probably be on AssetType, but that's a quagmire, either for now or later, and at the moment, the helper functions it will use are on SimpleRelationDefinition
    /// </summary>
    /// <param name="batch"></param>
    /// <param name="idfield"></param>
    /// <param name="oids"></param>
    /// <param name="generate"></param>
    /// <returns></returns>
    protected Predicate CreateVectorizedListPredicate(Batch batch, FromClause.Field idfield, IEnumerable<Oid> oids, AliasGenerator generate) {
      Vector vector = new Vector(Expression.List(oids.Select(oid => oid.Key)));
      // The vector is left-joined on the ID, and a non-null vector value means the row's key is in
      // the list; each row matches at most one distinct key.
      JoinClause vectorjoin = idfield.From.LeftJoin(vector, generate.Alias("Filter"));
      vectorjoin.On(Predicate.Equal(vectorjoin[vector.FieldName], idfield));
      return vectorjoin[vector.FieldName].IsNotNull();
    }
    #endregion
  }
}
