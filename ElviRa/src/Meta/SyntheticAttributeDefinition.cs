/*
 * An attribute whose value is computed by an IAttributeCalculation rather than read from a column.
 * Selection, ordering, aggregation, predicates, joins and the old value during updates all build
 * SQL through GetExpression. GetExpression wraps the current select, table, map, alias generator,
 * instigator, moment slice and asset identity in a private CalculationContext and asks the
 * calculation for an expression. Calculations that build their own predicates, transform database
 * values or name a related asset type are detected by interface and handled separately. The
 * context also lets calculations join tables, reach ACLs and work out the rights and privileges
 * needed for updates.
 */
namespace ElviRa.Meta
{
	using System;
	using ElviRa;
	using ElviRa.Data;
	using ElviRa.Relational;

	internal class SyntheticAttributeDefinition : AttributeDefinition
	{
		/// <summary>
		/// Set by the constructors and replaced by OverrideCalculation; SetRelatedAsset runs after
		/// each change so _relatedAssetType stays in step with it.
		/// </summary>
		private IAttributeCalculation _calculation;

		/// <summary>
		/// Non-null only when the calculation is an IRelationCalculation; otherwise
		/// RelatedAssetType falls back to the base class value.
		/// </summary>
		private AssetType _relatedAssetType;
		
		/// <summary>
		/// The calculation's ResultType becomes the attribute type, so calculation is read in the
		/// base call and cannot be null here.
		/// </summary>
		public SyntheticAttributeDefinition(
			String name, AssetType assettype, IAttributeCalculation calculation, Boolean isbasic ) : 
			base(name, assettype,calculation.ResultType,false,true,null, null, null, null, isbasic, true)
		{     
			this._calculation = calculation;
			SetRelatedAsset();
		}

		/// <summary>
		/// Shares the base definition's calculation object; derived classes can swap it afterwards
		/// with OverrideCalculation.
		/// </summary>
		public SyntheticAttributeDefinition(AssetType assettype, SyntheticAttributeDefinition basedef) : base(assettype,basedef)
		{  
			this._calculation = basedef._calculation; 
			SetRelatedAsset();
		}

		public override AssetType RelatedAssetType
		{
			get
			{
				return _relatedAssetType ?? base.RelatedAssetType;
			}
		}

		private void SetRelatedAsset()
		{
			if(_calculation is IRelationCalculation)
			{
				String assetToken = ((IRelationCalculation)_calculation).RelatedAssetToken;
				_relatedAssetType = (AssetType) Meta.GetAssetType( assetToken );
			}
		}

		public override Boolean IsMultivalue
		{
			get
			{
				return false;
			}
		}

		public IAttributeCalculation Calculation
		{
			get
			{
				return _calculation;
			}
		}

		/// <summary>
		/// The replacement must produce the same attribute type or ThrowNotSupported is called. It
		/// also replaces _basedef and recomputes the related asset type from the new calculation.
		/// </summary>
		public override void OverrideCalculation(IAttributeCalculation calculation, AttributeDefinition newbase)
		{
			if(AttributeType != calculation.ResultType)
			{
				ThrowNotSupported();
			}
			_calculation = calculation;
			_basedef = newbase;
			SetRelatedAsset();
		}

		/// <summary>
		/// For a relation result, sorts on the path Name + "." + the referent's default order-by
		/// name. For example, relation "Owner" whose referent orders by "Name" sorts on
		/// "Owner.Name". Returns null when the referent has no default, and returns this for
		/// non-relations.
		/// </summary>
		public override AttributeDefinition OrderByAttribute
		{
			get
			{
				// For references, sort by default attribute of referent.
				if( this.AttributeType == ElviRa.AttributeType.Relation )
				{
					IAttributeDefinition orderby = this.RelatedAssetType.DefaultOrderByAttribute;
					return ( ( orderby != null ) ? this.AssetType.GetAttributeDefinition( this.Name + "." + orderby.Name ) : null );
				}
				else
					return this;
			}
		}
		/// <summary>
		/// Like OrderByAttribute, but a relation whose referent has no default display attribute
		/// displays itself, and non-relations defer to the base class.
		/// </summary>
		public override AttributeDefinition DisplayByAttribute
		{
			get
			{
				// For references, display by default attribute of referent.
				if( this.AttributeType == ElviRa.AttributeType.Relation )
				{
					IAttributeDefinition displayby = this.RelatedAssetType.DefaultDisplayByAttribute;
					return ( displayby == null ) ? this : this.AssetType.GetAttributeDefinition( this.Name + "." + displayby.Name );
				}
				else
					return base.DisplayByAttribute;
			}
		}

		public override void SetSelect(SelectBuilder builder, AttributeDefinition originator)
		{
			builder.AddSelectedAttribute( Enlist( builder.ProjectionMain, originator ) );
		}
		
		/// <summary>
		/// View security is applied to the join before the expression is built. The column is
		/// aliased with the originator's token.
		/// </summary>
		public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator)
		{
			join.ApplyViewSecurity();

			Expression expr = GetExpression(
				join.SelectStatement, (FromClauseWrapper) join.MainTable, join.Map, join.Generate,
				join.Instigator, join.JoinMomentSlice, join.AssetIdentity );
			
			// internal alias
			SelectColumn col = join.EnlistColumn( expr, originator.Token );

			return GetSelectedAttribute (join, originator, col);
		}

	    /// <summary>
	    /// Transform calculations get a selected attribute that passes values read back through the
	    /// calculation's FromDb; every other calculation gets a plain one.
	    /// </summary>
	    protected virtual SelectedAttribute GetSelectedAttribute(AssetJoin join, AttributeDefinition originator, SelectColumn selectcolumn)
		{
			if (Calculation is ITransformCalculation)
			{
				return new TransformSelectedAttribute (originator, selectcolumn,
				                                       ((ITransformCalculation) Calculation).FromDb);
			}

			return new SimpleSelectedAttribute (originator, selectcolumn);
		}

		/// <summary>
		/// Ascending maps to Sort.Ascending; any other direction sorts descending.
		/// </summary>
		public override void SetOrder(Order direction, AssetJoin join)
		{
			join.ApplyViewSecurity();
			Expression expr = GetExpression
				(join.SelectStatement, (FromClauseWrapper) join.MainTable, join.Map, join.Generate,
				 join.Instigator, join.JoinMomentSlice, join.AssetIdentity);

			join.SelectStatement.OrderBy(expr, (direction == Order.Ascending) ? Sort.Ascending : Sort.Descending);
		}

		/// <summary>
		/// Inequality and like operators are rejected first. An IPredicateBuilderCalculation builds
		/// the whole predicate itself. Any other calculation has its computed expression compared
		/// to the value by InternalBuildPredicate.
		/// </summary>
		public override Predicate BuildPredicate(OpType op, Boolean polarity, object value, SelectStatement statement, AssetJoin join)
		{
			InequalityAndLikeNotSupported(op);
			join.ApplyViewSecurity();
			if(_calculation is IPredicateBuilderCalculation)
			{
				return ((IPredicateBuilderCalculation) _calculation).BuildPredicate(
					op, polarity, value, new CalculationContext(
					Base == null ? AssetType : Base.AssetType,
					statement, (FromClauseWrapper) join.MainTable,
					join.Map, join.Generate,
					join.Instigator, join.JoinMomentSlice, join.AssetIdentity, RelatedAssetType));
			}
			else
			{
				Expression expr = GetExpression
					(statement, (FromClauseWrapper) join.MainTable, join.Map, join.Generate,
					 join.Instigator, join.JoinMomentSlice, join.AssetIdentity);
				return InternalBuildPredicate( expr, op, polarity, value );
			}
		}

		/// <summary>
		/// Same as the join overload, but works on an explicit table and does not apply view
		/// security.
		/// </summary>
		public override Predicate BuildPredicate(
			OpType op, Boolean polarity, object value, SelectStatement select, FromClauseWrapper table,
			System.Collections.IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
		{
			InequalityAndLikeNotSupported(op);

			if(_calculation is IPredicateBuilderCalculation)
			{
				return ((IPredicateBuilderCalculation) _calculation).BuildPredicate(
					op, polarity, value,
					new CalculationContext(
						Base == null ? AssetType : Base.AssetType,
						select, table, map, generate, instigator, momentslice, assetIdentity, RelatedAssetType));
			}
			else
			{
				Expression expr = GetExpression(select, table, map, generate, instigator, momentslice, assetIdentity);
				return InternalBuildPredicate(expr, op, polarity, value);
			}
		}

		/// <summary>
		/// The context's asset type is Base's asset type when Base is set, otherwise this
		/// definition's own type.
		/// </summary>
		public override Expression GetExpression(
			SelectStatement select, FromClauseWrapper table,
			System.Collections.IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
		{
			return Calculation.GetExpression(
				new CalculationContext(Base == null ? AssetType : Base.AssetType,
				                       select, table, map, generate, instigator, momentslice, assetIdentity,
				                       RelatedAssetType));
		}

		public override SelectColumn Select(
			SelectStatement select, FromClauseWrapper table,
			System.Collections.IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
		{
			return select.Select(GetExpression(select, table, map, generate, instigator, momentslice, assetIdentity));
		}

		/// <summary>
		/// The aggregate column gets an alias generated from the aggregation, unlike Select, which
		/// passes no alias.
		/// </summary>
		public override SelectColumn SelectAggregate(
			SelectStatement select, FromClauseWrapper table, IAggregateOperation aggregation,
			System.Collections.IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
		{
			Expression expr = GetExpression(select, table, map, generate, instigator, momentslice, assetIdentity);
			return select.Select(aggregation.Aggregate(expr), GenerateAlias(aggregation,generate));
		}

		/// <summary>
		/// The old-value variable is cached in update.Map under the key (Token, "Original"), so
		/// repeated calls share one variable and one queued assignment. On the first call it
		/// declares variable old_&lt;Token&gt;. It then queues a select that evaluates the
		/// calculation over the row whose ID equals update.ID, with update.ChangedBy as instigator
		/// and a null moment slice.
		/// </summary>
		protected override Expression InternalOriginalExpression(AssetUpdateBase update)
		{
			Pair expr_key = new Pair(Token,"Original");
			Expression expr = (Expression) update.Map[expr_key];
			if(expr == null)
			{
				expr = update.Batch.Variable(update.Generate.Alias("old_" + Token), DbType );
				update.Map.Add(expr_key, expr);

				SimpleSelectStatement query = new SimpleSelectStatement();
				FromClause old_table = AssetType.EnlistTable( query, update.Map, update.Generate, Expression.Null() );
				old_table.OnFieldEqual("ID", update.ID);
				query.Assign( (Variable) expr, GetExpression(query, (FromClauseWrapper) old_table, update.Map, update.Generate, update.ChangedBy, Expression.Null(), update.ID) );
				update.AddNewValueAssignment(query);
			}
			return expr;
		}

		/// <summary>
		/// For relation results the computed expression acts as the foreign key, and the moment
		/// slice comes from EffectiveMomentSlice. Other attribute types use the base join.
		/// </summary>
		protected override AssetJoin InternalJoinTo (AssetJoin join)
		{
			if(AttributeType==ElviRa.AttributeType.Relation)
			{
				FromClause table = AssetType.EnlistAssetTable(join);
				Expression expr = GetExpression(join.SelectStatement,(FromClauseWrapper)table, join.Map, join.Generate, join.Instigator, join.JoinMomentSlice, join.AssetIdentity);
				Expression targetMomentSlice = EffectiveMomentSlice(join.JoinMomentSlice);
				return join.JoinTo(table, expr, MakeJoinKey(expr, targetMomentSlice), RelatedAssetType, targetMomentSlice);
			}
			return base.InternalJoinTo(join);
		}

		/// <summary>
		/// FilterText is appended to the shared join key, so joins that differ only in FilterText
		/// get distinct keys.
		/// </summary>
		private Object MakeJoinKey( Expression fkexpr, Expression momentslice ) {
			return AssetJoin.MakeJoinKey( fkexpr, RelatedAssetType, momentslice ) + FilterText;
		}

		/// <summary>
		/// Holds the query state passed in at construction for one calculation call; every member
		/// forwards to AttributeDefinition or AssetType methods with that state.
		/// </summary>
		private class CalculationContext : ICalculationContext
		{
			private readonly AssetType _type;
			private readonly FromClauseWrapper _table;
			private readonly SelectStatement _select;
			private readonly System.Collections.IDictionary _map;
			private readonly AliasGenerator _generate;
			private readonly Expression _momentslice;
			private readonly AssetType _relatedType;
			private readonly Expression _instigator;
			private readonly Expression _assetIdentity;

			public CalculationContext(AssetType type, SelectStatement select, FromClauseWrapper table,
			                          System.Collections.IDictionary map, AliasGenerator generate,
			                          Expression instigator, Expression momentslice, Expression assetIdentity, AssetType relatedType)
			{
				_type = type;
				_select = select;
				_table = table;
				_map = map;
				_generate = generate;
				_instigator = instigator;
				_momentslice = momentslice;
				_assetIdentity = assetIdentity;
				_relatedType = relatedType;
			}

			public AliasGenerator Generate { get { return _generate; } }

			public Expression Instigator { get { return _instigator; } }

			public SelectStatement Select { get { return _select; } }
			public FromClauseWrapper Table { get { return _table; } }
			public System.Collections.IDictionary Map { get { return _map; } }

			public Expression MomentSlice { get { return _momentslice; } }

			public IAssetType RelatedType { get { return _relatedType; } }

			/// <summary>
			/// Uses the table passed in rather than the stored one, so a calculation can build
			/// predicates against tables it has joined itself.
			/// </summary>
			public Predicate BuildPredicate (IAttributeDefinition attrDef, OpType op, Boolean polarity, 
				Object value, FromClause table)
			{
				var definition = (AttributeDefinition) attrDef;
				return definition.BuildPredicate(op, polarity, value, _select, (FromClauseWrapper) table, _map, _generate, 
					_instigator, _momentslice, _assetIdentity);
			}

			public Expression GetExpression (IAttributeDefinition iattribdef)
			{
				var attribdef = (AttributeDefinition) iattribdef;
				return attribdef.GetExpression(_select, _table, _map, _generate, _instigator, _momentslice, _assetIdentity);
			}		

			/// <summary>
			/// Without a secure-via relation, joins the type's own effective ACL. Otherwise it
			/// first joins through that relation, which may change the local moment slice, and then
			/// joins the related type's ACL on the joined table with that slice.
			/// </summary>
			public FromClause GetEffectiveACL(IAssetType assettype )
			{
				AttributeDefinition secureViaDef = (AttributeDefinition) assettype.SecureViaRelation;
				
				if ( secureViaDef == null )
				{
					return ((AssetType) assettype).SecurityScopeRelation.JoinEffectiveACL( _select, _table, _map, _generate, _instigator, _momentslice );
				}

				Expression table_momentslice = _momentslice;
				FromClauseWrapper joined_table = secureViaDef.JoinTo( _select, _table, _map, _generate, _instigator, ref table_momentslice, _assetIdentity );

				return secureViaDef.RelatedAssetType.SecurityScopeRelation.JoinEffectiveACL(
					_select, joined_table, _map, _generate, _instigator, table_momentslice );
			}
		
			/// <summary>
			/// Returns the needed rights mask and sets pneed to the needed privilege mask. Types
			/// whose HasTypes is false use constant masks. Types whose HasTypes is true read them
			/// from the joined asset type table, with null columns becoming zero. When
			/// UseViewPermissionsForUpdate is set, the rights come from view rights, and on the
			/// secure-via path the needed privileges are zero.
			/// </summary>
			public Expression GetNeededRightsAndPrivileges(IAssetType assettype, out Expression pneed )
			{
				AttributeDefinition secureViaDef = (AttributeDefinition) assettype.SecureViaRelation;

				if (secureViaDef != null)
				{
					AssetType secureViaType = secureViaDef.RelatedAssetType;

					if (! secureViaType.HasTypes)
					{
						pneed = assettype.UseViewPermissionsForUpdate ? Expression.Zero() : (Expression)secureViaType.UpdatePrivileges.Mask;
						return secureViaType.GetActualUpdateRights( assettype.UseViewPermissionsForUpdate ).Mask;
					}

					Expression table_momentslice = _momentslice;

					FromClauseWrapper joined_table = secureViaDef.JoinTo(
						_select, _table, _map, _generate, _instigator, ref table_momentslice, _assetIdentity );

					FromClause assettype_table = secureViaType.JoinAssetTypeTable(
						_select, joined_table, _map, _generate, table_momentslice );

					pneed = assettype.UseViewPermissionsForUpdate ? Expression.Zero() : Expression.IfNull( assettype_table["EffectiveUpdatePrivileges"], Expression.Zero() );
					return Expression.IfNull( assettype_table[ assettype.UseViewPermissionsForUpdate ? "EffectiveViewRights" : "EffectiveUpdateRights"], Expression.Zero() );
				}

				if (! assettype.HasTypes)
				{
					pneed = (Expression) assettype.UpdatePrivileges.Mask;
					return assettype.ActualUpdateRights.Mask;
				}

				FromClause fc = ((AssetType) assettype).JoinAssetTypeTable ( _select, _table, _map, _generate, _momentslice );

				pneed = Expression.IfNull ( fc[ "EffectiveUpdatePrivileges" ], Expression.Zero());
				return Expression.IfNull( fc[ assettype.UseViewPermissionsForUpdate ? "EffectiveViewRights" : "EffectiveUpdateRights" ], Expression.Zero() );
			}

			public FromClause EnlistAssetTable( IAssetType type )
			{
				return ((AssetType)type).EnlistAssetTable ( _select, _table, _map, _generate, _momentslice );
			}

			public FromClause EnlistTable (IAssetType type, FromClause table)
			{
				return ((AssetType) type).EnlistTable(_select, table, _map, _generate, _momentslice);
			}

			/// <summary>
			/// Copies the moment slice because JoinTo takes it by ref, which keeps the stored slice
			/// unchanged.
			/// </summary>
			public FromClauseWrapper JoinTo ( IAttributeDefinition relation, FromClause table )
			{
				Expression momentslice = _momentslice;
				return ((AttributeDefinition)relation).JoinTo(_select, (FromClauseWrapper) table, _map, _generate, _instigator, ref momentslice, _assetIdentity);
			}
		
			private FromClauseWrapper EnlistAssetTable(AssetType type)
			{
				if(type == _type)
				{
					return _table;
				}
				return (FromClauseWrapper) type.EnlistAssetTable( _select, _table, _map, _generate, _momentslice );
			}
		}
	}
}
