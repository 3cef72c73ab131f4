/*
 * Reads the custom attribute definitions of the work-tracking schema through the given connection
 * and turns them into the custom-field collections that CustomFields exposes. The constructor
 * calls one discovery method per attribute kind. Each method runs a single query, maps its rows
 * onto a small private row class with Into or ColumnEnumerator, and projects each row into a
 * configuration object. Fact and dimension names come from the FactFromAssetType and
 * DimFromAssetType switches. Labels come from the same WithoutPrefix("Custom_"),
 * WithoutTrailingNumerals and Spaced chain. The queries run one after another on the same
 * connection, and each reader is closed before the next command is created.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Loaders;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus
{
	/// <summary>
	/// Builds the custom-field configuration at run time by querying the work-tracking schema for
	/// custom attributes.
	/// </summary>
	public class DiscoveredCustomConfiguration : CustomFields, ICustomConfiguration
	{
		/// <summary>
		/// The constructor runs seven queries in a row, one per discovery method. List slices are
		/// queried once, not once per collection. Any failing query throws out of the constructor,
		/// so no partly filled configuration is returned.
		/// </summary>
		public DiscoveredCustomConfiguration(EnterpriseConnection connection)
		{
			CustomListDimensions = new CustomListDimensions(DiscoverCustomListDimensions(connection));
			// Slices are materialised once so that one query result can feed both the
			// single-select and the multi-select collections.
			var sliceMeta = DiscoverCustomListSlices(connection).ToList();
			// The two filters are exact complements, so every discovered relation slice ends up in
			// either the single-select collection or the multi-select collection, never both.
			CustomListSlices = new CustomListSlices(sliceMeta.Where(x => !x.IsMultiSelect));
			CustomMultiSelectListSlices = new CustomListSlices(sliceMeta.Where(x => x.IsMultiSelect));
			CustomBooleanSlices = new CustomBooleanSlices(DiscoverCustomBooleanSlices(connection));
			CustomNumericMeasures = new CustomNumericMeasures(DiscoverCustomNumericMeasures(connection));
			CustomDateSlices = new CustomDateSlices(DiscoverCustomDateSlices(connection));
			CustomTextValues = new CustomTextValues(DiscoverCustomTextValues(connection));
			CustomTagValues = new CustomTagValues(DiscoverCustomTagValues(connection));
		}

		/// <summary>
		/// Tag values are custom Text attributes defined as multivalue; the text discovery below
		/// leaves them out, so each attribute lands in exactly one collection.
		/// </summary>
		private static IEnumerable<CustomTagValue> DiscoverCustomTagValues(EnterpriseConnection connection)
		{
			// The query keeps only multivalue Text definitions, and the text query below keeps
			// only the rest. If either filter changes, the other must change with it, or an
			// attribute can appear twice or be lost.
			using (
				var cmd = connection.GetCommand(@"
				select AT.Name AssetType, AD.Name AttributeName
				from AttributeDefinition_Now AD
				join AssetType_Now AT on AT.ID=AD.AssetID
				where AttributeType='Text' and AD.AssetType = 'MultivalueAttributeDefinition' and AD.IsCustom<>0 and AD.ID>0 and AD.AssetState<255
				order by AD.ID"))
			using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SequentialAccess))
			{
				// ToList reads every row while the reader and command are still open; both are
				// disposed when the using blocks end. DimName is set here and for list slices, but
				// not for plain text values.
				return reader.Into<TagAttributeMeta>()
					.Select(meta => new CustomTagValue
					{
						AssetType = meta.AssetType,
						FactName = FactFromAssetType(meta.AssetType),
						DimName = DimFromAssetType(meta.AssetType),
						AttributeName = meta.AttributeName,
						AttributeDefinition = meta.AssetType + "." + meta.AttributeName,
						AnalyticsLabel = meta.AttributeName.WithoutPrefix("Custom_").WithoutTrailingNumerals().Spaced(),
						AnalyticsDescription = meta.AssetType + " " + meta.AttributeName.WithoutPrefix("Custom_").WithoutTrailingNumerals().Spaced()
					})
					.ToList();
			}
		}

		private static IEnumerable<CustomTextValue> DiscoverCustomTextValues(EnterpriseConnection connection)
		{
			// The IsCustom, ID and AssetState filters repeat across the attribute queries. A
			// change to one of them needs the same change in each, or the collections stop
			// agreeing on which definitions count.
			using (
				var cmd = connection.GetCommand(@"
				select AT.Name AssetType, AD.Name AttributeName
				from AttributeDefinition_Now AD
				join AssetType_Now AT on AT.ID=AD.AssetID
				where AttributeType='Text' and AD.IsCustom<>0 and AD.ID>0 and AD.AssetState<255 and AD.AssetType <> 'MultivalueAttributeDefinition'
				order by AD.ID"))
			using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SequentialAccess))
			{
				// AttributeDefinition joins asset type and attribute name with a dot, so Story
				// plus Custom_Size gives "Story.Custom_Size".
				return reader.Into<TextAttributeMeta>()
					.Select(meta => new CustomTextValue
						{
							AssetType = meta.AssetType,
							FactName = FactFromAssetType(meta.AssetType),
							AttributeName = meta.AttributeName,
							AttributeDefinition = meta.AssetType + "." + meta.AttributeName,
							AnalyticsLabel = meta.AttributeName.WithoutPrefix("Custom_").WithoutTrailingNumerals().Spaced(),
							AnalyticsDescription = meta.AssetType + " " + meta.AttributeName.WithoutPrefix("Custom_").WithoutTrailingNumerals().Spaced()
						})
					.ToList();
			}
		}

		private static IEnumerable<CustomDateSlice> DiscoverCustomDateSlices(EnterpriseConnection connection)
		{
			using (
				var cmd = connection.GetCommand(@"
				select AT.Name AssetType, AD.Name AttributeName
				from AttributeDefinition_Now AD
				join AssetType_Now AT on AT.ID=AD.AssetID
				where AttributeType='Date' and AD.IsCustom<>0 and AD.ID>0 and AD.AssetState<255
				order by AD.ID"))
			using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SequentialAccess))
			{
				// Date slices get only a fact name, through FactFromAssetType, and no dimension
				// name.
				return reader.Into<DateSliceMeta>()
					.Select(meta =>
						new CustomDateSlice
						{
							AssetType = meta.AssetType,
							FactName = FactFromAssetType(meta.AssetType),
							SliceName = meta.AttributeName,
							AttributeDefinition = meta.AssetType + "." + meta.AttributeName,
							AnalyticsLabel = meta.AttributeName.WithoutPrefix("Custom_").WithoutTrailingNumerals().Spaced(),
							AnalyticsDescription =
								meta.AssetType + " " +
								meta.AttributeName.WithoutPrefix("Custom_").WithoutTrailingNumerals().Spaced()
						})
					.ToList();
			}
		}

		/// <summary>
		/// Compared for exact equality with the RelationType column, which is RD.AssetType. Any
		/// other relation kind, including a null one, makes the slice single-select.
		/// </summary>
		public const string MultiRelationType = "ManyToManyRelationDefinition";
		/// <summary>
		/// Property names match the AssetType and AttributeName aliases selected by the date query.
		/// </summary>
		private class DateSliceMeta
		{
			public string AssetType { get; set; }
			public string AttributeName { get; set; }
		}


		/// <summary>
		/// Custom list types are asset types whose base type is List; the dimension name is the
		/// list type unchanged.
		/// </summary>
		private static IEnumerable<CustomListDimension> DiscoverCustomListDimensions(EnterpriseConnection connection)
		{
			// Only the list type's name is selected. Ordering by that name makes the dimension
			// list alphabetical rather than ordered by ID like the attribute queries.
			using (
				var cmd = connection.GetCommand(@"
				select CL.Name ListType
				from AssetType_Now CL
				join AssetType_Now L on L.ID=CL.BaseID
				where L.Name='List' and CL.IsCustom<>0
				order by ListType"))
			using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SequentialAccess))
			{
				// ColumnEnumerator<string> yields the single selected column. The label appends "
				// Values" to the cleaned name, which keeps it apart from the attribute labels
				// built elsewhere.
				return reader.ColumnEnumerator<string>()
					.Select(listType =>
						new CustomListDimension
						{
							CustomListType = listType,
							DimensionName = listType,
							AnalyticsLabel = listType.WithoutPrefix("Custom_").WithoutTrailingNumerals().Spaced() + " Values",
						})
					.ToList();
			}
		}


		/// <summary>
		/// Left joins keep relation attributes that have no relation definition or related type,
		/// which leaves RelatedAssetType null for those rows; they have no dimension to join, so
		/// they are skipped.
		/// </summary>
		private static IEnumerable<CustomListSlice> DiscoverCustomListSlices(EnterpriseConnection connection)
		{
			// RD.AssetType is read as RelationType and drives IsMultiSelect. RAT.Name is the
			// related type that becomes the reference dimension.
			using (
				var cmd = connection.GetCommand(@"
				select AT.Name AssetType, AD.Name AttributeName, RAT.Name RelatedAssetType, RD.AssetType RelationType
				from AttributeDefinition_Now AD
				join AssetType_Now AT on AT.ID=AD.AssetID
				left join RelationDefinition_Now RD on RD.ID=AD.ID
				left join AssetType_Now RAT on RAT.ID=RD.RelatedAssetTypeID
                where AttributeType='Relation' and AD.IsCustom<>0 and AD.ID>0 and AD.AssetState<255
				order by AD.ID"))
			using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SequentialAccess))
			{
				// ColumnName adds the Key suffix to the raw attribute name, so Custom_Owner gives
				// Custom_OwnerKey. ReferenceDimension is the related type after
				// GetRelatedAssetType has remapped it.
				return reader.Into<ListSliceMeta>()
					.Where(meta => meta.RelatedAssetType != null)
					.Select(meta => new CustomListSlice
					{
						AssetType = meta.AssetType,
						FactName = FactFromAssetType(meta.AssetType),
						DimName = DimFromAssetType(meta.AssetType),
						ColumnName = meta.AttributeName + "Key",
						AttributeDefinition = meta.AssetType + "." + meta.AttributeName,
						ReferenceDimension = GetRelatedAssetType(meta.RelatedAssetType),
						AnalyticsLabel = meta.AttributeName.WithoutPrefix("Custom_").WithoutTrailingNumerals().Spaced(),
						AnalyticsDescription = meta.AssetType + " " + meta.AttributeName.WithoutPrefix("Custom_").WithoutTrailingNumerals().Spaced(),
                        IsMultiSelect = meta.RelationType == MultiRelationType
					})
					.ToList();
			}
		}

		/// <summary>
		/// Maps a related asset type to the dimension that holds its values; custom types and
		/// unlisted names pass through unchanged. Discovery passes only non-null names.
		/// </summary>
		private static string GetRelatedAssetType(string relatedAssetType)
		{
			// This check comes first, so a custom related type is returned as is even if it would
			// otherwise match a name below.
			if (relatedAssetType.StartsWith("Custom_"))
				return relatedAssetType;

			// The comparisons are exact and case-sensitive. For example, StoryStatus becomes
			// WorkitemStatus, while storystatus falls through unchanged.
			if (relatedAssetType == "GoalCategory")
				return "GoalType";

			if (relatedAssetType == "ScopeStatus")
				return "ProjectStatus";

			if (relatedAssetType == "StorySource")
				return "WorkitemSource";

			if (relatedAssetType == "StoryCategory")
				return "StoryType";

			if (relatedAssetType == "EpicCategory")
				return "EpicType";

			if (relatedAssetType == "StoryStatus")
				return "WorkitemStatus";

			if (relatedAssetType == "TaskCategory")
				return "TaskType";

			if (relatedAssetType == "TestCategory")
				return "TestType";

			if (relatedAssetType == "ThemeCategory")
				return "ThemeType";

			// Both risk types share the StoryRisk dimension.
			if (relatedAssetType == "EpicRisk")
				return "StoryRisk";

			if (relatedAssetType == "WorkitemRisk")
				return "StoryRisk";

			// Unmatched names, such as Epic or Member, are used directly as the dimension name.
			return relatedAssetType;
		}

		/// <summary>
		/// Holds one relation row. RelatedAssetType and RelationType stay null when the left joins
		/// find no match.
		/// </summary>
		private class ListSliceMeta
		{
			public string AssetType { get; set; }
			public string AttributeName { get; set; }
			public string RelatedAssetType { get; set; }
			public string RelationType { get; set; }
		}

		private static IEnumerable<CustomBooleanSlice> DiscoverCustomBooleanSlices(EnterpriseConnection connection)
		{
			using (
				var cmd = connection.GetCommand(@"
				select AT.Name AssetType, AD.Name AttributeName
				from AttributeDefinition_Now AD
				join AssetType_Now AT on AT.ID=AD.AssetID
				where AttributeType='Boolean' and AD.IsCustom<>0 and AD.ID>0 and AD.AssetState<255
				order by AD.ID"))
			using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SequentialAccess))
			{
				// TrueName and FalseName are fixed strings. Both the label and the description end
				// with "?", which sets boolean slices apart from the other kinds.
				return reader.Into<BooleanSliceMeta>()
					.Select(meta =>
						new CustomBooleanSlice
						{
							AssetType = meta.AssetType,
							FactName = FactFromAssetType(meta.AssetType),
							SliceName = meta.AttributeName,
							AttributeDefinition = meta.AssetType + "." + meta.AttributeName,
							TrueName = "True",
							FalseName = "False",
							AnalyticsLabel =
								meta.AttributeName.WithoutPrefix("Custom_").WithoutTrailingNumerals().Spaced() + "?",
							AnalyticsDescription =
								meta.AssetType + " " + meta.AttributeName.WithoutPrefix("Custom_").WithoutTrailingNumerals().Spaced() + "?"
						})
					.ToList();
			}
		}

		/// <summary>
		/// Property names match the AssetType and AttributeName aliases selected by the boolean
		/// query.
		/// </summary>
		private class BooleanSliceMeta
		{
			public string AssetType { get; set; }
			public string AttributeName { get; set; }
		}

		/// <summary>
		/// Story, Defect and TestSet share the PrimaryWorkitem fact; Scope maps to Project and
		/// Timebox to Iteration.
		/// </summary>
		private static string FactFromAssetType(string assetType)
		{
			// The switch is an exact, case-sensitive match on the asset type name. Test and Task
			// are not listed here, so their fact name stays Test or Task.
			switch (assetType)
			{
				case "Story":
				case "Defect":
				case "TestSet":
					return "PrimaryWorkitem";
				case "Scope":
					return "Project";
				case "Timebox":
					return "Iteration";
				// Any asset type without a mapping, including a custom one, names its own fact.
				default:
					return assetType;
			}
		}

		/// <summary>
		/// Same as the fact mapping except that Test and Task go to the SecondaryWorkitem
		/// dimension.
		/// </summary>
		private static string DimFromAssetType(string assetType)
		{
			// For Task, the dimension is SecondaryWorkitem while FactFromAssetType still returns
			// Task. Callers that set both names therefore can get different values for the same
			// row.
			switch (assetType)
			{
				case "Story":
				case "Defect":
				case "TestSet":
					return "PrimaryWorkitem";
				case "Scope":
					return "Project";
				case "Timebox":
					return "Iteration";
				case "Test":
				case "Task":
					return "SecondaryWorkitem";
				default:
					return assetType;
			}
		}


		/// <summary>
		/// Numeric measures set FactName, AssetType and AttributeName but no AttributeDefinition,
		/// unlike the slice and value kinds.
		/// </summary>
		private static IEnumerable<CustomNumericMeasure> DiscoverCustomNumericMeasures(EnterpriseConnection connection)
		{
			using (
				var cmd = connection.GetCommand(@"
				select AT.Name AssetType, AD.Name AttributeName
				from AttributeDefinition_Now AD
				join AssetType_Now AT on AT.ID=AD.AssetID
				where AttributeType='Numeric' and AD.IsCustom<>0 and AD.ID>0 and AD.AssetState<255
				order by AD.ID"))
			using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SequentialAccess))
			{
				// ToList completes the read before the reader and command are disposed. If there
				// are no rows, it returns an empty list rather than null.
				return reader.Into<NumericMeasureMeta>()
					.Select(meta =>
						new CustomNumericMeasure
						{
							FactName = FactFromAssetType(meta.AssetType),
							AssetType = meta.AssetType,
							AttributeName = meta.AttributeName,
							AnalyticsLabel =
								meta.AttributeName.WithoutPrefix("Custom_").WithoutTrailingNumerals().Spaced(),
							AnalyticsDescription =
								meta.AssetType + " " + meta.AttributeName.WithoutPrefix("Custom_").WithoutTrailingNumerals().Spaced()
						})
					.ToList();
			}
		}

		/// <summary>
		/// Property names match the AssetType and AttributeName aliases selected by the numeric
		/// query.
		/// </summary>
		private class NumericMeasureMeta
		{
			public string AssetType { get; set; }
			public string AttributeName { get; set; }
		}


		/// <summary>
		/// Property names match the AssetType and AttributeName aliases selected by the tag query.
		/// </summary>
		private class TagAttributeMeta
		{
			public string AssetType { get; set; }
			public string AttributeName { get; set; }
		}

		/// <summary>
		/// Property names match the AssetType and AttributeName aliases selected by the text query.
		/// </summary>
		private class TextAttributeMeta
		{
			public string AssetType { get; set; }
			public string AttributeName { get; set; }
		}

	}
}
