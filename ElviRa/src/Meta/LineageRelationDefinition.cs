/*
 * Relates an asset to other assets through a lineage table whose rows hold a parent, a child and a
 * distance. Subclasses choose the parent and child columns and supply the recursive hierarchy
 * step. Before use, every query path here passes the lineage table through QualifyLineage, which
 * trims rows by distance. Joins run either from the related side (child equals the related ID) or
 * from the source side (parent equals the source key). JoinRelated joins the related asset table
 * only for downcasts; otherwise the lineage child column itself serves as the related key.
 */
namespace ElviRa.Meta {
	using System;
	using System.Collections;

	using ElviRa;
	using ElviRa.Relational;

	/// <summary>
	/// Throughout, ParentColumn is matched against the asset the relation starts from and
	/// ChildColumn against the related asset.
	/// </summary>
	internal abstract class LineageRelationDefinition : MultiRelationDefinition {
		protected readonly LineageHandler Lineage;
		protected readonly bool IncludeSelf;
		/// <summary>
		/// Upper bound on lineage distance; Int32.MaxValue adds no bound.
		/// </summary>
		private readonly int _maxdepth;
		protected abstract string ParentColumn { get; }
		protected abstract string ChildColumn { get; }
		protected abstract void EstablishHierarchy(SelectBuilder parent, SelectBuilder child);
		/// <summary>
		/// lineage must not be null, because its KeyColumn is read for the base call before any
		/// field is set.
		/// </summary>
		public LineageRelationDefinition(string name, AssetType assettype, AssetType relatedassettype, string reciprocalname, LineageHandler lineage, bool includeself, int maxdepth, bool isbasic)
			: base(name, assettype, relatedassettype, reciprocalname, null, null, null, null, lineage.KeyColumn, isbasic) {
			Lineage = lineage;
			IncludeSelf = includeself;
			_maxdepth = maxdepth;
		}
		public LineageRelationDefinition(LineageRelationDefinition original, string newname)
			: base(original, newname) {
			Lineage = original.Lineage;
			IncludeSelf = original.IncludeSelf;
			_maxdepth = original._maxdepth;
		}
		public LineageRelationDefinition(AssetType assettype, LineageRelationDefinition basedef)
			: base(assettype, basedef) {
			Lineage = basedef.Lineage;
			IncludeSelf = basedef.IncludeSelf;
			_maxdepth = basedef._maxdepth;
		}
		public LineageRelationDefinition(LineageRelationDefinition originaldef, AssetType downcasttype)
			: base(originaldef, downcasttype) {
			Lineage = originaldef.Lineage;
			IncludeSelf = originaldef.IncludeSelf;
			_maxdepth = originaldef._maxdepth;
		}

		/// <summary>
		/// Builds a correlated subselect of related assets: lineage is joined from the related
		/// side, its parent is tied to the outer row's ID, and results are suggested in distance
		/// order.
		/// </summary>
		public override SubSelectBuilder CreateSubSelect(SelectBuilder builder, AttributeDefinition originator, bool preserveIdentity) {
			var parent = builder.SelectionMain.MainTable[Lineage.IDColumn];
			var subselect = builder.CreateSubSelect(RelatedAssetType, originator, EffectiveMomentSlice(builder.SelectionMain.JoinMomentSlice), preserveIdentity ? parent : null);
			var join = LineageJoinFrom(subselect.SelectionMain);
			join.OnFieldEqual(ParentColumn, subselect.Correlation[builder.TranslateKey(parent)]);
			subselect.SuggestedOrder = join[Lineage.DistanceColumn];
			ApplyAttributeFilter(subselect.SelectionMain);
			return subselect;
		}
		/// <summary>
		/// Reverses direction: it selects related assets, joins back to the starting asset type
		/// through the lineage parent column, and pins that asset to rootoid.
		/// </summary>
		protected override SelectBuilder InternalCreateRootOidSelect(Oid rootoid, object momentslice, IDictionary filtercontext, Oid instigator) {
			var builder = new DaddySelectBuilder(RelatedAssetType, EffectiveMomentSlice(momentslice), instigator);
			builder.FilterContext = filtercontext;
			var join = LineageJoinFrom(builder.SelectionMain);
			var assetjoin = new AssetJoin(AssetType, builder.SelectionStatement, join[ParentColumn], builder, builder.SelectionMain.JoinMomentSlice, () => builder.SelectionMain.Identity);
			// Inner, so related rows whose lineage parent is not the root are dropped instead of
			// kept with nulls.
			AssetType.EnlistAssetTable(assetjoin).PromoteToInner();
			AssetType.IDAttribute.SetCondition(true, rootoid, builder.SelectionStatement, assetjoin);
			builder.SelectionMain.SaveJoinedAsset(assetjoin);
			ApplyAttributeFilter(builder.SelectionMain);
			return builder;
		}
		/// <summary>
		/// Yields ID IN (lineage parents of matching related assets), or NOT IN when polarity is
		/// false.
		/// </summary>
		public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join) {
			InequalityAndLikeNotSupported(op);
			var relatedselect = new SimpleSelectStatement();
			var relatedjoin = new AssetJoin(RelatedAssetType, relatedselect, null, join.Builder, EffectiveMomentSlice(join.JoinMomentSlice), join.GetIdentity, join.IsProjection);
			ApplyAttributeFilter(relatedjoin);
			// With a null value no ID condition is added, so the subquery lists every asset having
			// any related asset within the distance limits and the attribute filter.
			if (value != null) // not really a value
				RelatedAssetType.IDAttribute.SetCondition(true, value, relatedselect, relatedjoin);
			join.SaveJoinedAsset(relatedjoin);
			var lineage = LineageJoinFrom(relatedjoin);
			// The parent column holds the IDs of the starting assets the outer ID is tested
			// against.
			relatedselect.Select(lineage[ParentColumn]);
			var field = join.MainTable["ID"];
			if (!polarity)
				return Predicate.NotIn(field, Expression.Subquery(relatedselect));
			return Predicate.In(field, Expression.Subquery(relatedselect));
		}
		/// <summary>
		/// The plain tree-by subselect is built first, then the subclass links it to builder to
		/// form the recursion.
		/// </summary>
		protected override SubSelectBuilder InternalRecursiveTreeBy(SelectBuilder builder, AttributeDefinition originator) {
			var subbuilder = InternalTreeBy(builder, originator);
			EstablishHierarchy(builder, subbuilder);
			return subbuilder;
		}
		/// <summary>
		/// Joins outward from an existing join: lineage parent equals this asset's key, and the
		/// related join hangs off the lineage child column with the same effective moment slice.
		/// </summary>
		protected override AssetJoin InternalJoinTo(AssetJoin join) {
			var momentslice = EffectiveMomentSlice(join.JoinMomentSlice);
			// A left join, so source rows with no qualifying lineage row stay in the result.
			var lineage = LineageJoinTo(join.MainTable, join.Generate, momentslice);
			var related = new AssetJoin(RelatedAssetType, join.SelectStatement, lineage[ChildColumn], join.Builder, momentslice, join.GetIdentity);
			ApplyAttributeFilter(related);
			join.SaveJoinedAsset(related);
			return related;
		}
		/// <summary>
		/// Inner join with lineage child equal to the related ID, so related rows lacking a
		/// qualifying lineage row drop out.
		/// </summary>
		private JoinClause LineageJoinFrom(AssetJoin relatedjoin) {
			var related = RelatedAssetType.EnlistAssetTable(relatedjoin);
			var lineage = related.InnerJoin(Lineage.Table, relatedjoin.Generate.Alias(Lineage.Table));
			lineage.OnFieldsEqual(ChildColumn, Lineage.IDColumn);
			QualifyLineage(lineage, relatedjoin.JoinMomentSlice);
			return lineage;
		}

		private void QualifyLineage(FromClause lineage, Expression momentslice) {
			OnMoment(lineage, momentslice);
			QualifyLineage(lineage);
		}
		/// <summary>
		/// Example: IncludeSelf false with _maxdepth 2 keeps distances 1 and 2 only; IncludeSelf
		/// true with _maxdepth Int32.MaxValue adds no condition.
		/// </summary>
		private void QualifyLineage(FromClause lineage) {
			if (!IncludeSelf)
				lineage.On(Predicate.GreaterThan(lineage[Lineage.DistanceColumn], Expression.Zero()));
			if (_maxdepth < Int32.MaxValue)
				lineage.On(Predicate.LessOrEqual(lineage[Lineage.DistanceColumn], _maxdepth));
		}
		private JoinClause LineageJoinTo(FromClauseWrapper mytable, AliasGenerator generate, Expression momentslice) {
			var lineage = mytable.Unwrapped.LeftJoin(Lineage.Table, generate.Alias(Lineage.Table));
			lineage.OnFieldEqual(ParentColumn, mytable.Key);
			QualifyLineage(lineage, momentslice);
			return lineage;
		}
		/// <summary>
		/// Uncorrelated form: lineage is the FROM table, limited to rows whose parent equals id,
		/// and momentslice is handed back as its effective value.
		/// </summary>
		protected override void CreateSubquery(Expression id, IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity,
			out SimpleSelectStatement subselect, out FromClauseWrapper subtable) {
			momentslice = EffectiveMomentSlice(momentslice);
			subselect = new SimpleSelectStatement();
			var lineage = EnlistLineageTable(subselect, generate, momentslice);
			subtable = JoinRelated(subselect, lineage, map, generate, instigator, momentslice, assetIdentity);
			lineage.OnFieldEqual(ParentColumn, id);
		}
		/// <summary>
		/// Correlated form: instead of fixing the parent, the parent column is returned as
		/// correlationKey for the caller to match; the result is true in every case.
		/// </summary>
		public override bool CreateSubquery(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity,
			out SimpleSelectStatement subselect, out FromClauseWrapper subtable, out Expression correlationKey) {
			momentslice = EffectiveMomentSlice(momentslice);
			subselect = new SimpleSelectStatement();
			var lineage = EnlistLineageTable(subselect, generate, momentslice);
			correlationKey = lineage[ParentColumn];
			subtable = JoinRelated(subselect, lineage, map, generate, instigator, momentslice, assetIdentity);
			return true;
		}
		/// <summary>
		/// Groups related rows by lineage parent and also passes that column as the asset identity;
		/// the returned expression is the grouping key.
		/// </summary>
		public override Expression CreateGroupedSubquery(IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice,
			out SimpleSelectStatement subselect, out FromClauseWrapper subtable) {
			momentslice = EffectiveMomentSlice(momentslice);
			subselect = new SimpleSelectStatement();
			var lineage = EnlistLineageTable(subselect, generate, momentslice);
			subtable = JoinRelated(subselect, lineage, map, generate, instigator, momentslice, lineage[ParentColumn]);
			subselect.GroupBy(lineage[ParentColumn]);
			return lineage[ParentColumn];
		}
		private FromClause EnlistLineageTable(SelectStatement select, AliasGenerator generate, Expression momentSlice) {
			var lineage = select.From(Lineage.Table, generate.Alias(Lineage.Table));
			QualifyLineage(lineage, momentSlice);
			return lineage;
		}
		/// <summary>
		/// For a downcast, the related table is inner-joined on ID equal to lineage child, dropping
		/// children without a row in it; otherwise the lineage clause is wrapped with ChildColumn
		/// as key and no asset table is read.
		/// </summary>
		private FromClauseWrapper JoinRelated(SelectStatement select, FromClause lineage, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
			FromClauseWrapper result;
			if (IsDowncast) {
				var related = RelatedAssetType.EnlistTable(select, lineage, map, generate, momentslice);
				related.PromoteToInner();
				related.OnFieldEqual(Lineage.IDColumn, lineage[ChildColumn]);
				result = related;
			} else {
				result = new FromClauseWrapper(lineage, ChildColumn);
			}
			ApplyAttributeFilter(select, result, map, generate, instigator, momentslice, assetIdentity);
			return result;
		}
		public override FromClauseWrapper JoinTo(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity) {
			momentslice = EffectiveMomentSlice(momentslice);
			var lineage = LineageJoinTo(table, generate, momentslice);
			return JoinRelated(select, lineage, map, generate, instigator, momentslice, assetIdentity);
		}
		/// <summary>
		/// Map-based counterpart of the predicate above: the subquery starts from lineage and
		/// compares against table.Key, and a null value again adds no ID condition.
		/// </summary>
		public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
			InequalityAndLikeNotSupported(op);
			momentslice = EffectiveMomentSlice(momentslice);
			var relatedselect = new SimpleSelectStatement();
			var lineage = EnlistLineageTable(relatedselect, generate, momentslice);
			var related = JoinRelated(relatedselect, lineage, map, generate, instigator, momentslice, assetIdentity);
			if (value != null) // not really a value
				RelatedAssetType.IDAttribute.SetCondition(true, value, relatedselect, related, map, generate, instigator, momentslice, assetIdentity);
			relatedselect.Select(lineage[ParentColumn]);
			var field = table.Key;
			if (!polarity)
				return Predicate.NotIn(field, Expression.Subquery(relatedselect));
			return Predicate.In(field, Expression.Subquery(relatedselect));
		}
		/// <summary>
		/// The hierarchy search reads only the current state, so lineage is trimmed by distance
		/// without a moment condition, and a downcast limits results to the related type's current
		/// table.
		/// </summary>
		public override SearchBuilder FindRelated(SearchBuilder searchBuilder) {
			var hierarchysearch = searchBuilder.SearchRelatedHierarchyThrough(Lineage.Table, ParentColumn, ChildColumn);
			hierarchysearch.NowOnly();
			QualifyLineage(hierarchysearch.LineageTable);
			hierarchysearch.ApplyAttributeFilter(this);
			if (IsDowncast)
				hierarchysearch.ByAsset(RelatedAssetType.ReadTableNow);
			return hierarchysearch.RelatedSearchBuilder;
		}
	}
}
