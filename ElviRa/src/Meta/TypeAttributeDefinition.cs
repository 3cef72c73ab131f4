/*
 * An attribute that stores an asset type token in a column; filters on it compare that column with
 * token expressions. A filter value can be a token string, an AssetType, or a list of either.
 * Types whose HasTypes is true compare against ConcreteTokenExpressions, others against their
 * single TokenExpression. Polarity selects equality or IN when true, and inequality or NOT IN when
 * false.
 */
namespace ElviRa.Meta
{
	using System;
	using System.Collections;

	using ElviRa;
	using ElviRa.Data;
	using ElviRa.Relational;

	internal class TypeAttributeDefinition : SimpleAttributeDefinition
	{
		public TypeAttributeDefinition(String name, AssetType assettype, Boolean isrequired, Boolean isreadonly, String typecolumn, Boolean isbasic) : base(name, assettype,ElviRa.AttributeType.AssetType,isrequired, isreadonly, null, null, null, null, typecolumn, isbasic)
		{     
		}

		public TypeAttributeDefinition(AssetType assettype, TypeAttributeDefinition basedef) : base(assettype,basedef)
		{
		}
		
		protected String TypeColumn
		{
			get
			{
				return Column;
			}
		}

		/// <summary>
		/// Forwards the join's main table, map, alias generator, instigator, moment slice and
		/// identity to the table overload.
		/// </summary>
		public override Predicate BuildPredicate(OpType op, Boolean polarity, object value, SelectStatement statement, AssetJoin join)
		{
			return BuildPredicate ( op, polarity, value, statement, (FromClauseWrapper) join.MainTable, join.Map, join.Generate, join.Instigator, join.JoinMomentSlice, join.AssetIdentity );
		}

		/// <summary>
		/// Throws ArgumentTypeException when the value is neither a string nor an AssetType, or
		/// when the token lookup yields null.
		/// </summary>
		private Expression TypeExpression(Object value)
		{
			AssetType assettype = null;
			if(value is String)
				assettype = (AssetType) Meta.GetAssetType((String) value);
			else if(value is AssetType)
				assettype = (AssetType) value;
			if(assettype == null)
				throw new ArgumentTypeException(value);
			return assettype.HasTypes ? assettype.ConcreteTokenExpressions : assettype.TokenExpression;				
		}

		private Predicate TypeEquals(Object value, FromClause.Field field)
		{
			return Predicate.Equal(field, TypeExpression(value) );
		}

		private Predicate TypeEquals(IEnumerable values, FromClause.Field field)
		{
			ListExpression list = Expression.List();
			foreach(object v in values)
				list.Add(TypeExpression(v) );
			return Predicate.In(field, list);
		}

		private Predicate TypeNotEquals(Object value, FromClause.Field field)
		{			
			return Predicate.NotEqual(field, TypeExpression(value));
		}
		private Predicate TypeNotEquals(IEnumerable values, FromClause.Field field)
		{
			ListExpression list = Expression.List();
			foreach(object v in values)
				list.Add(TypeExpression(v) );
			return Predicate.NotIn(field, list);
		}
		public override Predicate BuildPredicate(
			OpType op, Boolean polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
		{
			InequalityAndLikeNotSupported(op);

			FromClause.Field field = GetField(select, table, map, generate, momentslice);
			// Example: polarity false with a list of tokens "A" and "B" gives the field NOT IN the
			// token expressions of A and B; a single "A" with polarity true gives field = A's
			// token expression.
			return value.IsList() ? (polarity ? TypeEquals ((IEnumerable)value, field) : TypeNotEquals((IEnumerable)value, field))
				: (polarity ? TypeEquals(value, field) : TypeNotEquals(value, field));
		}
	}
}
