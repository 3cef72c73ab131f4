using System.Collections.Generic;

namespace ElviRa.Morpheus.Configuration
{
	/// <summary>
	/// Defines a collection of <see cref="CustomTagValue"/> configurations
	/// </summary>
	public class CustomTagValues : List<CustomTagValue>
	{
		/// <summary>
		/// Constructs an empty collection of <see name="CustomTagValue"/> configurations
		/// </summary>
		public CustomTagValues()
		{
		}

		/// <summary>
		/// Constructs a collection of <see name="CustomTagValue"/> configurations from another collection
		/// </summary>
		public CustomTagValues(IEnumerable<CustomTagValue> collection) : base(collection)
		{
		}
	}

	/// <summary>
	/// Defines the configuration options for a Custom Tag value which is exposed on a Fact and joined with the Bridge.Custom.Tags table
	/// </summary>
	public class CustomTagValue
	{
		/// <summary>
		/// The name of the <see cref="AssetType"/> which owns the <see cref="AttributeDefinition"/>
		/// </summary>
		public string AssetType { get; set; }

		/// <summary>
		/// Specifies the name of the Fact table to which this custom Tag Value applies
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
			get	{ return "Fact." + FactName; }
		}

		/// <summary>
		/// Returns the Dim table name with the proper schema prefix
		/// </summary>
		public string DimTableName
		{
			get { return "Dim." + DimName; }
		}

		/// <summary>
		/// Specifies the Attribute Definition to which this Tag belongs
		/// </summary>
		public string AttributeDefinition { get; set; }

		/// <summary>
		/// Specifies the Analytics label of the custom slice
		/// </summary>
		public string AnalyticsLabel { get; set; }

		/// <summary>
		/// Specifies the Analytics description of the custom slice
		/// </summary>
		public string AnalyticsDescription { get; set; }

		/// <summary>
		/// Specifies the DisplayNameValue for the List tags
		/// </summary>
		public string AttributeName { get; set; }

		/// <summary>
		/// Returns the Bridge table for the AssetType and Tag
		/// </summary>
		public string CustomTagBridgeTableName
		{
			// Concatenated with no separator. AssetType "Story" and AttributeName "Labels" give
			// "Bridge.StoryLabels".
			get { return "Bridge." + AssetType + AttributeName; }
		}
	}
}
