using System.Collections;
using System.Diagnostics.CodeAnalysis;

using ElviRa.Relational;

namespace ElviRa.Meta
{
	/// <summary>
	/// MultiValueNativeStringAttributeDefintion
	/// </summary>
	internal class MultiValueNativeStringAttributeDefinition : MultivalueAttributeDefinition
	{
		public MultiValueNativeStringAttributeDefinition(string name, AssetType assettype, AttributeType attributetype, bool isreadonly, bool isbasic, string table, string keycolumn, string valuecolumn)
			: base(name, assettype, attributetype, isreadonly, isbasic, table, keycolumn, valuecolumn)
		{
			// The columns are set again after the base constructor, so they hold the values passed
			// here.
			Table = table;
			KeyColumn = keycolumn;
			ValueColumn = valuecolumn;
		}

		public MultiValueNativeStringAttributeDefinition(AssetType assettype, MultiValueNativeStringAttributeDefinition basedef)
			: base(assettype, basedef)
		{
			Table = basedef.Table;
			KeyColumn = basedef.KeyColumn;
			ValueColumn = basedef.ValueColumn;
		}

		#region SearchSelect
		/// <summary>
		/// Query to quick search through multivalue attribute table.
		/// </summary>
		/// <param name="searchText"></param>
		/// <param name="searchBuilder"></param>
		[AncestorOverride]
		protected override void InternalSetFind(string searchText, SearchBuilder searchBuilder)
		{
			// Unlike custom tags there is no definition column; the table holds only this
			// attribute, so only key, value and audit end filter it.
			searchBuilder.SearchInTable(Table)
				.WhereColumn(ValueColumn).ContainsIgnoringCase(searchText)
				.AndColumn("AuditEnd").IsNull();
		}
		#endregion SearchSelect

		#region GenerateSubQueries

		/// <summary>
		/// Build a predicate that checks to see if the multivalue attribute's values match the given value through the given operator.
		/// </summary>
		/// <param name="op"></param>
		/// <param name="value"></param>
		/// <param name="statement"></param>
		/// <param name="table"></param>
		/// <returns></returns>
		[AncestorOverride]
		public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
		{
			// Certain comparison operators don't make sense with multivalue attributes;
			// Therefore if one is passed to the predicate builder, an exception is thrown.
			this.InequalityAndLikeNotSupported(op);

			FromClause.Field matchID = table.Key;

			SimpleSelectStatement subselect = new SimpleSelectStatement();
			FromClause subtable = subselect.From(Table, generate.Alias(Token));

			// The subquery is correlated on the key alone, since no definition column
			// distinguishes the rows.
			subtable.OnFieldEqual(KeyColumn, matchID);
			AttributeDefinition.OnMoment(subtable, momentslice);

			// With a null value, this tests for the presence or absence of any value at the
			// moment.
			if (value != null)
				subtable.On(InternalBuildPredicate(subtable[ValueColumn], OpType.Eq, true, value));

			// Because there is a multiplicity penalty with multivalue attributes, we transform a polarity
			// negative query into the positive version of the query.  For example, finding all tasks where tags
			// does not equal 'web'.  negative = find all tasks where tags does not have web - tags is a multiplicity
			// attribute.  If we were to left outer join, a task would appear multiple times for each tag that the task has
			// and does not have tag web.  Instead we transform the predicate into a positive using not exists with the
			// same relation exists - where all tasks where tags does not have web = all tasks where tags {do not}
			// have web.  Since we are using exists/not exists, there is no but multiple tasks penalty on the task instance
			// (though as exists/not exists generates a correlated query, it could be horibly slow if there is no
			// index on tags.
			return polarity ? Predicate.Exists(subselect) : Predicate.NotExists(subselect);
		}



		#endregion GenerateSubQueries
	}
}
