using ElviRa.Relational;
using System.Diagnostics.CodeAnalysis;
using System.Collections;

namespace ElviRa.Meta
{
	/// <summary>
	/// Filter attributes are special attributes that only exist while processing a where filter.
	/// The IS attribute forces the server to generate inline selects to check whether an asset meets
	/// the criteria of the attribute.
	/// 
	/// For example, we could select stories whichare Is= Members of Me.  This would force the
	/// back-end server to generate a list of assets assigngined to the member, then insert an in 
	/// predicate that checks against them.
	/// </summary>
	internal class IsAttributeDefinition : AttributeDefinition
	{
		public IsAttributeDefinition(AssetType assetType) : base("Is", assetType, AttributeType.Boolean, false, true, null, null, null, null, false, true) {}

		public IsAttributeDefinition(AttributeDefinition original, string newname) : base(original, newname) {}

		public override AssetType RelatedAssetType
		{
			get { return this.AssetType; }
		}

		public override bool IsMultivalue
		{
			get { return false; }
		}

		/// <summary>
		/// Select and Enlist both compute the filter as an expression and project it as a column.
		/// </summary>
		[AncestorOverride]
		public override void SetSelect(SelectBuilder builder, AttributeDefinition originator)
		{
			SelectedAttribute enlisted = Enlist(builder.ProjectionMain, originator);
			builder.AddSelectedAttribute(enlisted);
		}

		[AncestorOverride]
		public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator)
		{
			// View security is applied before the filter expression is built from the join.
			join.ApplyViewSecurity();
			Expression expression = GetExpression(join.SelectStatement, join.MainTable, join.Map, join.Generate, join.Instigator, join.MomentSlice, join.AssetIdentity);
			SelectColumn column = join.EnlistColumn(expression, Token);
			return new SimpleSelectedAttribute(this, column);
		}

        [AncestorOverride]
        public override SelectColumn Select(SelectStatement selectstatement, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
		{
			Expression filter = this.GetExpression(selectstatement, table, map, generate, instigator, momentslice, assetIdentity);
			return selectstatement.Select(filter, generate.Alias(Token));
		}

		[AncestorOverride]
		public override Expression GetExpression(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
		{
			Predicate predicate = this.BuildFilterPredicate(select, table, map, generate, instigator, momentslice, assetIdentity);
			// Without a filter predicate, Is evaluates to true, so every asset matches.
			return (Expression) predicate ?? Predicate.True();
		}
	}
}
