/*
 * Handles an asset number: a text attribute whose column is compared as an integer, and which is
 * selected together with the asset's type column. GetSearchExpression parses search text and
 * filter values into an integer, plus an asset type when a known prefix precedes a dash. Filters
 * then compare the number column and, if a type was found, the AssetType attribute as well. On
 * insert, the number is filled from a per-type GenerateNumber procedure.
 */
using System;
using System.Collections;
using System.Data;
using ElviRa.Relational;
using ElviRa.Utility.Extensions;

namespace ElviRa.Meta
{
	internal class AssetNumberAttributeDefinition : SimpleAttributeDefinition
	{
		/// <summary>
		/// Name of the column holding the asset's type, which Enlist selects alongside the number
		/// column.
		/// </summary>
		private readonly string TypeColumn;

		public AssetNumberAttributeDefinition(string name, AssetType assettype, string attributecolumn, string typecolumn, bool isbasic)
			: base(name, assettype, AttributeType.Text, false, true, null, null, null, null, attributecolumn, isbasic)
		{
			TypeColumn = typecolumn;
		}

		public AssetNumberAttributeDefinition(AssetType assettype, AssetNumberAttributeDefinition basedef)
			: base(assettype, basedef)
		{
			TypeColumn = basedef.TypeColumn;
		}

		public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator)
		{
			join.ApplyViewSecurity();
			var asset = (Base == null) ? AssetType.EnlistAssetTable(join) : Base.AssetType.EnlistAssetTable(join);
			var column = join.EnlistColumn(asset[Column]);
			var typecolumn = join.EnlistColumn(asset[TypeColumn]);
			var attribute = new AssetNumberSelectedAttribute(originator, column, typecolumn, Meta);

			return attribute;
		}

		/// <summary>
		/// Strings have '*' and '`' trimmed from both ends before parsing, and DB.Null becomes SQL
		/// NULL. Any other IConvertible goes through Convert.ToInt32. Anything else yields null,
		/// which callers treat as no usable value.
		/// </summary>
		private Expression GetSearchExpression(object value, out AssetType assettype)
		{
			assettype = null;
			var text = value as string;
			if (text != null)
			{
				return GetSearchExpression(text.Trim('*', '`'), ref assettype);
			}

			if (value == DB.Null)
				return Expression.Null();

			if (value is IConvertible)
				return Convert.ToInt32(value);

			return null;
		}

		/// <summary>
		/// Splits at '-' into a prefix and the rest. Example: "S-42" parses 42, then scans the
		/// concrete subtypes for one whose NumberPrefix equals "S" ignoring case, and sets it. An
		/// empty prefix returns the number with no type. A rest that is not an int, or an unknown
		/// prefix, returns null.
		/// </summary>
		private Expression GetSearchExpression(string value, ref AssetType assettype)
		{
			string prefix, rest;
			value.SplitPrefix('-', out prefix, out rest);

			int number;
			if (!int.TryParse(rest, out number))
				return null;
			if (prefix.Length == 0)
				return number;

			foreach (AssetType subtype in AssetType.ConcreteAssetTypes)
			{
				if (prefix.EqualsIgnoringCase(subtype.NumberPrefix))
				{
					assettype = subtype;
					return number;
				}
			}

			return null;
		}

		/// <summary>
		/// Search text that cannot be parsed adds no condition. Otherwise the text matches the
		/// number column in the current read table, and also the AssetType column if a prefix named
		/// a type.
		/// </summary>
		protected override void InternalSetFind(string searchText, SearchBuilder searchBuilder)
		{
			AssetType assettype;
			var numericValue = GetSearchExpression(searchText.Trim(), out assettype);
			if (numericValue != null)
			{
				var selector = searchBuilder.SearchInTable(AssetType.ReadTableNow).WhereColumn(Column).IsEqualTo(numericValue);
				if (assettype != null)
					selector.AndColumn("AssetType").IsEqualTo(assettype.TokenExpression);
			}
		}

		/// <summary>
		/// For a list, each value is built with positive polarity. The results are OR'd, or
		/// reversed and AND'd for negative polarity. A null value adds one IS NULL or IS NOT NULL
		/// test instead of a per-value term. Example: polarity false with 5 and 7 gives (NOT number
		/// = 5 AND NOT number = 7) OR number IS NULL.
		/// </summary>
		public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join)
		{
			InequalityAndLikeNotSupported(op);

			if (value.IsList())
			{
				var valueList = (IEnumerable)value;
				var logic = polarity ? Predicate.Or() : Predicate.And();
				bool nulls = false;

				foreach (var val in valueList)
				{
					var pred = InternalBuildPredicate(true, val, statement, join);
					if (pred.Type == PredicateType.NullCheck)
					{
						nulls = true;
					}
					else
					{
						logic.Terms.Add(polarity ? pred : pred.Reverse());
					}
				}
				if (nulls)
				{
					var field = GetField(join);
					logic.Terms.Add(polarity ? Predicate.IsNull(field) : Predicate.IsNotNull(field));
				}
				else if (polarity == false)
				{
					logic = Predicate.Or(logic, Predicate.IsNull(GetField(join)));
				}
				return logic;
			}
			else
			{
				return InternalBuildPredicate(polarity, value, statement, join);
			}
		}

		/// <summary>
		/// Uses the same list handling as the AssetJoin overload, but the field comes from the
		/// explicit table, map and alias generator instead of from a join.
		/// </summary>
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
			InequalityAndLikeNotSupported(op);

			if (value.IsList())
			{
				var valueList = (IEnumerable)value;
				var logic = polarity ? Predicate.Or() : Predicate.And();
				bool nulls = false;

				foreach (object val in valueList)
				{
					var pred = InternalBuildPredicate(true, val, select, table, map, generate, instigator, momentslice, assetIdentity);
					if (pred.Type == PredicateType.NullCheck)
					{
						nulls = true;
					}
					else
					{
						logic.Terms.Add(polarity ? pred : pred.Reverse());
					}
				}
				if (nulls)
				{
					var field = GetField(select, table, map, generate, momentslice);
					logic.Terms.Add(polarity ? Predicate.IsNull(field) : Predicate.IsNotNull(field));
				}
				else if (polarity == false)
				{
					logic = Predicate.Or(logic, Predicate.IsNull(GetField(select, table, map, generate, momentslice)));
				}
				return logic;
			}
			else
			{
				return InternalBuildPredicate(polarity, value, select, table, map, generate, instigator, momentslice, assetIdentity);
			}
		}

		private Predicate InternalBuildPredicate(bool polarity, object value, SelectStatement statement, AssetJoin join)
		{
			// Starts from a predicate that matches nothing, or everything for negative polarity,
			// so a value that cannot be parsed leaves that constant in place.
			Predicate predicate = polarity ? Predicate.False() : Predicate.True();
			AssetType assettype;
			var numericValue = GetSearchExpression(value, out assettype);
			if (numericValue != null)
			{
				join.ApplyViewSecurity();
				var field = GetField(join);
				// A DB.Null value becomes an IS NULL or IS NOT NULL test, which the list callers
				// detect by its NullCheck type.
				if (Expression.Null() == numericValue)
				{
					predicate = polarity ? Predicate.IsNull(field) : Predicate.IsNotNull(field);
				}
				else
				{
					predicate = Predicate.Equal(field, numericValue);
					if (assettype != null)
						predicate = Predicate.And(predicate, AssetType.GetAttributeDefinition("AssetType").BuildPredicate(OpType.Equal, true, assettype, statement, join));
					// For negative polarity, the whole equality, including any type condition, is
					// reversed and null numbers are admitted. Example: excluding "S-42" gives
					// NOT(number = 42 AND type = S) OR number IS NULL.
					if (polarity == false)
						predicate = Predicate.Or(predicate.Reverse(), Predicate.IsNull(field));
				}
			}

			return predicate;
		}

		private Predicate InternalBuildPredicate(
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
			Predicate predicate = polarity ? Predicate.False() : Predicate.True();
			AssetType assettype;
			var numericValue = GetSearchExpression(value, out assettype);
			if (numericValue != null)
			{
				var field = GetField(select, table, map, generate, momentslice);
				if (Expression.Null() == numericValue)
				{
					predicate = polarity ? Predicate.IsNull(field) : Predicate.IsNotNull(field);
				}
				else
				{
					predicate = Predicate.Equal(field, numericValue);
					if (assettype != null)
						predicate = Predicate.And(
							predicate,
							AssetType.GetAttributeDefinition("AssetType").BuildPredicate(
								OpType.Equal,
								true,
								assettype,
								select,
								table,
								map,
								generate,
								instigator,
								momentslice,
								assetIdentity));
					if (polarity == false)
						predicate = Predicate.Or(predicate.Reverse(), Predicate.IsNull(field));
				}
			}

			return predicate;
		}
		
		protected override void InternalBackfillInsert(AssetInsert insert)
		{
			const DbType type = DbType.Int32;
			// A batch variable named by the alias generator receives the output parameter of the
			// GenerateNumber procedure for the main asset type's token. That variable becomes the
			// new value of this attribute's column.
			var number = insert.Batch.Variable(insert.Generate.Alias("number"), type);

			var generateProcedure = new ProcedureStatement("GenerateNumber_" + insert.MainAssetType.Token);
			generateProcedure.OutputParameter(number);
			insert.AddNewValueAssignment(generateProcedure);
			insert.GetFieldUpdate(AssetType, Column).NewValue = number;
		}

		public override void SetResolve(string name, SelectStatement select, FromClause table, IDictionary map, AliasGenerator generate, Expression instigator, Expression assetIdentity)
		{
			// Resolving by name parses the trimmed name like a positive filter value, passing a
			// null moment slice, and adds the resulting predicate to the WHERE clause.
			select.Where(InternalBuildPredicate(true, name.Trim(), select, (FromClauseWrapper)table, map, generate, instigator, Expression.Null(), assetIdentity));
		}
	}
}
