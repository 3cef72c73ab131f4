/*
 * Resolves one column from either a history table or its "_Now" counterpart. The history table is
 * chosen when the context carries a moment slice. Initialize parses an initializer of the form
 * "Type,Table.Column" and must run before GetExpression. GetExpression joins the chosen table onto
 * the context table and returns the column from that join. The join is stored in the context map,
 * so every column resolved against the same base table and chosen table shares one join.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	///<summary>
	///Uses the table associated with the current or historical asset moment to get a specified column.
	///</summary> 
	public class AlternateColumn : IAttributeCalculation {
		AttributeType _resultType;
		string _table_hist;
		string _table_now;
		string _column;

		///<summary>
		///Initializes the alternate based on the parameters of the calculation.
		///</summary>
		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			// Pattern whitespace is ignored, so "Numeric,Workitem.Estimate" gives Type "Numeric",
			// Table "Workitem" and Column "Estimate", which makes _table_now "Workitem_Now";
			// spaces in the initializer make the match fail.
			var match = _rxParameter.Match(initializer);
			if(!match.Success)
				throw new MetaException("Invalid parameter");

			// Enum.Parse is case-sensitive here and throws ArgumentException when the Type group
			// names no AttributeType member.
			_resultType = (AttributeType)Enum.Parse(typeof(AttributeType), match.Groups["Type"].Value);
			_table_hist = match.Groups["Table"].Value;
			_table_now = _table_hist + "_Now";
			_column = match.Groups["Column"].Value;
		}

		public AttributeType ResultType { get { return _resultType; } }

		public Expression GetExpression(ICalculationContext ctx) {
			return GetAlternateTable(ctx, ctx.Table)[_column];
		}

		private static readonly Regex _rxParameter = new Regex(@"^ (?<Type> [\w\d]+ ) , (?<Table> [\w\d]+ ) \. (?<Column> [\w\d]+ ) $", RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.Compiled);
		private JoinClause GetAlternateTable(ICalculationContext ctx, FromClauseWrapper table) {
			// A moment slice counts as absent only when it is the very object that
			// Expression.Null() returns, because the test compares references.
			bool isHistorical = !ReferenceEquals(ctx.MomentSlice, Expression.Null());

			string alternateTable = isHistorical ? _table_hist : _table_now;

			// The key pairs the base table with the chosen table name, so current and historical
			// joins for the same base table are cached apart.
			object alternateTableKey = new Pair<FromClause, string>(table.Unwrapped, alternateTable);
			JoinClause join = ctx.Map[alternateTableKey] as JoinClause;
			if(join == null)
				ctx.Map[alternateTableKey] = join = JoinAlternateTable(ctx, table, alternateTable, isHistorical);

			return join;
		}

		private static JoinClause JoinAlternateTable(ICalculationContext ctx, FromClauseWrapper table, string alternateTable, bool isHistorical) {
			JoinClause join = table.Unwrapped.LeftJoin(alternateTable, ctx.Generate.Alias(alternateTable));
			join.OnFieldEqual("ID", table.Key);

			// Keeps the history row valid at the slice in the half-open range AuditBegin <= slice
			// < AuditEnd, where a null AuditEnd means still open; with rows [1,5) and [5,null) and
			// slice 5, only the second row matches.
			if(isHistorical) {
				join.On(Predicate.LessOrEqual(join["AuditBegin"], ctx.MomentSlice));
				join.On(Predicate.Or(
					Predicate.IsNull(join["AuditEnd"]),
					Predicate.LessThan(ctx.MomentSlice, join["AuditEnd"])
				));
			}

			return join;
		}
	}
}
