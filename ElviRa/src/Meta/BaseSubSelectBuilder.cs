using System;
using System.Collections;

using ElviRa.Relational;

namespace ElviRa.Meta
{
	/// <summary>
	/// A base implementation of a SubSelectBuilder that is suitable for use implementing sub query joins of multivalue attributes 
	/// as well as native string attributes.  Not suitable for use with AssetSubSelectBuilder or HistorySubSelectBuilder as those use
	/// outer joins to implement their underlying queries.
	/// </summary>
	internal class BaseSubSelectBuilder : SelectBuilder
	{
		/// <summary>
		/// One statement serves as both the selection and the projection, so filters and selected
		/// columns land in the same query.
		/// </summary>
		private readonly SimpleSelectStatement _selectStatement;
		private readonly WhereFilterTermGroup _filter;
		private readonly RecordKey _foreignkey;
		private readonly FromClause _correlation;

		protected AssetJoin _selectionMain;
		
		/// <summary>
		/// Construct a new BaseSubSelectBuilder.
		/// </summary>
		/// <param name="foreignKey">A RecordKey consisting of a foreign key into a primitive asset's table.</param>
		public BaseSubSelectBuilder(AttributeDefinition relationattribute, SimpleSelectStatement statement, RecordKey foreignkey, FromClause correlation, Batch batch, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Func<Expression> getIdentity)
			: base(map, batch, generate, instigator)
		{
			_selectStatement = statement;
			_filter = new WhereFilterTermGroup(_selectStatement);
			_foreignkey = foreignkey;
			_correlation = correlation;
		}

		public override SelectStatement SelectionStatement
		{
			get { return _selectStatement; }
		}

		public override SimpleSelectStatement ProjectionStatement
		{
			get { return _selectStatement; }
		}

		protected override WhereFilterTermGroup Filter
		{
			get { return _filter; }
		}

		public override FromClause Correlation
		{
			get { return _correlation; }
		}

		public override AssetJoin SelectionMain
		{
			get { return _selectionMain; }
			// The new main join is promoted to inner and takes over the joined assets recorded on
			// the previous main, which must already be set when this runs.
			set
			{
				value.PromoteToInner();
				value.SaveJoinedAsset(_selectionMain);
				_selectionMain.ForgetJoinedAsset(value);
				_selectionMain = value;
			}
		}

		/// <summary>
		/// The primary key in this case is the foreign key that points to the primitive asset
		/// </summary>
		/// <returns></returns>
		protected override RecordKey GetPrimaryKey()
		{
			// Both keys pair the foreign key with the key columns of their own join, so rows
			// relate back to the parent asset rather than to themselves.
			return new RecordKey(_foreignkey, GetKeyColumns(this.ProjectionMain));
		}

		protected override RecordKey GetSelectionKey()
		{
			return new RecordKey(_foreignkey, GetKeyColumns(this.SelectionMain));
		}

		public System.Data.DataColumn[] ForeignKeyDataColumns
		{
			get { return _foreignkey.RelationKey(_selectStatement.Result); }
		}

		protected override void Referencing(System.Data.DataSet ds, System.Data.DataColumn[] parentkey)
		{
			// The data relation links the parent key columns to the foreign key columns in the
			// subquery result, so each child row hangs under its parent asset.
			DataRelation = ds.Relations.Add(parentkey, this.ForeignKeyDataColumns);
		}
	}
}
