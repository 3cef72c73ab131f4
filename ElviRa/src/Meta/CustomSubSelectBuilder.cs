using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ElviRa.Relational;

namespace ElviRa.Meta
{
	/// <summary>
	/// A SubSelectBuilder suitable for custom attributes including multivalue
	/// attributes.
	/// </summary>
	internal class CustomSubSelectBuilder : BaseSubSelectBuilder
	{
		/// <summary>
		/// Select column to the column which selects the value of a custom attribute.
		/// </summary>
		public SelectColumn ValueColumn { get; set; }

		/// <summary>
		/// Holds custom atttributes that are selected and their custom attribute definition.
		/// </summary>
		public readonly IDictionary<string, string> CustomAttributeDefinitions;
		
		/// <summary>
		/// Select column to the custom attribute definition column.
		/// </summary>
		public SelectColumn DefinitionColumn { get; private set; }
		
		/// <summary>
		/// AttributeType of the Custom attribute.
		/// </summary>
		public readonly AttributeType ValueType;
		
		/// <summary>
		/// Construct a new CustomSubSelectBuilder.
		/// </summary>
		/// <param name="customAttribute">The Custom attribute that the subquery is to select.</param>
		/// <param name="foreignKey">RecordKey of the foreign key into the primitive's asset table.</param>
		public CustomSubSelectBuilder(AttributeDefinition customattribute, SimpleSelectStatement statement, RecordKey foreignkey, FromClause correlation, Batch batch, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Func<Expression> getIdentity)
			: base(customattribute, statement, foreignkey, correlation, batch, map, generate, instigator, momentslice, getIdentity)
		{

			// The value type decides whether deleted rows are excluded, as ExcludeDeleted below
			// shows.
			ValueType = customattribute.AttributeType;
			CustomAttributeDefinitions = new Dictionary<string, string>();
			// The main join is created after the base constructor, since it needs this builder and
			// the map.
			_selectionMain = customattribute.CreateMainAssetJoin(statement, correlation, this, map, momentslice, getIdentity);
			
		}
		
		/// <summary>
		/// Enlist a Selected Custom attribute in the subquery.
		/// </summary>
		/// <param name="selectedAttribute">The selection value of the custom attribute in the child query.</param>
		/// <param name="definition">The FilteredValue column for the custom attribute definition.</param>
		public void AddCustomSelectedAttribute(SelectedAttribute selectedattribute, string definition)
		{
			// Keyed by token, so re-adding an attribute replaces its definition, and BuildFilter
			// uses the distinct definitions.
			CustomAttributeDefinitions[selectedattribute.AttributeDefinition.Token] = definition;
			AddSelectedAttribute(selectedattribute);
		}

		/// <summary>
		/// Select the custom attribute definition column.
		/// </summary>
		/// <param name="definitionField"></param>
		public void SelectDefinitionColumn(FromClause.Field definitionField)
		{
			DefinitionColumn = SelectionStatement.Select(definitionField);
		}

		/// <summary>
		/// Filter out any and all selected custom attributes that are defined by an 
		/// uninterested definition attribute.
		/// </summary>
		[AncestorOverride]
		protected override void BuildFilter()
		{
			// SelectDefinitionColumn must have been called first, otherwise DefinitionColumn is
			// null here.
			SelectionStatement.Where(Predicate.In(DefinitionColumn.Expression, CustomAttributeDefinitions.Values.Distinct()));
		}

		[AncestorOverride]
		protected override void ExcludeDeleted()
		{
			// Multi relational custom subqueries generate union structures which don't 
			// play well with excluding the deleted attribute in the where clause.
			if (ValueType != AttributeType.Relation)
				base.ExcludeDeleted();
		}
	}
}
