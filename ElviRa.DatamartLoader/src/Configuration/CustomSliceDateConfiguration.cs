using System.Collections.Generic;

namespace ElviRa.Morpheus.Configuration
{
	/// <summary>
	/// Defines a collection of <see cref="CustomDateSlice"/> configurations
	/// </summary>
	public class CustomDateSlices : List<CustomDateSlice>
	{
		/// <summary>
		/// Constructs an empty collection of <see name="CustomDateSlice"/> configurations
		/// </summary>
		public CustomDateSlices()
		{
		}

		/// <summary>
		/// Constructs a collection of <see name="CustomDateSlice"/> configurations from another collection
		/// </summary>
		public CustomDateSlices(IEnumerable<CustomDateSlice> collection) : base(collection)
		{
		}
	}

	/// <summary>
	/// Defines a custom date slice
	/// </summary>
	public class CustomDateSlice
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
		/// Specifies the Attribute Definition on which a custom date slice will be created
		/// </summary>
		public string AttributeDefinition { get; set; }

		/// <summary>
		/// Specifies the Analytics label of the custom date slice
		/// </summary>
		public string AnalyticsLabel { get; set; }

		/// <summary>
		/// Specifies the Analytics description of the custom date slice
		/// </summary>
		public string AnalyticsDescription { get; set; }

		/// <summary>
		/// Specifies the name of the custom slice on the Fact table to which this <see cref="CustomDateSlice"/> applies
		/// </summary>
		public string SliceName { get; set; }
	}
}
