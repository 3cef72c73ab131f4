using System.Collections.Generic;

namespace ElviRa.Morpheus.Configuration
{
	/// <summary>
	/// Defines a collection of <see cref="CustomTextValue"/> configurations
	/// </summary>
	public class CustomTextValues : List<CustomTextValue>
	{
		/// <summary>
		/// Constructs an empty collection of <see name="CustomTextValue"/> configurations
		/// </summary>
		public CustomTextValues()
		{
		}

		/// <summary>
		/// Constructs a collection of <see name="CustomTextValue"/> configurations from another collection
		/// </summary>
		public CustomTextValues(IEnumerable<CustomTextValue> collection) : base(collection)
		{
		}
	}

	/// <summary>
	/// Defines the configuration options for a Custom Text value which is exposed on a Fact
	/// </summary>
	public class CustomTextValue
	{
		/// <summary>
		/// The name of the <see cref="AssetType"/> which owns the <see cref="AttributeDefinition"/>
		/// </summary>
		public string AssetType { get; set; }
		/// <summary>
		/// Specifies the name of the Fact table to which this custom Text Value applies
		/// </summary>
		public string FactName { get; set; }

		/// <summary>
		/// Specifies the Attribute Definition to which this Text belongs
		/// </summary>
		public string AttributeDefinition { get; set; }

		/// <summary>
		/// Specifies the Analytics label of the custom text slice
		/// </summary>
		public string AnalyticsLabel { get; set; }

		/// <summary>
		/// Specifies the Analytics description of the custom text slice
		/// </summary>
		public string AnalyticsDescription { get; set; }

		/// <summary>
		/// Specifies the DisplayNameValue for the text slice
		/// </summary>
		public string AttributeName { get; set; }
	}
}
