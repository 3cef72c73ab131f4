/*
 * Describes the Bundle detail page: a summary view model that mixes column-bound fields with
 * read-only fields built from raw attribute values, relation slots, and a count DTO. Raw doubles
 * bound by AttributeDefinition are turned into display fields on each read, with labels resolved
 * through the localizer taken from the service locator. The underscore-named fields are kept out
 * of JSON by JsonIgnore, and their public wrappers expose them as non-editable.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Visibility;
using ElviRa.Localization;
using Newtonsoft.Json;

namespace ElviRa.Web.Models.Details
{
	[AssetType("Bundle")]
	public class BundleSummaryViewModel : BaseAssetSummaryViewModel
	{
		[AttributeDefinition]
		public override bool IsUndeletable
		{
			get { return false; }
		}

		[Column("ChangeDate")]
		public TextFieldViewModel Promoted {
			get {
				return _promoted;
			}
			// The assigned field must be non-null: its Label is overwritten at once with the
			// localized 'Promoted' heading, replacing whatever label the column binding set.
			set {
				_promoted = value;
				_promoted.Label = Locator.Resolve<ILocalizerResolver>().Resolve("ColumnHeading'Promoted");
			}
		}

		[Column("PackageVersion")]
		[JsonIgnore]
		public TextFieldViewModel _PackageVersion { get; set; }
		public TextFieldViewModel PackageVersion {
			// Returns the same bound instance, not a copy, and sets IsEditable to false on every
			// read; a null _PackageVersion throws here.
			get {
				var model = _PackageVersion;
				model.IsEditable = false;
				return model;
			}
			
		}

		[AttributeDefinition("PackageRevision")]
		public double PackageRevisionRaw { get; set; }
		public TextFieldViewModel PackageRevision {
			// Builds a new field on each read; the cast truncates toward zero, so a raw 3.0 shows
			// as "3" and 3.9 also shows as "3".
			get {
				return new TextFieldViewModel {
					IsVisible = true,
					Label = Locator.Resolve<ILocalizerResolver>().Resolve("ColumnTitle'PackageRevision"),
					Value = ((int)PackageRevisionRaw).ToString(),
					Name = Locator.Resolve<ILocalizerResolver>().Resolve("ColumnTitle'PackageRevision"),
				};
			}
		}

		[AttributeDefinition("ChangeSets.PrimaryWorkitems.@DistinctCount")]
		public double TotalWorkitemsRaw { get; set; }
		public TextFieldViewModel TotalWorkitems {
			get {
				return new TextFieldViewModel {
					IsVisible = true,
					Label = Locator.Resolve<ILocalizerResolver>().Resolve("Bundle'TotalWorkitems"),
					Value = ((int)TotalWorkitemsRaw).ToString(),
					Name = Locator.Resolve<ILocalizerResolver>().Resolve("Bundle'TotalWorkitems"),
				};
			}
		}

		[AttributeDefinition("ChangeSets.@Count")]
		public double TotalChangeSetsRaw { get; set; }
		public TextFieldViewModel TotalChangeSets {
			get {
				return new TextFieldViewModel {
					IsVisible = true,
					Label = Locator.Resolve<ILocalizerResolver>().Resolve("Bundle'TotalChangeSets"),
					Value = ((int)TotalChangeSetsRaw).ToString(),
					Name = Locator.Resolve<ILocalizerResolver>().Resolve("Bundle'TotalChangeSets"),
				};
			}
		}

		[Column("Phase")]
		[JsonIgnore]
		public TextFieldViewModel _Phase { get; set; }
		public TextFieldViewModel Phase {
			get {
				var model = _Phase;
				model.IsEditable = false;
				return model;
			}
		}

		private TextFieldViewModel _promoted;


		public override bool AutoLoadRelations { get { return true; } }
	}

	public class BundleRelationsViewModel {
		public RelationViewModel ChangeSets { get; set; }
		public RelationViewModel PrimaryWorkitems { get; set; }
		public RelationViewModel RogueChangeSets { get; set; }
	}

	[AssetType("Bundle")]
	public class BundleCounts : DTO {
		[MappedBy(typeof(AmbitMappingDataSource))]
		public Ambit Ambit { get; set; }

		/// <summary>
		/// Counts only live change sets whose own PrimaryWorkitems count is '0', that is, change
		/// sets not tied to any workitem.
		/// </summary>
		[AttributeDefinition("ChangeSets[AssetState!='Dead';PrimaryWorkitems.@Count='0'].@Count")]
		public int ChangeSetsCount { get; set; }
	}
}
