/*
 * Exposes an aggregate over another attribute as a single-valued attribute named with the wrapped
 * attribute's name, a dot, and the operation name. Enlisting in a select, selecting a column,
 * building a filter and ordering all obtain the same SQL expression from the wrapped attribute's
 * GetAggregateExpression. The wrapped definition and the operation decide the SQL, while this
 * class only places it in the statement. The AssetJoin overloads apply view security on the join
 * before asking for the expression.
 */
using System;
using System.Collections;
using ElviRa.Relational;
using ElviRa.Utility.Extensions;

namespace ElviRa.Meta
{
	internal class AggregatedAttributeDefinition : AttributeDefinition
	{
		private readonly AttributeDefinition _aggregated;
		private readonly IAggregateOperation _operation;

		/// <summary>
		/// Example: a wrapped attribute "Children" with an operation named "Count" gives
		/// "Children.Count". The result type comes from the operation. When the wrapped attribute
		/// has a base definition, the base aggregate of the same name is looked up on the base
		/// asset type.
		/// </summary>
		public AggregatedAttributeDefinition(AttributeDefinition aggregated, IAggregateOperation operation)
			: base(aggregated.Name + "." + operation.Name, aggregated.AssetType, operation.ResultType, false, true, null, null, null, null, false, aggregated.IsCanned)
		{
			_aggregated = aggregated;
			_operation = operation;
			if (aggregated.Base != null)
			{
				_basedef = aggregated.Base.AssetType.GetAttributeDefinition(aggregated.Name + "." + operation.Name);
			}
		}

		public override bool IsMultivalue
		{
			get { return false; }
		}

		public override AttributeDefinition JoinedBy
		{
			get { return _aggregated; }
		}

		public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator)
		{
			join.ApplyViewSecurity();
			var expression = GetExpression(
				join.SelectStatement,
				(FromClauseWrapper)join.MainTable,
				join.Map,
				join.Generate,
				join.Instigator,
				join.JoinMomentSlice,
				join.AssetIdentity);
			var column = join.EnlistColumn(expression, Token);
			return new SimpleSelectedAttribute(this, column);
		}

		public override void SetSelect(SelectBuilder builder, AttributeDefinition originator)
		{
			var attribute = Enlist(builder.ProjectionMain, originator);
			builder.AddSelectedAttribute(attribute);
		}

		public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join)
		{
			join.ApplyViewSecurity();
			return BuildPredicate(
				op,
				polarity,
				value,
				statement,
				(FromClauseWrapper)join.MainTable,
				join.Map,
				join.Generate,
				join.Instigator,
				join.JoinMomentSlice,
				join.AssetIdentity);
		}

		public override Expression GetExpression(
			SelectStatement select,
			FromClauseWrapper table,
			IDictionary map,
			AliasGenerator generate,
			Expression instigator,
			Expression momentslice,
			Expression assetIdentity)
		{
			return _aggregated.GetAggregateExpression(select, table, _operation, map, generate, instigator, momentslice, assetIdentity);
		}

		public override SelectColumn Select(
			SelectStatement select,
			FromClauseWrapper table,
			IDictionary map,
			AliasGenerator generate,
			Expression instigator,
			Expression momentslice,
			Expression assetIdentity)
		{

			var expression = GetExpression(
				select,
				table,
				map,
				generate,
				instigator,
				momentslice,
				assetIdentity);

			return select.Select(expression, generate.Alias(Token));
		}

		public override Predicate BuildPredicate(
			OpType op,
			bool polarity,
			object value,
			SelectStatement select,
			FromClauseWrapper table,
			IDictionary map,
			AliasGenerator generate,
			Expression instigator,
			Expression momentslice,
			Expression assetIdentity)
		{
			// Inequality and like operators are rejected first; the list, Exists and single-value
			// branches then cover Equal, Less and Greater.
			InequalityAndLikeNotSupported(op);
			var expression = GetExpression(
				select,
				table,
				map,
				generate,
				instigator,
				momentslice,
				assetIdentity);
			// Starts as False, so an operator not handled by the switches below yields a predicate
			// that matches nothing.
			Predicate predicate = Predicate.False();
			// A list value maps Equal to IN or NOT IN. Negative polarity flips each comparison:
			// Less with polarity false becomes greater-or-equal.
			if (value.IsList())
			{
				var valueList = (IEnumerable)value;
				switch (op)
				{
					case OpType.Equal:
						predicate = polarity ? Predicate.In(expression, valueList) : Predicate.NotIn(expression, valueList);
						break;
					case OpType.Less:
						predicate = polarity ? Predicate.LessThan(expression, valueList) : Predicate.GreaterOrEqual(expression, valueList);
						break;
					case OpType.Greater:
						predicate = polarity ? Predicate.GreaterThan(expression, valueList) : Predicate.LessOrEqual(expression, valueList);
						break;
				}
			}
			else if(op == OpType.Exists)
			{
				// Exists ignores the value and tests only whether the aggregate expression is
				// null.
				predicate = polarity ? Predicate.IsNotNull(expression) : Predicate.IsNull(expression);
			}
			else
			{
				// A single value is turned into an SQL expression by inference from its runtime
				// type.
				var valueexpression = Expression.Infer(value);
				switch (op)
				{
					case OpType.Equal:
						predicate = polarity ? Predicate.Equal(expression, valueexpression) : Predicate.NotEqual(expression, valueexpression);
						break;
					case OpType.Less:
						predicate = polarity ? Predicate.LessThan(expression, valueexpression) : Predicate.GreaterOrEqual(expression, valueexpression);
						break;
					case OpType.Greater:
						predicate = polarity ? Predicate.GreaterThan(expression, valueexpression) : Predicate.LessOrEqual(expression, valueexpression);
						break;
				}
			}
			return predicate;
		}

		public override AttributeDefinition OrderByAttribute
		{
			// Returning itself means SetOrder below sorts by the aggregate expression rather than
			// by the wrapped attribute.
			get { return this; }
		}

		public override void SetOrder(Order direction, AssetJoin join)
		{
			join.ApplyViewSecurity();
			var expression = GetExpression(
				join.SelectStatement,
				(FromClauseWrapper)join.MainTable,
				join.Map,
				join.Generate,
				join.Instigator,
				join.JoinMomentSlice,
				join.AssetIdentity);
			join.SelectStatement.OrderBy(expression, direction == Order.Ascending ? Sort.Ascending : Sort.Descending);
		}
	}
}
