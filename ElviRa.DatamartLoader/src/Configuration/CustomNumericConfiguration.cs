using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ElviRa.Morpheus.Configuration
{
	/// <summary>
	/// Defines a collection of <see cref="CustomNumericMeasure"/> configurations
	/// </summary>
	[XmlRoot("CustomNumericMeasures")]
	public class CustomNumericMeasures : List<CustomNumericMeasure>
	{
		/// <summary>
		/// Constructs an empty collection of <see name="CustomNumericMeasure"/> configurations
		/// </summary>
		public CustomNumericMeasures()
		{
		}

		/// <summary>
		/// Constructs a collection of <see name="CustomNumericMeasure"/> configurations
		/// </summary>
		/// <param name="collection"></param>
		public CustomNumericMeasures(IEnumerable<CustomNumericMeasure> collection) : base(collection)
		{
		}

		/// <summary>
		/// Gets as enumerable of all measures that are associated with a given Fact table
		/// </summary>
		/// <param name="factTableName"></param>
		/// <returns></returns>
		public IEnumerable<CustomNumericMeasure> MeasuresForFact(string factTableName)
		{
			// Matches against TableName, the name with "Fact." prefixed.
			return this.Where(measureConfig => measureConfig.TableName == factTableName);
		}
	}

	/// <summary>
	/// Defines the configuration options for a numeric measure
	/// </summary>
	public class CustomNumericMeasure
	{
		/// <summary>
		/// Contains the name of the fact table
		/// </summary>
		public string FactName;

		/// <summary>
		/// The name of the <see cref="AssetType"/> which owns the attribute
		/// </summary>
		public string AssetType;

		/// <summary>
		/// Contains the name of the attribute
		/// </summary>
		public string AttributeName;

		/// <summary>
		/// The name of the table on which to create the measure
		/// </summary>
		public string TableName
		{
			get { return "Fact." + FactName; }
		}

		/// <summary>
		/// Specifies the Analytics label of the custom measure
		/// </summary>
		public string AnalyticsLabel { get; set; }

		/// <summary>
		/// Specifies the Analytics description of the custom measure
		/// </summary>
		public string AnalyticsDescription { get; set; }
	}
}
