using System.Linq;
using System.Xml.Serialization;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Configuration
{
	/// <summary>
	/// Defines the list of custom boolean slice configurations.
	/// </summary>
	[XmlRoot("CustomBooleanSlices")]
	public class CustomBooleanSlices : System.Collections.Generic.List<CustomBooleanSlice>
	{
		/// <summary>
		/// Constructs an empty custom boolean slices
		/// </summary>
		public CustomBooleanSlices()
		{
		}

		/// <summary>
		/// Constructs a custom boolean slices with the specified collection
		/// </summary>
		/// <param name="collection"></param>
		public CustomBooleanSlices(System.Collections.Generic.IEnumerable<CustomBooleanSlice> collection) : base(collection)
		{
		}

		/// <summary>
		/// Returns the custom boolean slices associated with the specified fact tablename
		/// </summary>
		/// <param name="factTableName">Fact Table to filter on</param>
		/// <returns>Custom boolean slice associated with the specified fact tablename</returns>
		public System.Collections.Generic.IEnumerable<CustomBooleanSlice> SlicesForFact(string factTableName)
		{
			// Compares against the "Fact."-prefixed name, so callers must pass the prefixed form.
			return this.Where(slice => slice.FactTableName == factTableName);
		}
	}

	/// <summary>
	/// Defines a boolean slice configuration
	/// </summary>
	public class CustomBooleanSlice
	{
		/// <summary>
		/// Constructs a custom boolean slice
		/// </summary>
		public CustomBooleanSlice()
		{
			// Defaults apply when the XML omits TrueName or FalseName, because XmlSerializer runs
			// this constructor first.
			TrueName = "Yes";
			FalseName = "No";
		}

		/// <summary>
		/// Specifies the fact table name to which the boolean slice is to be attached
		/// </summary>
		public string FactName { get; set; }

		/// <summary>
		/// Specifies the name of this boolean slice
		/// </summary>
		public string SliceName { get; set; }

		/// <summary>
		/// Specifies the xml path to the attribute definition on which the boolean slice should be created
		/// </summary>
		public string AttributeDefinition { get; set; }

		/// <summary>
		/// Specifies the value to associate to boolean 'true'
		/// </summary>
		public string TrueName { get; set; }

		/// <summary>
		/// Specifies the value to associate to boolean 'false'
		/// </summary>
		public string FalseName { get; set; }

		/// <summary>
		/// Returns the column name of this custom boolean slice
		/// </summary>
		public string ColumnName
		{
			// SliceName "Risk" gives column "RiskKey".
			get { return SliceName + "Key"; }
		}

		/// <summary>
		/// Returns the fact table name with the proper schema prefix
		/// </summary>
		public string FactTableName
		{
			get { return "Fact." + FactName; }
		}

		/// <summary>
		/// Returns the Dim table name with the proper schema prefix
		/// </summary>
		public string ReferenceDimension
		{
			get { return "Dim.BooleanAttribute"; }
		}

		/// <summary>
		/// Returns the Dim table key column
		/// </summary>
		public string ReferenceDimensionKey
		{
			get { return "BooleanAttributeKey"; }
		}

		/// <summary>
		/// Returns the Dim table value column
		/// </summary>
		public string ReferenceDimensionValue
		{
			get { return "BooleanAttributeName"; }
		}

		/// <summary>
		/// Specifies the Analytics label to apply to the attribute
		/// </summary>
		public string AnalyticsLabel { get; set; }

		/// <summary>
		/// Specifies the Analytics description to apply to the attribute
		/// </summary>
		public string AnalyticsDescription { get; set; }

		/// <summary>
		/// Specifies the name of the <see cref="AssetType"/> which owns the <see cref="AttributeDefinition"/>
		/// </summary>
		public string AssetType { get; set; }
	}

	/// <summary>
	/// Defines the configuration section handler for <see cref="CustomFields"/>
	/// </summary>
	public class CustomFieldsSectionHandler : SerializeSectionHandler<CustomFields>
	{
	}

	/// <summary>
	/// Defines the configuration object for all custom fields
	/// </summary>
	public class CustomFields
	{
		/// <summary>
		/// The list of custom list dimension configurations
		/// </summary>
		public CustomListDimensions CustomListDimensions { get; set; }

		/// <summary>
		/// The list of custom list slice configurations
		/// </summary>
		public CustomListSlices CustomListSlices { get; set; }

		/// <summary>
		/// The list of custom multi-select list slice configurations
		/// </summary>
		public CustomListSlices CustomMultiSelectListSlices { get; set; }

		/// <summary>
		/// The list of custom boolean slice configurations
		/// </summary>
		public CustomBooleanSlices CustomBooleanSlices { get; set; }

		/// <summary>
		/// The list of custom numeric configurations
		/// </summary>
		public CustomNumericMeasures CustomNumericMeasures { get; set; }

		/// <summary>
		/// The list of custom date configurations
		/// </summary>
		public CustomDateSlices CustomDateSlices { get; set; }

		/// <summary>
		/// The list of custom text configurations
		/// </summary>
		public CustomTextValues CustomTextValues { get; set; }

		/// <summary>
		/// The list of custom tag configurations
		/// </summary>
		public CustomTagValues CustomTagValues { get; set; }
	}

	/// <summary>
	/// Defines a list of custom list dimension configurations.
	/// </summary>
	[XmlRoot("CustomListDimensions")]
	public class CustomListDimensions : System.Collections.Generic.List<CustomListDimension>
	{
		/// <summary>
		/// Constructs a custom list dimensions with the specified collection
		/// </summary>
		public CustomListDimensions(System.Collections.Generic.IEnumerable<CustomListDimension> collection) : base(collection)
		{
		}

		/// <summary>
		/// Constructs an empty custom list dimensions
		/// </summary>
		public CustomListDimensions()
		{
		}
	}

	/// <summary>
	/// Defines a custom list dimension configuration
	/// </summary>
	public class CustomListDimension
	{
		/// <summary>
		/// The analytics label to be used for this configuration
		/// </summary>
		public string AnalyticsLabel { get; set; }

		/// <summary>
		/// The dimension name to be used for this configuration
		/// </summary>
		public string DimensionName { get; set; }

		/// <summary>
		/// The custom list type
		/// </summary>
		public string CustomListType { get; set; }
	}

	/// <summary>
	/// Defines a list of custom list slice configurations.
	/// </summary>
	[XmlRoot("CustomListSlices")]
	public class CustomListSlices : System.Collections.Generic.List<CustomListSlice>
	{
		/// <summary>
		/// Constructs an empty custom list slices.
		/// </summary>
		public CustomListSlices()
		{
		}

		/// <summary>
		/// Constructs a custom list slices with the specifedi collection.
		/// </summary>
		public CustomListSlices(System.Collections.Generic.IEnumerable<CustomListSlice> collection) : base(collection)
		{
		}

		/// <summary>
		/// Given a fact table name returns an enumerable of custom list slices.
		/// </summary>
		public System.Collections.Generic.IEnumerable<CustomListSlice> ForFact(string tableName)
		{
			// Matches exact, case-sensitive "Fact."-prefixed names.
			return this.Where(slice => slice.FactTableName == tableName);
		}
	}

	/// <summary>
	/// Defines a custom list slice configuration
	/// </summary>
	public class CustomListSlice
	{
		/// <summary>
		/// The name of the <see cref="AssetType"/> which owns the <see cref="AttributeDefinition"/>
		/// </summary>
		public string AssetType { get; set; }

		/// <summary>
		/// Specifies the name of the Fact table to which this custom date slice applies
		/// </summary>
		public string FactName { get; set; }

		/// <summary>
		/// Specifies the name of the Dim table to which the tag value will be related
		/// </summary>
		public string DimName { get; set; }

		/// <summary>
		/// Returns the Fact table name with the proper schema prefix
		/// </summary>
		public string FactTableName
		{
			get { return "Fact." + FactName; }
		}

		/// <summary>
		/// Returns the Dim table name with the proper schema prefix
		/// </summary>
		public string DimTableName
		{
			get { return "Dim." + DimName;}
		}

		/// <summary>
		/// The column name created on the Fact table
		/// </summary>
		public string ColumnName { get; set; }

		/// <summary>
		/// The xml path to the attribute definition
		/// </summary>
		public string AttributeDefinition { get; set; }

		/// <summary>
		/// The dimension table name
		/// </summary>
		public string ReferenceDimension { get; set; }

		/// <summary>
		/// The analytics label to apply to this attribute
		/// </summary>
		public string AnalyticsLabel { get; set; }

		/// <summary>
		/// The analytics description to apply to this attributes
		/// </summary>
		public string AnalyticsDescription { get; set; }

		/// <summary>
		/// Returns the custom slice name
		/// </summary>
		public string SliceName
		{
			// ColumnName must be set; a null ColumnName fails here. "PriorityKey" becomes
			// "Priority".
			get { return ColumnName.WithoutEnding("Key"); }
		}

		/// <summary>
		/// Specifies whether the custom list is multi-select
		/// </summary>
		public bool IsMultiSelect { get; set; }

		/// <summary>
		/// Returns the dimension list table name for multi-select list.
		/// </summary>
		public string MultiSelectListDimTableName
		{
			// These multi-select names are null for single-select slices, and callers must check
			// for that.
			get { return IsMultiSelect ? "Dim." + ReferenceDimension : null; }
		}

		/// <summary>
		/// Returns the dimension list Bridge for multi-select list.
		/// </summary>
		public string MultiSelectBridgeTableName
		{
			// Concatenated like the tag bridge names; AssetType "Story" with slice "Priority"
			// gives "Bridge.StoryPriority".
			get { return IsMultiSelect ? "Bridge." + AssetType + SliceName : null; }
		}

		/// <summary>
		/// The column name mapping the dimension list to the bridge list for multi-select list.
		/// </summary>
		public string MultiSelectBridgeListKey
		{
			get { return IsMultiSelect ? ReferenceDimension + "Key" : null; }
		}
	}
}
