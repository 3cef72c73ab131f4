using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;

using ElviRa.Relational;
using ElviRa.Utility;


namespace ElviRa.Meta
{
	/// <summary>
	/// A CustomAttributeDefinition of custom multivalue attributes because they are considered relations to the Tag object type.
	/// </summary>
	internal class CustomTagAttributeDefinition : CustomAttributeDefinition
	{
		public CustomTagAttributeDefinition(string name, AssetType assettype, AttributeType attributetype, bool isreadonly, bool isbasic, bool iscanned) : 
			base(name, assettype, attributetype, isreadonly, null, null, null, null, "CustomTag", "Definition", "ID", "Value", isbasic, iscanned) {}

		public CustomTagAttributeDefinition(AssetType assettype, CustomTagAttributeDefinition basedef) : base(assettype, basedef) {}

		[AncestorOverride]
		public override bool IsMultivalue 
		{
			get { return true; }
		}

		// Since multivalue attributes are persisted with referential integrity, we will not try to implement order by
		// on a multivalue attribute.
		[AncestorOverride]
		public override AttributeDefinition OrderByAttribute
		{
			get { return null; }
		}

		[AncestorOverride]
		protected override Expression InternalOriginalExpression(AssetUpdateBase update)
		{
			return this.OriginalValueExpressionSubquery(update.ID, update.Audit);
		}

		/// <summary>
		/// Build an expression that selects the value of this attribute at the moment specified by
		/// the moment expression as of the primary table.
		/// </summary>
		/// <param name="key">The expression which identifies the primative asset instance.</param>
		/// <param name="moment">The moment specified by an expression.</param>
		/// <returns>The build expression.</returns>
		private SubqueryExpression OriginalValueExpressionSubquery(Expression key, Expression moment)
		{
			// For multivalue attributes, we support finding an instance of the attribute by testing for it.  As such, we
			// must use a condition whereby if the given moment is null, we must interpret that as we are finding the 
			// current/latest attribute value.
			SimpleSelectStatement subselect = new SimpleSelectStatement();
			FromClause subtable = subselect.From(Table);
			subselect.Select(subtable[ValueColumn]);
			subtable.OnFieldEqual(DefinitionColumn, this.DefinitionExpression);
			subtable.OnFieldEqual(KeyColumn, key);
			// A strict less-than on AuditBegin means a row that begins exactly at the moment is
			// not yet visible.
			subtable.On(Predicate.LessThan(subtable["AuditBegin"], moment));
			subtable.On(
				Predicate.Or(
					Predicate.IsNull(subtable["AuditEnd"]),
					Predicate.GreaterOrEqual(subtable["AuditEnd"], moment)));

			return Expression.Subquery(subselect);
		}

		[AncestorOverride]
		protected override Expression InternalFinalExpression(AssetUpdateBase update)
		{
			return this.ValueExpressionSubquery(update.ID);
		}

		#region Select ===========================

		/// <summary>
		/// This method will generate a select statement which selects the appropriate multivalue column.
		/// </summary>
		/// <param name="builder"></param>
		/// <param name="originator"></param>
		[AncestorOverride]
		public override void SetSelect(SelectBuilder builder, AttributeDefinition originator)
		{
			SelectBuilder main = SelectTo(builder, originator);
			// The value is projected through the custom join, which GetField promotes to inner, so
			// one row is produced per value and rows with no value drop out.
			SelectColumn column = main.ProjectionStatement.Select(this.GetField(main.ProjectionMain), main.Generate.Alias(Token));
			SelectedAttribute scolumn = new SimpleSelectedAttribute(originator, column);
			main.AddSelectedAttribute(scolumn);
		}

		/// <summary>
		/// This method builds a reference to the custom column given the joined table.
		/// </summary>
		/// <param name="join"></param>
		/// <returns></returns>
		[AncestorOverride]
		protected override FromClause.Field GetField(AssetJoin join)
		{
			JoinClause ctable = this.CustomJoinTo(join);
			// Promoting to inner drops rows that have no tag value rather than yielding a null
			// value.
			ctable.PromoteToInner();
			return ctable[ValueColumn];
		}

		/// <summary>
		/// Since the value of a multivalue attribute selected through an AssetSelectBuilder will not fit into a DataRow, we must
		/// be limited to only projecting the original value.  As such we are unable to enlist multivalue attributes in the main
		/// select statement, the user must specify that the value of a multivalue attribute be selected from the datarow directly
		/// from the result of an explicit AttributeSelect.
		/// </summary>
		/// <param name="join"></param>
		/// <param name="originator"></param>
		/// <returns></returns>
		[AncestorOverride]
		public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator)
		{
			// Enlisting in the main select is always refused; callers must use an explicit
			// attribute select.
			return ThrowNotSupported<SelectedAttribute>();
		}

		#endregion

		#region Predicates ===========================

		/// <summary>
		/// Build a predicate that checks to see if the multivalue attribute's values match the given value through the given operator.
		/// </summary>
		/// <param name="op"></param>
		/// <param name="value"></param>
		/// <param name="statement"></param>
		/// <param name="table"></param>
		/// <returns></returns>
		[AncestorOverride]
		public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join)
		{
			// Certain comparison operators don't make sense with multivalue attributes;
			// Therefore if one is passed to the predicate builder, an exception is thrown.
			this.InequalityAndLikeNotSupported(op);

			// The subquery is correlated on the outer asset's ID, so it is evaluated once per
			// outer row.
			Expression matchID = join.MainTable["ID"];

			SimpleSelectStatement subselect = new SimpleSelectStatement();
			FromClause subtable = subselect.From(Table, join.Generate.Alias(Token));

			subtable.OnFieldEqual(KeyColumn, matchID);
			subtable.OnFieldEqual(DefinitionColumn, this.DefinitionExpression);

			AttributeDefinition.OnMoment(subtable, join.JoinMomentSlice);

			// With a null value, the subquery only tests whether any tag exists at the moment, so
			// polarity gives "has any" or "has none".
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

			// Correlated on the wrapper's key rather than an ID column, so this overload works on
			// any joined table that exposes a key.
			subtable.OnFieldEqual(KeyColumn, matchID);
			subtable.OnFieldEqual(DefinitionColumn, this.DefinitionExpression);

			AttributeDefinition.OnMoment(subtable, momentslice);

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

		#endregion

		#region Subqueries ==========================

		[AncestorOverride]
		public override SubSelectBuilder CreateSubSelect(SelectBuilder builder, AttributeDefinition originator, bool preserveIdentity)
		{
			// The subselect is correlated by equating the asset table's ID with the translated key
			// of the outer selection's main table.
			SubSelectBuilder sbuilder = builder.CreateSubSelect(this.AssetType, originator);
			FromClause.Field matchID = builder.SelectionMain.MainTable["ID"];
			FromClause stable = this.AssetType.EnlistAssetTable(sbuilder.SelectionMain);
			stable.OnFieldEqual("ID", sbuilder.Correlation[builder.TranslateKey(matchID)]);
			return sbuilder;
		}

		#endregion

		#region Update ============================

		/// <summary>
		/// Queue an add-multivalue attribute update.
		/// </summary>
		/// <param name="update"></param>
		/// <param name="value"></param>
		[AncestorOverride]
		protected override void InternalQueueAddValue(AssetUpdateBase update, object value)
		{
			// Null values are ignored, so adding null never queues a statement.
			if (value == DB.Null) return;
			Expression bulkedvalue = value as Expression ?? Expression.Literal(value, DbType);
			ListExpression valuelist = update.Added(this);
			valuelist.Add(bulkedvalue);
			// The value list is the map key: the first value builds the bulk insert over the list,
			// and later values only join the same list, which the already-queued statement reads.
			if (!update.Map.Contains(valuelist))
			{
				Statement statement = BuildBulkAddStatement(update, valuelist);
				update.AddMultiMultiUpdate(statement);
				update.Map.Add(valuelist, statement);
			}
		}

		private Statement BuildBulkAddStatement(AssetUpdateBase update, ListExpression values)
		{
			Vector check = new Vector(values);
			InsertStatement istatement = TrackedInsert(update);
			// The values are read as a derived table, so one insert covers every value added
			// during this update.
			FromClause itable = istatement.From(check, update.Generate.Alias("added_" + Token));
			FromClause.Field inserted = itable[check.FieldName];
			istatement.Insert("AuditBegin", update.Audit);
			istatement.Insert(DefinitionColumn, this.DefinitionExpression);
			istatement.Insert(KeyColumn, update.ID);
			istatement.Insert(ValueColumn, inserted);

			// now lets not insert the value if it already exists
			JoinClause ctable = itable.LeftJoin(Table, update.Generate.Alias("existing_" + Table));
			ctable.OnFieldEqual(KeyColumn, update.ID);
			ctable.OnFieldEqual(DefinitionColumn, this.DefinitionExpression);
			ctable.OnFieldEqual(ValueColumn, inserted);
			// A null moment selects the current rows, those whose AuditEnd is null.
			AttributeDefinition.OnMoment(ctable, DB.Null);
			istatement.Where(
				Predicate.And(
					Predicate.IsNotNull(inserted),
					Predicate.IsNull(ctable[KeyColumn])));
			
			return istatement;
		}

		[AncestorOverride]
		protected override void InternalQueueRemoveValue(AssetUpdateBase update, object value)
		{
			// As with adds, null is ignored, and later values join the list of the already queued
			// statement.
			if (value == DB.Null) return;
			Expression bulkedvalue = value as Expression ?? Expression.Literal(value, DbType);
			ListExpression valuelist = update.Removed(this);
			valuelist.Add(bulkedvalue);
			if (!update.Map.Contains(valuelist))
			{
				Statement statement = BuildBulkRemoveStatement(update, valuelist);
				update.AddMultiMultiUpdate(statement);
				update.Map.Add(valuelist, statement);
			}
		}

		private Statement BuildBulkRemoveStatement(AssetUpdateBase update, ListExpression values)
		{
			Vector check = new Vector(values);
			UpdateStatement stakeout = TrackedUpdate(update);
			FromClause ctable = stakeout.From(check, update.Generate.Alias("removed_" + Token));
			// Removal closes the row's audit interval instead of deleting it, which keeps the
			// value's history.
			stakeout.Update("AuditEnd", update.Audit);
			// Only open rows are closed, so removing an absent or already removed value changes
			// nothing.
			stakeout.WhereFieldIsNull("AuditEnd");
			stakeout.WhereFieldEqual(DefinitionColumn, this.DefinitionExpression);
			stakeout.WhereFieldEqual(KeyColumn, update.ID);
			stakeout.WhereFieldEqual(ValueColumn, ctable[check.FieldName]);
			return stakeout;
		}

		#endregion

		#region Value Select ========================

		[AncestorOverride]
		public override SelectColumn Select(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
		{
			return select.Select(JoinToValue(table, map, generate, momentslice)[ValueColumn]);
		}

		/// <summary>
		/// Left join the value table to the given table once, reusing the join recorded in the map.
		/// </summary>
		private JoinClause JoinToValue(FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
		{
			// The join name includes the attribute name, so each attribute gets its own join even
			// when several share the value table.
			string joinName = Name + Table;
			FromClause unwrapped = table.Unwrapped;
			object joinKey = new Pair(unwrapped, joinName);
			JoinClause vtable = (JoinClause)map[joinKey];
			// The join is made once per underlying table and reused, so selecting the attribute
			// repeatedly adds no extra joins.
			if (vtable == null)
			{
				vtable = unwrapped.LeftJoin(Table, generate.Alias(joinName));
				vtable.OnFieldEqual(DefinitionColumn, this.DefinitionExpression);
				vtable.OnFieldEqual(KeyColumn, table.Key);
				AttributeDefinition.OnMoment(vtable, momentslice);
				map.Add(joinKey, vtable);
			}
			return vtable;
		}

		#endregion

		#region Search =============================

		/// <summary>
		/// Query to quick search through multivalue attribute table.
		/// </summary>
		/// <param name="searchText"></param>
		/// <param name="searchBuilder"></param>
		[AncestorOverride]
		protected override void InternalSetFind(string searchText, SearchBuilder searchBuilder)
		{
			// Only current values, those with a null AuditEnd, of this attribute's definition are
			// searched.
			searchBuilder.SearchInTable(Table)
				.WhereColumn(ValueColumn).ContainsIgnoringCase(searchText)
				.AndColumn(DefinitionColumn).IsEqualTo(DefinitionExpression)
				.AndColumn("AuditEnd").IsNull();

			return;
		}

		#endregion

		#region BusinessRules ======================

		/// <summary>
		/// Unlike simple attributes, the history check rule for multivalue attributes requires
		/// any change in membership to be recorded in the multivalue attribute table.
		/// </summary>
		/// <returns>a rule asserting the appropriate history is recorded</returns>
		[AncestorOverride]
		protected override Func<IBusinessRuleContext, Predicate> TrackAssetHistoryCheck()
		{
			return TrackAssetHistoryCheckMultiValue();
		}

		/// <summary>
		/// The membership changed if any original value is missing from the final values or any final value
		/// is missing from the original values.
		/// </summary>
		private Func<IBusinessRuleContext, Predicate> TrackAssetHistoryCheckMultiValue()
		{
			return ctx =>
			{
				// Rows in the original set that are missing from the final set are removed values.
				SimpleSelectStatement removed = new SimpleSelectStatement();
				removed.From(((SubqueryExpression)ctx.Original(this)).SelectStatement, ctx.Generate.Alias("original_" + Token));
				removed.Where(Predicate.NotIn(removed[ValueColumn], (SubqueryExpression)ctx.Final(this)));

				// Rows in the final set that are missing from the original set are added values.
				SimpleSelectStatement added = new SimpleSelectStatement();
				added.From(((SubqueryExpression)ctx.Final(this)).SelectStatement, ctx.Generate.Alias("final_" + Token));
				added.Where(Predicate.NotIn(added[ValueColumn], (SubqueryExpression)ctx.Original(this)));

				// The union of removed and added is non-empty exactly when membership changed; an
				// unchanged set yields false.
				removed.Union = added;
				return Predicate.Exists(removed);
			};
		}
		#endregion
	}
}
