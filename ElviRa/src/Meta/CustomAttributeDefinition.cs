/*
 * Reads and writes one single-valued attribute whose values live in a separate table, one row per
 * asset. Each row is matched by a key column against the asset ID and by a definition column
 * against DefinitionExpression, and rows with a null AuditEnd are the current ones. For reads, the
 * class left-joins that table and caches the join in a map by source table and join name. When
 * CanOptimizeSelect allows it, reads go instead through one shared custom sub-select per attribute
 * type. For writes, an update sets AuditEnd on the current rows and inserts a new row, with both
 * statements grouped in an if statement that can skip the write when nothing changed.
 */
using System;
using System.Collections;
using ElviRa.Relational;
using Field = ElviRa.Relational.FromClause.Field;

namespace ElviRa.Meta {
	/// <summary>
	/// Single-valued attribute stored in a side table; ordering and selection both read its own
	/// value column.
	/// </summary>
	internal class CustomAttributeDefinition : AttributeDefinition {
		/// <summary>
		/// Table holds the values, KeyColumn is compared with the asset ID, and DefinitionColumn is
		/// compared with DefinitionExpression so several attributes can share one table.
		/// </summary>
		protected readonly string Table;
		protected readonly string KeyColumn;
		protected readonly string ValueColumn;
		protected readonly string DefinitionColumn;

		public CustomAttributeDefinition(string name, AssetType assettype, AttributeType attributetype, bool isreadonly, string validvaluesfilter, string newvalidvaluesfilter,
						 string quickvaluesfilter, string newquickvaluesfilter,
						 string table, string definitioncolumn, string keycolumn, string valuecolumn, bool isbasic, bool iscanned)
			: base(name, assettype, attributetype, false, isreadonly, validvaluesfilter, newvalidvaluesfilter, quickvaluesfilter, newquickvaluesfilter, isbasic, iscanned) {

			Table = table;
			DefinitionColumn = definitioncolumn;
			KeyColumn = keycolumn;
			ValueColumn = valuecolumn;
		}

		/// <summary>
		/// Copies the four table settings so the definition for another asset type reads and writes
		/// the same table.
		/// </summary>
		public CustomAttributeDefinition(AssetType assettype, CustomAttributeDefinition basedef)
			: base(assettype, basedef) {

			Table = basedef.Table;
			DefinitionColumn = basedef.DefinitionColumn;
			KeyColumn = basedef.KeyColumn;
			ValueColumn = basedef.ValueColumn;
		}

		/// <summary>
		/// Copies the table settings unchanged for the downcast definition.
		/// </summary>
		public CustomAttributeDefinition(CustomAttributeDefinition originaldef, AssetType downcasttype)
			: base(originaldef, downcasttype) {

			Table = originaldef.Table;
			DefinitionColumn = originaldef.DefinitionColumn;
			KeyColumn = originaldef.KeyColumn;
			ValueColumn = originaldef.ValueColumn;
		}

		/// <summary>
		/// The renamed copy keeps the source's table and columns.
		/// </summary>
		public CustomAttributeDefinition(CustomAttributeDefinition originaldef, string newname)
			: base(originaldef, newname) {

			Table = originaldef.Table;
			DefinitionColumn = originaldef.DefinitionColumn;
			KeyColumn = originaldef.KeyColumn;
			ValueColumn = originaldef.ValueColumn;
		}

		public override bool IsMultivalue {
			get { return false; }
		}

		/// <summary>
		/// When true, JoinTo limits the value join with OnMoment, and overriding it to false drops
		/// the moment filter.
		/// </summary>
		protected virtual bool IsHistorical {
			get { return true; }
		}

		public override AttributeDefinition OrderByAttribute {
			get { return this; }
		}

		/// <summary>
		/// Signifies to the caller that this attribute type (createdat, changedat, custom singlevalue) 
		/// may be able to be optimized further by a caller up the chain. This allows the 
		/// caller to decide instead of just hard coding what select logic should occur.
		/// </summary>
		/// <param name="originator">the instigator for the request we are trying to optimize i.e. createdby may require a the parent to request createdat to get myCreatedAt from context</param>
		/// <returns>true if we are able to be optimized further, if false, the previous logic should be preserved</returns>
		public override bool CanOptimizeSelect(AttributeDefinition originator) {
			// Optimization needs the configuration switch on and a custom, non-relation
			// originator; otherwise callers keep the plain join path.
			return MetaConfiguration.OptimizeCustomSimpleAttributeSelect
				 && originator.IsCustom
				 && !(originator.AttributeType == AttributeType.Relation);
		}

		public override void SetSelect(SelectBuilder builder, AttributeDefinition originator) {
			// On the optimized path the value column comes from the shared sub-select and is
			// registered under Definition; otherwise a join is enlisted on the main projection.
			if (CanOptimizeSelect(originator)) {
				var builderCustom = CustomSelectTo(builder, originator);
				builderCustom.AddCustomSelectedAttribute(new SimpleSelectedAttribute(originator, builderCustom.ValueColumn), Definition);
			} else
				builder.AddSelectedAttribute(Enlist(builder.ProjectionMain, originator));
		}
		public override CustomSubSelectBuilder CustomSelectTo(SelectBuilder builder, AttributeDefinition originator) {
			// One sub-select per attribute type: the first custom attribute of a type creates it
			// and adds it to CustomSubSelects, and later ones reuse it.
			var customBuilder = builder.GetCustomSubSelect(originator.AttributeType);

			if (customBuilder == null) {
				var identityField = (Field)builder.SelectionMain.Identity;
				customBuilder = builder.CreateCustomSubSelect(originator, EffectiveMomentSlice(builder.SelectionMain.JoinMomentSlice), identityField);
				builder.CustomSubSelects.Add(customBuilder);
			}

			return customBuilder;
		}

		public override AssetJoin CreateMainAssetJoin(SelectStatement statement, FromClause fromtable, CustomSubSelectBuilder builder, IDictionary map, Expression momentslice, Func<Expression> getIdentity) {

			// The asset join is promoted to inner and tied to the caller's identity through the
			// main table's ID column.
			var ret = new AssetJoin(AssetType, statement, fromtable, builder, momentslice, getIdentity);
			ret.PromoteToInner();
			ret.MainTable.OnFieldEqual("ID", getIdentity());

			// The value join is promoted against the main table, and the column it enlists becomes
			// the builder's ValueColumn, which SetSelect then reads.
			var custom = GetFieldOptimized(builder, ret);
			custom.From.PromoteToInner(ret.MainTable);
			builder.ValueColumn = ret.EnlistColumn(custom);
			return ret;
		}

		public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator) {
			join.ApplyViewSecurity();
			// Under an optimizable parent the join is cached by Table alone instead of Token plus
			// Table, so the two routes give different cache entries: for Token "Est" and Table
			// "CustomT" the names are "CustomT" and "EstCustomT".
			Field field = originator.JoinedBy != null && originator.JoinedBy.CanOptimizeSelect(originator) ? GetField(join, Table) : GetField(join);
			var col = join.EnlistColumn(field, Token);

			return new SimpleSelectedAttribute(originator, col);
		}

		public override Expression GetExpression(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
			// The instigator and asset identity are not used; the value comes from the cached
			// custom join for the wrapped table.
			return GetField(table, map, generate, momentslice);
		}

		public override SelectColumn Select(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
			return select.Select(GetExpression(select, table, map, generate, instigator, momentslice, assetIdentity));
		}

		public override SelectColumn SelectAggregate(SelectStatement select, FromClauseWrapper table,
							     IAggregateOperation aggregation, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
			Expression value = GetExpression(select, table, map, generate, instigator, momentslice, assetIdentity);
			// The aggregate wraps the raw value column, and GenerateAlias supplies the column
			// alias.
			return select.Select(aggregation.Aggregate(value), GenerateAlias(aggregation, generate));
		}

		public override void SetOrder(Order direction, AssetJoin join) {
			join.ApplyViewSecurity();
			Field orderby = GetField(join);
			// Ascending maps to Sort.Ascending, and any other Order value maps to Sort.Descending.
			join.SelectStatement.OrderBy(orderby, direction == Order.Ascending ? Sort.Ascending : Sort.Descending);
		}

		/// <summary>
		/// Build a predicate (for a "where" clause of a select) limiting based on the value of this
		/// attribute.
		/// </summary>
		/// <param name="op">The operation/criterion for the test.</param>
		/// <param name="polarity">Build <see cref="true"/> or <see cref="false"/> predicate?</param>
		/// <param name="value">The value to test against.</param>
		/// <param name="join">A wrapper object for the select statement being built.</param>
		/// <returns>A predicate limiting the "where" clause of a select statement.</returns>
		public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement stmt, AssetJoin join) {
			// Unsupported operators are rejected before view security is applied or any join is
			// added.
			InequalityAndLikeNotSupported(op);
			join.ApplyViewSecurity();
			Field field = GetField(join);
			return InternalBuildPredicate(field, op, polarity, value);
		}

		protected virtual Field GetField(FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice) {
			var join = CustomJoinTo(table, map, generate, momentslice);
			return join[ValueColumn];
		}

		protected virtual Field GetFieldOptimized(CustomSubSelectBuilder builder, AssetJoin assetJoin) {
			JoinClause join = CustomJoinToOptimized(builder, assetJoin);
			return join[ValueColumn];
		}

		protected JoinClause CustomJoinToOptimized(CustomSubSelectBuilder builder, AssetJoin assetJoin) {
			var ret = assetJoin.MainTable.LeftJoin(Table, Table);
			ret.OnFieldEqual(KeyColumn, assetJoin.Identity);
			OnMoment(ret, assetJoin.MomentSlice);
			builder.SelectDefinitionColumn(ret[DefinitionColumn]);

			return ret;
		}

		protected JoinClause CustomJoinTo(FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice) {
			return CustomJoinTo(table, map, generate, momentslice, Token + Table);
		}

		protected JoinClause CustomJoinTo(FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice, string joinname) {
			// Joins are cached per underlying from clause and join name, so repeated filters,
			// selects and orders on the same attribute share one join.
			var pair = new Pair(table.Unwrapped, joinname);

			var join = (JoinClause)map[pair];
			// No cached entry means this is the first use, so the join is built once and stored.
			if(join == null) {
				join = JoinTo(table.Unwrapped, table.Key, momentslice, generate, joinname);
				map.Add(pair, join);
			}
			return join;
		}

		private JoinClause JoinTo(FromClause table, Expression joinKey, Expression momentslice, AliasGenerator generate, string alias) {
			// A left join keeps assets that have no value row, and their value reads as null.
			JoinClause ret = table.LeftJoin(Table, generate.Alias(alias));
			ret.OnFieldEqual(KeyColumn, joinKey);
			ret.OnFieldEqual(DefinitionColumn, DefinitionExpression);
			if(IsHistorical) {
				OnMoment(ret, momentslice);
			}
			return ret;
		}
		/// <summary>
		/// Unlike CustomJoinTo this builds a new join on every call, with no cache and with the
		/// alias made from Token.
		/// </summary>
		public Expression GetExpression(FromClause table, Expression joinKey, Expression momentslice, AliasGenerator generate) {
			var join = JoinTo(table, joinKey, momentslice, generate,Token);
			return join[ValueColumn];
		}
		protected virtual Field GetField(AssetJoin join) {
			var jc = CustomJoinTo(join);
			return jc[ValueColumn];
		}

		protected virtual Field GetField(AssetJoin join, string joinname) {
			var jc = CustomJoinTo(join, joinname);
			return jc[ValueColumn];
		}

		protected JoinClause CustomJoinTo(AssetJoin join) {
			return CustomJoinTo(join.MainTable, join.Map, join.Generate, join.JoinMomentSlice);
		}

		protected JoinClause CustomJoinTo(AssetJoin join, string joinname) {
			return CustomJoinTo(join.MainTable, join.Map, join.Generate, join.JoinMomentSlice, joinname);
		}

		protected override void InternalBackfillInsert(AssetInsert insert) {
			// The default rule only fills in a value when the insert did not already set one.
			if(DefaultRule != null && !HasNewValue(insert)) {
				SetNewValue(insert, DefaultRule.DefaultValue(insert, this));
			}
		}

		protected override Boolean InternalHasNewValue(AssetUpdateBase update) {
			var fieldUpdate = LookupFieldUpdate(update);
			// Without a field update entry nothing new was set.
			return fieldUpdate != null ? fieldUpdate.HasNewValue : false;
		}

		protected override void InternalQueueUpdate(AssetUpdate update, Object value) {
			// first remove all of the old single-valued values
			var check = Predicate.And();
			// While the scope is registered, the remove and insert statements below go inside the
			// if statement instead of onto the update directly.
			EnterRedundantUpdateCheckScope(check, update);
			try {
				// A null value asks InternalQueueRemoveValue to close every current row, not one
				// specific value.
				InternalQueueRemoveValue(update, null);
				// now add the new one
				InternalQueueAddValue(update, value);
			}
			finally {
				// Unregistering in finally keeps later statements for this update out of the if
				// block, even when queueing throws.
				LeaveRedundantUpdateCheckScope(update);
			}
			// With SkipNoopUpdates on, the block runs only when the final value differs from the
			// original; otherwise the condition is always true.
			check.Terms.Add(MetaConfiguration.SkipNoopUpdates ? update.Final(this).IsNot(update.Original(this)) : Predicate.True());
		}

		private void EnterRedundantUpdateCheckScope(Predicate check, AssetUpdateBase update) {
			var ifstmt = new IfStatement(check);
			update.AddMultiMultiUpdate(ifstmt);
			// The map entry points at the if statement's statement list, and
			// AddIntoRedundantUpdateCheck appends to that list.
			update.Map.Add(MakeRedundantUpdateCheckKey(update), ifstmt.Statements);
		}

		private void LeaveRedundantUpdateCheckScope(AssetUpdateBase update) {
			update.Map.Remove(MakeRedundantUpdateCheckKey(update));
		}

		private bool AddIntoRedundantUpdateCheck(Statement statement, AssetUpdateBase update) {
			// Outside an update scope there is no entry, so the method returns false and the
			// caller queues the statement itself.
			var statments = update.Map[MakeRedundantUpdateCheckKey(update)] as StatementCollection;
			if(statments == null)
				return false;
			statments.Add(statement);
			return true;
		}

		private object MakeRedundantUpdateCheckKey(AssetUpdateBase update) {
			// The anonymous type compares by property values, so keys built by separate calls for
			// the same update and Definition are equal.
			return new { update, this.Definition };
		}

		protected override void InternalQueueInsert(AssetInsert insert, Object value) {
			InternalQueueAddValue(insert, value);
		}

		protected override void InternalQueueAddValue(AssetUpdateBase update, Object value) {
			// An Expression value is used as is; anything else goes through ValueToAdd, where
			// DB.Null becomes Expression.Null().
			var expr = (value as Expression) ?? ValueToAdd(update, value);
			MakeNewFieldValue(update, expr);
			// A null value still records the new field value but queues no insert, so an update
			// then only closes the old rows.
			if(value != DB.Null && expr != Expression.Null())
				BuildValueInsertStatement(update, expr);
		}

		protected override void InternalSetNewValue(AssetUpdateBase update, Expression expr) {
			MakeNewFieldValue(update, expr);
			if(expr != Expression.Null())
				BuildValueInsertStatement(update, expr);
		}

		private void MakeNewFieldValue(AssetUpdateBase update, Expression expr) {
			var fu = LookupFieldUpdate(update);
			// An existing Variable is reused; otherwise a batch variable aliased from "new_" plus
			// Token is declared and initialized to the expression.
			fu.NewValue = expr as Variable ?? update.Batch.Variable(update.Generate.Alias("new_" + Token), DbType, expr);
		}

		private void BuildValueInsertStatement(AssetUpdateBase update, Expression expr) {
			update.Added(this).Add(expr);

			var insert = TrackedInsert(update);
			// The new row opens its history at this update's audit and stores the definition,
			// asset ID and value.
			insert.Insert("AuditBegin", update.Audit);
			insert.Insert(DefinitionColumn, DefinitionExpression);
			insert.Insert(KeyColumn, update.ID);
			insert.Insert(ValueColumn, expr);
			// Hook for subclasses to add columns to the insert.
			QualifyInsert(insert);
			// The insert runs only if the value is not null when the batch runs, since expr may be
			// a variable.
			var ifstmt = new IfStatement(Predicate.IsNotNull(expr), insert);
			if(!AddIntoRedundantUpdateCheck(ifstmt, update))
				update.AddMultiMultiUpdate(ifstmt);
		}

		protected virtual void QualifyInsert(InsertStatement insertstmt) { }

		protected virtual Expression ValueToAdd(AssetUpdateBase update, Object value) {
			if(value != DB.Null) {
				return Expression.Literal(value, DbType);
			}
			else {
				return Expression.Null();
			}
		}

		protected override void InternalQueueRemoveValue(AssetUpdateBase update, Object value) {
			// Current rows for this asset and definition are closed by stamping AuditEnd, and
			// already-closed rows are left alone.
			var stmt = TrackedUpdate(update);
			stmt.Update("AuditEnd", update.Audit);
			stmt.Where(Predicate.IsNull(stmt["AuditEnd"]));
			stmt.WhereFieldEqual(DefinitionColumn, DefinitionExpression);
			stmt.WhereFieldEqual(KeyColumn, update.ID);
			// Only removing all values is supported, so passing a specific value calls
			// ThrowNotSupported.
			if(value != null) ThrowNotSupported();
			if(!AddIntoRedundantUpdateCheck(stmt, update))
				update.AddMultiMultiUpdate(stmt);
		}

		protected virtual Expression ValueToRemove(AssetUpdateBase update, Object value) {
			ThrowNotSupported();
			return null;
		}

		protected FieldUpdate LookupFieldUpdate(AssetUpdateBase update) {
			// Field updates are looked up per update by this attribute's Token.
			return FieldUpdateHelper.LookupFieldUpdate(update, Token);
		}

		protected override Expression InternalOriginalExpression(AssetUpdateBase update) {
			return FieldUpdateHelper.InternalOriginalExpression(update, Token, CreateOriginalExpression);
		}

		protected override Expression InternalFinalExpression(AssetUpdateBase update) {
			return FieldUpdateHelper.InternalFinalExpression(update, Token, CreateOriginalExpression);
		}

		protected virtual Variable CreateOriginalExpression(AssetUpdateBase update) {
			// The original value is captured in a batch variable aliased from "old_" plus Token
			// and read from the current row.
			return update.Batch.Variable(update.Generate.Alias("old_" + Token), DbType, ValueExpressionSubquery(update.ID));
		}

		protected virtual SubqueryExpression ValueExpressionSubquery(Expression key) {
			// The subquery reads the value of the row whose AuditEnd is null for the given key and
			// this definition.
			var stmt = new SimpleSelectStatement();
			var tab = stmt.From(Table);
			stmt.Select(tab[ValueColumn]);
			stmt.Where(Predicate.IsNull(tab["AuditEnd"]));
			tab.OnFieldEqual(DefinitionColumn, DefinitionExpression);
			tab.OnFieldEqual(KeyColumn, key);
			return Expression.Subquery(stmt);
		}

		public override Predicate BuildPredicate(OpType op, Boolean polarity, Object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity) {
			InequalityAndLikeNotSupported(op);
			// Same as the AssetJoin overload but through the wrapper-and-map join cache, and
			// without applying view security.
			Field field = GetField(table, map, generate, momentslice);
			return InternalBuildPredicate(field, op, polarity, value);
		}

		public override Boolean IsCustom { get { return true; } }

		protected virtual Func<IBusinessRuleContext, Predicate> TrackAssetHistoryCheck() {
			// History is tracked only when the final value differs from the original.
			return ctx => ctx.Final(this).IsNot(ctx.Original(this));
		}

		protected virtual InsertStatement TrackedInsert(AssetUpdateBase update) {
			// Without a tracking target a plain insert is returned; otherwise its output clause
			// reports each inserted key to TrackMe under the main asset type.
			var tgt = update.Tracked(true, false);
			if(tgt == null)
				return new InsertStatement(Table);

			var stmt = new InsertStatement(Table, tgt);
			update.TrackMe(stmt.OutputClause, stmt.OutputClause.Inserted(KeyColumn), (AssetType)update.MainAssetType);

			return stmt;
		}

		protected virtual UpdateStatement TrackedUpdate(AssetUpdateBase update) {
			// Same tracking as TrackedInsert: the output clause's inserted key column reports the
			// updated rows' keys to TrackMe.
			var tgt = update.Tracked(true, false);
			if(tgt == null)
				return new UpdateStatement(Table);

			var stmt = new UpdateStatement(Table, tgt);
			update.TrackMe(stmt.OutputClause, stmt.OutputClause.Inserted(KeyColumn), (AssetType)update.MainAssetType);

			return stmt;
		}

	}
}
