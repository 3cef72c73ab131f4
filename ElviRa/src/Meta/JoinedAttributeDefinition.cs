/*
 * Describes an attribute reached in two hops: JoinedBy is evaluated on the owning asset, and
 * RelatedAttribute is evaluated on the asset it leads to. The name is the two names joined by a
 * dot, so "Owner" then "Name" gives "Owner.Name". Selection, predicates, search, ordering,
 * grouping, rollups and update expressions are mostly built the same way: JoinedBy joins,
 * sub-selects or searches toward the related asset, and the result is handed to RelatedAttribute.
 * If either hop is multivalue, several paths switch from plain joins to correlated subqueries,
 * EXISTS tests or DISTINCT wrappers. Update expressions share one lookup select per JoinedBy token
 * and old/new side, cached in the update's map.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using ElviRa.Relational;

namespace ElviRa.Meta
{
	internal class JoinedAttributeDefinition : AttributeDefinition
	{
		/// <summary>
		/// First hop. It is evaluated on this definition's AssetType and leads to the asset type
		/// that declares _relatedAttribute.
		/// </summary>
		private AttributeDefinition _joinedBy;
		/// <summary>
		/// Second hop, evaluated on the asset reached through _joinedBy. It supplies the attribute
		/// type, the required flag and RelatedAssetType of the whole definition.
		/// </summary>
		private AttributeDefinition _relatedAttribute;

		/// <summary>
		/// The owner type comes from joinedBy, while the type and IsRequired come from
		/// relatedAttribute. The definition is canned only when both hops are canned.
		/// </summary>
		public JoinedAttributeDefinition(AttributeDefinition joinedBy, AttributeDefinition relatedAttribute) : base(joinedBy.Name + "." + relatedAttribute.Name, 
			joinedBy.AssetType, relatedAttribute.AttributeType, relatedAttribute.IsRequired, true, null, null, null, null, false, joinedBy.IsCanned && relatedAttribute.IsCanned)
		{
			_joinedBy = joinedBy;
			_relatedAttribute = relatedAttribute;

			// If joinedBy is inherited, look for a joined definition on the base type. It is used
			// only when the base's target type is, or derives from, the type declaring
			// relatedAttribute (or that attribute's own base). The dotted name found on the base
			// asset type then becomes _basedef.
			if(joinedBy.Base != null)
			{
				if(joinedBy.Base.RelatedAssetType.Is((relatedAttribute.Base ?? relatedAttribute).AssetType))
					_basedef = joinedBy.Base.AssetType.GetAttributeDefinition(joinedBy.Name + "." + relatedAttribute.Name);
			}
		}

		public JoinedAttributeDefinition(JoinedAttributeDefinition originaldef, AssetType downcasttype) : base(originaldef, downcasttype)
		{
			// Downcast copies end in ThrowNotSupported once the base copy constructor has run.
			this.ThrowNotSupported();
		}

		public override bool IsMultivalue
		{
			get
			{
				// Either hop can fan out. For example, a single-valued owner followed by a
				// multivalue team list yields many values per asset.
				return _joinedBy.IsMultivalue || _relatedAttribute.IsMultivalue;
			}
		}

		public override AssetType RelatedAssetType
		{
			get
			{
				return _relatedAttribute.RelatedAssetType;
			}
		}

		public override AttributeDefinition RelatedAttribute
		{
			get
			{
				return _relatedAttribute;
			}
		}

		public override AttributeDefinition JoinedBy
		{
			get
			{
				return _joinedBy;
			}
		}

		public override bool IsJoinedBy(AttributeDefinition other)
		{
			// Matches the exact instance, or any attribute with the same name, even one declared
			// on another asset type.
			return _joinedBy == other || _joinedBy.Name == other.Name;
		}

		public override AttributeDefinition OrderByAttribute
		{
			get
			{
				// A single-valued path reuses the related attribute's ordering by mapping it onto
				// this asset type. If the related order is "Order", "Owner.Order" is looked up,
				// and null is returned when the related attribute has no ordering. Multivalue
				// paths defer to the base.
				if (IsMultivalue) return base.OrderByAttribute;
				AttributeDefinition relatedOrder = RelatedAttribute.OrderByAttribute;
				if (relatedOrder != null) return AssetType.GetAttributeDefinition(JoinedBy.Name + "." + relatedOrder.Name);
				return null;
			}
		}

		public override AttributeDefinition DisplayByAttribute
		{
			get
			{
				if (IsMultivalue) return base.DisplayByAttribute;
				// Same mapping as OrderByAttribute, applied to the display attribute.
				AttributeDefinition relatedDisplay = RelatedAttribute.DisplayByAttribute;
				if (relatedDisplay == null) return null;
				return AssetType.GetAttributeDefinition(JoinedBy.Name + "." + relatedDisplay.Name);
			}
		}

		public override bool IsDistinct
		{
			get
			{
				// A multivalue first hop can reach the same related value through several assets.
				// So only a single-valued first hop keeps the related attribute's distinctness.
				return !_joinedBy.IsMultivalue && _relatedAttribute.IsDistinct;
			}
		}

		public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator)
		{
			AssetJoin assetjoin = JoinedBy.JoinTo(join);
			// When the originator is multivalue, the JoinedBy join becomes an inner join before
			// the related attribute is enlisted on it.
			if(originator.IsMultivalue) assetjoin.PromoteToInner();
			return RelatedAttribute.Enlist(assetjoin, originator);
		}

		public override void SetSelect(SelectBuilder builder, AttributeDefinition originator)
		{
			// There are three shapes. Without optimization, a single-valued path is enlisted
			// straight into the main projection. A multivalue path gets its own sub-select. When
			// JoinedBy can optimize, a custom sub-select is built and registered through JoinedBy.
			if(!JoinedBy.CanOptimizeSelect(originator))
			{
				if(!IsMultivalue)
				{
					builder.AddSelectedAttribute(Enlist(builder.ProjectionMain, originator));
					return;
				}

				

				// For relation-typed originators the sub-select is taken on this definition. It
				// yields IDs of RelatedAssetType rather than RelatedAttribute values.
				if(AttributeType.Relation == originator.AttributeType)
				{
					SelectBuilder relSelectBuilder = SelectTo(builder, originator);
                    SelectedAttribute relRelatedSel = RelatedAssetType.IDAttribute.Enlist(relSelectBuilder.ProjectionMain, originator);
                    relSelectBuilder.AddSelectedAttribute(relRelatedSel);
					return;
				}

                // JoinedBy is the originator for building the sub-select, but the real originator
                // is passed when enlisting RelatedAttribute inside it.
                SelectBuilder selectBuilder = JoinedBy.SelectTo(builder, JoinedBy);
				SelectedAttribute relatedSel = RelatedAttribute.Enlist(selectBuilder.ProjectionMain, originator);
				selectBuilder.AddSelectedAttribute(relatedSel);
				return;
			}
			CustomSubSelectBuilder subselecter = JoinedBy.CustomSelectTo(builder, JoinedBy);
			SelectedAttribute related = RelatedAttribute.Enlist(subselecter.ProjectionMain, originator);
			JoinedBy.AddCustomSelectedAttribute(subselecter, related);
		}

		public override Predicate BuildPredicate(OpType op, bool polarity, 
													object value, SelectStatement statement, AssetJoin join)
		{
			// Multivalue tests accept only operators that pass InequalityAndLikeNotSupported. They
			// become a set-membership test, negated when polarity is false.
			if(IsMultivalue)
			{
				InequalityAndLikeNotSupported(op);
				Expression momentslice = join.JoinMomentSlice;
				// A moment slice that is a plain column reference skips the left-join strategy and
				// goes straight to the correlated EXISTS form.
				bool field = momentslice is FromClause.Field;
				SimpleSelectStatement selection;
				FromClauseWrapper fromclause;
				Expression correlation;
				// If JoinedBy can build an independent subquery, its correlation keys are
				// left-joined to the main table. A matching asset then shows a non-null ID.
				if(!field && JoinedBy.CreateSubquery(statement, join.MainTable, join.Map, join.Generate, join.Instigator, momentslice, join.AssetIdentity, out selection, out fromclause, out correlation))
				{
					RelatedAttribute.SetCondition(true, value, selection, fromclause, join.Map, join.Generate, join.Instigator, momentslice, join.AssetIdentity);
					
					// DISTINCT keeps each asset at most once in the derived table, so left-joining
					// it does not multiply outer rows. The subquery's ID column is matched to
					// join.Identity.
					string idname = join.Generate.Alias("ID");
					string aliasname = join.Generate.Alias(Name);
					selection.Select(correlation, idname);
					selection.Distinct = true;
					JoinClause j = join.MainTable.LeftJoin(selection, aliasname);
					FromClause.Field aliasid = j[idname];
					j.On(aliasid.EqualTo(join.Identity));
					if(!polarity)
					{
						return Predicate.IsNull(aliasid);
					}
					return Predicate.IsNotNull(aliasid);
				}

				// Fallback when the left-join form is not used. momentslice is passed by ref, and
				// whatever JoinedBy leaves in it is what SetCondition receives.
				JoinedBy.CreateCorrelatedSubquery(statement, join.MainTable, join.Map, join.Generate, join.Instigator, ref momentslice, join.AssetIdentity, 
					out selection, out fromclause);

				RelatedAttribute.SetCondition(true, value, selection, fromclause, join.Map, join.Generate, join.Instigator, momentslice, join.AssetIdentity);

				if(!polarity)
				{
					return Predicate.NotExists(selection);
				}

				return Predicate.Exists(selection);
			}

			// Single-valued paths just join through and let RelatedAttribute build the predicate,
			// with its full set of operators.
			AssetJoin joined = JoinedBy.JoinTo(join);
			return RelatedAttribute.BuildPredicate(op, polarity, value, statement, joined);
		}

		public override ElviRa.Relational.Expression EffectiveMomentSlice(Expression momentslice)
		{
			// The slice is adjusted in path order: first by JoinedBy, then by RelatedAttribute.
			return RelatedAttribute.EffectiveMomentSlice(JoinedBy.EffectiveMomentSlice(momentslice));
		}

		protected override void InternalSetFind(string searchText, SearchBuilder searchBuilder)
		{
			// JoinedBy turns the search into one over the related asset, and the text is matched
			// there.
			SearchBuilder b = JoinedBy.FindRelated(searchBuilder);
			RelatedAttribute.SetFind(searchText, b);
		}

		public override SearchBuilder FindRelated(SearchBuilder searchBuilder)
		{
			return RelatedAttribute.FindRelated(JoinedBy.FindRelated(searchBuilder));
		}

		protected override AssetJoin InternalJoinTo(AssetJoin join)
		{
			AssetJoin b = JoinedBy.JoinTo(join);
			return RelatedAttribute.JoinTo(b);
		}

		public override SubSelectBuilder CreateSubSelect(SelectBuilder builder, AttributeDefinition originator, bool preserveIdentity)
		{
            SubSelectBuilder subbuilder = JoinedBy.CreateSubSelect(builder, originator, preserveIdentity);

            // If JoinedBy may repeat rows, or both hops are multivalue (a many-to-many cross
            // product), the selection is forced DISTINCT and its suggested order is dropped.
            if(!JoinedBy.IsDistinct ||
                (JoinedBy.IsMultivalue && RelatedAttribute.IsMultivalue)) // deal with cross-product effect with many-many
            {
                subbuilder.SuggestedOrder = null;
                subbuilder.SelectionStatement.Distinct = true;
            }

			// The related join becomes the new SelectionMain. Later steps therefore operate on the
			// related asset, inner-joined relative to the previous main table.
			AssetJoin assetjoin = RelatedAttribute.JoinTo(subbuilder.SelectionMain);
			assetjoin.PromoteToInner(subbuilder.SelectionMain.MainTable);
			subbuilder.SelectionMain = assetjoin;
			return subbuilder;
		}

		protected override SelectBuilder InternalCreateRootOidSelect(Oid rootoid, object momentslice, IDictionary filtercontext, Oid instigator)
		{
			SelectBuilder builder = JoinedBy.CreateRootOidSelect(rootoid, momentslice, filtercontext, instigator);
			// A multivalue first hop can return duplicates, so the whole select is forced distinct
			// before joining onward.
			if(JoinedBy.IsMultivalue) builder.ForceDistinct();
			AssetJoin join = RelatedAttribute.JoinTo(builder.SelectionMain);
			join.PromoteToInner(builder.SelectionMain.MainTable);
			builder.SelectionMain = join;
			return builder;
		}

		public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, 
			Expression instigator, Expression momentslice, Expression assetIdentity)
		{
			// Unlike the join-based overload, this one always uses a correlated EXISTS or NOT
			// EXISTS subquery for multivalue paths.
			if(IsMultivalue)
			{
				InequalityAndLikeNotSupported(op);

				SimpleSelectStatement selection;
				FromClauseWrapper fromclause;
				
				JoinedBy.CreateCorrelatedSubquery(select, table, map, generate, instigator, ref momentslice, assetIdentity, out selection, out fromclause);
				RelatedAttribute.SetCondition(true, value, selection, fromclause, map, generate, instigator, EffectiveMomentSlice(momentslice), assetIdentity);

				if(!polarity)
				{
					return Predicate.NotExists(selection);
				}
				else
				{
					return Predicate.Exists(selection);
				}
			}
			// momentslice is updated by ref inside JoinedBy.JoinTo. EffectiveMomentSlice is then
			// applied to that updated value for the related predicate.
			FromClauseWrapper related = JoinedBy.JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity);

			return RelatedAttribute.BuildPredicate(op, polarity, value, select, related, map, generate, instigator, EffectiveMomentSlice(momentslice), assetIdentity);
		}

		protected override SubSelectBuilder InternalTreeBy(SelectBuilder builder, AttributeDefinition originator)
		{
			return CreateSubSelect(builder, originator);
		}

		protected override SelectBuilder InternalGroupBy(SelectBuilder builder)
		{
			// Only single-valued paths are grouped here. The grouping expression is the joined
			// value. The group select is keyed on RelatedAssetType and uses this attribute's
			// enlisted selection as the group.
			if(IsMultivalue) return base.InternalGroupBy(builder);

			FromClause fromclause = AssetType.EnlistAssetTable(builder.ProjectionMain);
			
			Expression groupExpression = GetExpression(builder.ProjectionStatement, fromclause, builder.Map, builder.Generate, builder.Instigator, 
				builder.ProjectionMain.JoinMomentSlice, builder.ProjectionMain.AssetIdentity);
			
			SelectBuilder subbuilder = builder.CreateGroupSelect(RelatedAssetType, this, builder.ProjectionStatement, groupExpression);

			SelectedAttribute selected = Enlist(builder.ProjectionMain, this);
			subbuilder.SetGroup(selected);

			return subbuilder;
		}

		public override void SetOrder(Order direction, AssetJoin join)
		{
			// When multivalue, only the base SetOrder runs, which refuses the ordering; the
			// join-based ordering is skipped.
			if(IsMultivalue) { base.SetOrder(direction, join); return; }

			// Ordering follows the join chain, so the sort is applied to the related attribute on
			// the joined asset.
			AssetJoin main = JoinedBy.JoinTo(join);
			RelatedAttribute.SetOrder(direction, main);
		}

		protected override Expression InternalOriginalExpression(AssetUpdateBase update)
		{
			// Single-valued paths read the value into a batch variable through a shared lookup
			// select. Multivalue paths become a scalar subquery. The old side starts from
			// JoinedBy.OriginalExpression, and the new side from JoinedBy.FinalExpression.
			if(!IsMultivalue)
			{
				return GetUpdateExpression(update, JoinedBy.OriginalExpression(update), false);
			}
			
			return GetMultivalueUpdateExpression(update, JoinedBy.OriginalExpression(update));
		}

		protected override Expression InternalFinalExpression(AssetUpdateBase update)
		{
			if(!IsMultivalue)
			{
				return GetUpdateExpression(update, JoinedBy.FinalExpression(update), true);
			}
			
			return GetMultivalueUpdateExpression(update, JoinedBy.FinalExpression(update));
		}

		private Expression GetMultivalueUpdateExpression(AssetUpdateBase update, Expression joinedby)
		{
			SimpleSelectStatement statement = new SimpleSelectStatement();
			// The related asset row is found by matching its ID against the JoinedBy value. Moment
			// slices are passed as Expression.Null() here.
			FromClause joined = JoinedBy.RelatedAssetType.EnlistTable(statement, update.Map, update.Generate, Expression.Null());
			joined.On(Predicate.Is(joined["ID"], joinedby));
			SelectColumn select = RelatedAttribute.Select(statement, joined, update.Map, update.Generate, update.ChangedBy, Expression.Null(), update.ID);
			return Expression.Subquery(statement);
		}

		private Expression GetUpdateExpression(AssetUpdateBase update, Expression joinedby, bool final)
		{
			RelatedNewValueAssignment assignment = GetRelatedNewValueAssignment(update, joinedby, final);
			
			// The variable name is the alias of the prefix plus Token. For example, with Token
			// "T", the new side uses the alias of "new_T" and the old side "old_T". Its DbType
			// matches this attribute.
			string tokenname = (final?"new_":"old_") + Token;

			ElviRa.Relational.Variable assignedvar = update.Batch.Variable(update.Generate.Alias(tokenname), DbType);
				
			// The assignment is added to the shared select. Several joined attributes through the
			// same JoinedBy therefore read one related row and each fill their own variable.
			assignment.Select.Assign(assignedvar, RelatedAttribute.GetExpression(assignment.Select, assignment.Table, 
				update.Map, update.Generate, update.ChangedBy, Expression.Null(), update.ID));

			return assignedvar;
		}

		private RelatedNewValueAssignment GetRelatedNewValueAssignment(AssetUpdateBase update, Expression joinedby, bool final)
		{
			// The key pairs JoinedBy.Token with the side. The first caller creates and registers
			// the lookup select, and later callers with the same key reuse it from update.Map.
			object key = new Pair(JoinedBy.Token, final);
			RelatedNewValueAssignment assignment = update.Map[key] as RelatedNewValueAssignment;
			if(assignment == null)
			{
				SimpleSelectStatement newvalue = new SimpleSelectStatement();
				FromClause selfromfrag = JoinedBy.RelatedAssetType.EnlistTable(newvalue, update.Map, update.Generate, Expression.Null());
				selfromfrag.OnFieldEqual("ID", joinedby);
				update.AddNewValueAssignment(newvalue);
				update.Map.Add(key, 
					assignment = new RelatedNewValueAssignment() { Select = newvalue,	Table = selfromfrag	});
			}
			return assignment;
		}

		public override Expression GetExpression(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, 
			Expression momentslice, Expression assetIdentity)
		{
			// Multivalue values come back as a scalar subquery correlated through JoinedBy.
			// Single-valued values come from a plain join.
			if(IsMultivalue)
			{
				SimpleSelectStatement selection;
				FromClauseWrapper fromclause;
				JoinedBy.CreateCorrelatedSubquery(select, table, map, generate, instigator, ref momentslice, assetIdentity, out selection, out fromclause);
				SelectColumn subselect;
				subselect = RelatedAttribute.Select(selection, fromclause, map, generate, instigator, momentslice, assetIdentity);
				return Expression.Subquery(selection);
			}

			FromClauseWrapper joined = JoinedBy.JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity);
			return RelatedAttribute.GetExpression(select, joined, map, generate, instigator, momentslice, assetIdentity);
		}

		public override bool UsesAssetIdentity
		{
			get { return JoinedBy.UsesAssetIdentity || RelatedAttribute.UsesAssetIdentity; }
		}

		public override bool GroupedSubqueryIncludesAssetIdentity(FromClauseWrapper table, Expression assetIdentity)
		{
			// Only the first hop decides how the grouped subquery correlates with the asset.
			return JoinedBy.GroupedSubqueryIncludesAssetIdentity(table, assetIdentity);
		}

		protected override object BuildRollupCacheKey(FromClause table)
		{
			// Anonymous-type keys compare by value. With a single-valued RelatedAttribute, the key
			// uses JoinedBy, so all such joined attributes through the same JoinedBy and table
			// share one rollup subquery. A multivalue RelatedAttribute uses this definition, so
			// each gets its own.
			return new { Source = "Rollup", Table = table, JoinedBy = JoinedBy, 
				Related = RelatedAttribute.IsMultivalue ? (AttributeDefinition)this : (AttributeDefinition)JoinedBy };
		}

		protected override void CreateRollupSubquery(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate,
			Expression instigator, ref Expression momentslice, Expression assetIdentity, 
			out SimpleSelectStatement subquery, out FromClauseWrapper subtable)
		{
			// JoinedBy builds the correlated subquery and removes its duplicates first. Only then
			// is a multivalue RelatedAttribute joined in, so its rows are not deduplicated away.
			JoinedBy.CreateCorrelatedSubquery(select, table, map, generate, instigator, ref momentslice, assetIdentity, out subquery, out subtable);
            JoinedBy.MakeCorrelatedSubqueryDistinct(ref subquery, ref subtable, map, generate, momentslice);
            if (RelatedAttribute.IsMultivalue)
            {
                FromClauseWrapper old = subtable;
                subtable = RelatedAttribute.JoinTo(subquery, subtable, map, generate, instigator, ref momentslice, assetIdentity);
                subtable.PromoteToInner(old);
            }
        }


        protected override SelectColumn InternalGetGroupedSubquery(KeySet keyset, IDictionary map, AliasGenerator generate,
            Expression instigator, ref Expression momentslice, out SimpleSelectStatement subquery, out FromClauseWrapper subtable)
        {
            // The grouped subquery comes from JoinedBy and is limited to the keyset. Its key
            // column is aliased from "Key". JoinedBy may then replace subquery and subtable by ref
            // to make them distinct.
            Expression grouped = JoinedBy.CreateGroupedSubquery(map, generate, instigator, ref momentslice, out subquery, out subtable);
            LimitByKeyset(keyset, map, generate, momentslice, grouped, subtable);
            SelectColumn select = subquery.Select(grouped, generate.Alias("Key"));
            select = JoinedBy.MakeGroupedSubqueryDistinct(ref subquery, ref subtable, map, generate, momentslice, select);

            if (RelatedAttribute.IsMultivalue)
            {
                FromClauseWrapper parent = subtable;
                // The grouping key expression serves as the asset identity for the related join.
                subtable = RelatedAttribute.JoinTo(subquery, parent, map, generate, instigator, ref momentslice, select.Expression);
                subtable.PromoteToInner(parent);
            }
            return select;

        }

		public override FromClause.Field GetRollupJoinFrom(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentSlice)
		{
			return JoinedBy.GetRollupJoinFrom(select, table, map, generate, momentSlice);
		}

		public override Expression CreateGroupedSubquery(IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, 
			out SimpleSelectStatement subselect, out FromClauseWrapper subtable)
		{
			FromClauseWrapper parent;
			// The grouped expression from JoinedBy stays the group key. The related join uses it
			// as the asset identity and is promoted to inner relative to JoinedBy's table.
			Expression grouped = JoinedBy.CreateGroupedSubquery(map, generate, instigator, ref momentslice, out subselect, out parent);
			subtable = RelatedAttribute.JoinTo(subselect, parent, map, generate, instigator, ref momentslice, grouped);
			subtable.PromoteToInner(parent);
			return grouped;
		}

		public override SelectColumn MakeGroupedSubqueryDistinct(ref SimpleSelectStatement subselect, ref FromClauseWrapper subtable, IDictionary map, AliasGenerator generate, 
			Expression momentslice, SelectColumn groupKey)
		{
			// A many-to-many path, where JoinedBy is multivalue and the reciprocal relation is
			// multivalue too, can repeat a related asset under one key. The subselect is grouped
			// by the related key and wrapped in an outer select grouped by the group key. The
			// related table is re-joined inner on the stored ID, and a group key column with the
			// same alias is returned.
			bool doubleMultivalue = JoinedBy.IsMultivalue && RelatedAttribute.ReciprocalRelation.IsMultivalue;
			if (doubleMultivalue)
			{
				SelectColumn oldID = subselect.Select(subtable.Key, generate.Alias(RelatedAssetType.Token + "ID"));
				subselect.GroupBy(subtable.Key);
				SimpleSelectStatement distinctSubSelect = new SimpleSelectStatement();
				FromClause distinctFromClause = 
					distinctSubSelect.From(subselect, generate.Alias("Distinct_" + Token));
				distinctSubSelect.GroupBy(distinctFromClause[groupKey.Alias]);
				FromClause p = RelatedAssetType.EnlistTable(distinctSubSelect, distinctFromClause, map, generate, momentslice);
				p.OnFieldEqual("ID", distinctFromClause[oldID.Alias]);
				p.PromoteToInner();

				subselect = distinctSubSelect;
				subtable = p;

				groupKey = distinctSubSelect.Select(distinctFromClause[groupKey.Alias], generate.Alias(groupKey.Alias));
			}
			return groupKey;
		}

		protected override SelectColumn SelectRollupColumn(IAggregateOperation aggregation, IDictionary map, AliasGenerator generate, 
			Expression instigator, Expression momentslice, Expression assetIdentity,
			SimpleSelectStatement subquery, FromClauseWrapper subtable)
		{
            // When RelatedAttribute is multivalue, its join is already in subtable, so related
            // asset IDs are aggregated instead of the attribute itself.
            AttributeDefinition target = RelatedAttribute.IsMultivalue ? RelatedAssetType.IDAttribute : RelatedAttribute;
            return target.SelectAggregate(subquery, subtable, aggregation, map, generate, instigator, momentslice, assetIdentity);
		}

		public override SelectColumn SelectAggregate(SelectStatement select, FromClauseWrapper table, IAggregateOperation aggregation, IDictionary map, AliasGenerator generate,
			Expression instigator, Expression momentslice, Expression assetIdentity)
		{
			FromClauseWrapper joined = JoinedBy.JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity);
			// The JoinedBy join is made inner relative to table before aggregating the related
			// attribute.
			joined.PromoteToInner(table);
			return RelatedAttribute.SelectAggregate(select, joined, aggregation, map, generate, instigator, momentslice, assetIdentity);
		}

		public override void CreateCorrelatedSubquery(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, 
			ref Expression momentslice, Expression assetIdentity, out SimpleSelectStatement subselect, out FromClauseWrapper subtable)
		{
			FromClauseWrapper joinedby;
			// After this, subtable is the related asset's table inside JoinedBy's correlated
			// subquery, inner relative to the JoinedBy table.
			JoinedBy.CreateCorrelatedSubquery(select, table, map, generate, instigator, ref momentslice, assetIdentity, out subselect, out joinedby);
			subtable = RelatedAttribute.JoinTo(subselect, joinedby, generate: generate, instigator: instigator, momentslice: ref momentslice, map: map, assetIdentity: assetIdentity);
			subtable.PromoteToInner(joinedby);
		}

		public override void MakeCorrelatedSubqueryDistinct(ref SimpleSelectStatement subselect, ref FromClauseWrapper subtable, IDictionary map,
			AliasGenerator generate, Expression momentslice)
		{
			// For many-to-many paths, the subselect becomes DISTINCT over the related key. A new
			// select over the related asset table inner-joins it on ID, so each related asset
			// appears once. Both ref arguments are replaced by the new select and table.
			bool doubleMultivalue = JoinedBy.IsMultivalue && RelatedAttribute.ReciprocalRelation.IsMultivalue;
            if (doubleMultivalue)
			{
				subselect.Distinct = true;
				SelectColumn key = subselect.Select(subtable.Key, subtable.Key.ColumnName); 
				SimpleSelectStatement distinctUpperSelect = new SimpleSelectStatement();
				FromClause upper = RelatedAttribute.RelatedAssetType.EnlistTable(distinctUpperSelect, map, generate, momentslice);
				JoinClause upperKey = upper.InnerJoin(subselect, generate.Alias("Distinct_" + Token));
				upperKey.OnFieldEqual(key.Alias, upper["ID"]);
				subselect = distinctUpperSelect;
				subtable = upper;
			}
		}

		public override bool CreateSubquery(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, 
			Expression momentslice, Expression assetIdentity, out SimpleSelectStatement subselect, out FromClauseWrapper subtable, out Expression correlationKey)
		{
			FromClauseWrapper joinedby;
			// If JoinedBy cannot build an independent subquery, nothing is joined and subtable is
			// null. correlationKey always comes from JoinedBy.
			if(!JoinedBy.CreateSubquery(select, table, map, generate, instigator, momentslice, assetIdentity, out subselect, out joinedby, out correlationKey))
			{
				subtable = null;
				return false;
			}
			subtable = RelatedAttribute.JoinTo(subselect, joinedby, map, generate, instigator, ref momentslice, assetIdentity);
			subtable.PromoteToInner(joinedby);
			return true;
		}

		public override FromClauseWrapper JoinTo(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, 
			ref Expression momentslice, Expression assetIdentity)
		{
			// momentslice is threaded by ref through both hops in path order.
			FromClauseWrapper joinedby = JoinedBy.JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity);
			return RelatedAttribute.JoinTo(select, joinedby, map, generate, instigator, ref momentslice, assetIdentity);
		}

		/// <summary>
		/// The shared lookup select for update expressions, together with the related-asset table
		/// it reads from.
		/// </summary>
		private class RelatedNewValueAssignment
		{
			public SimpleSelectStatement Select;
			public FromClause Table;
		}
	}
}
