/*
 * Holds view models and DTOs for the milestone, delivery and budget detail pages, a per-workitem
 * DTO that counts change sets, bundles, deliveries and build runs, and a message type for the
 * delivery stream. The delivery date and revision fields are computed on each read from raw bound
 * attributes and localized labels. DeliveryStreamActionMessage copies the title, token and number
 * out of a summary model. Its static list of summary types, filled once by the static constructor,
 * works together with a named license check to decide whether a summary shows the delivery stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Newtonsoft.Json;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Localization;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.Details {
    [AssetType("Milestone")]
    public class MilestoneSummaryViewModel : NumberedSummaryViewModel {
        [Column("Project")]
        public ScopeFieldViewModel ProjectName { get; set; }

        [Column("MilestoneDate")]
        public TextFieldViewModel Date { get; set; }

        [Column]
        public ColoredListViewModel Type { get; set; }

        [Column]
        public TaggedWithViewModel TaggedWith { get; set; }

        public override bool DisplayActivityStreamTab {
            get { return true; }
        }

        /// <summary>
        /// Reads the color through the milestone's category rather than storing it on the summary
        /// itself.
        /// </summary>
        [AttributeDefinition("Milestone.Category.ColorName")]
        public override string ColorName {
            get;
            set;
        }
    }

    [AssetType("Delivery")]
    public class DeliveryCounts : DTO {
        [MappedBy(typeof(AmbitMappingDataSource))]
        public Ambit Ambit { get; set; }

        /// <summary>
        /// These totals are nullable, unlike the int counts elsewhere, so they can hold null.
        /// </summary>
        [AttributeDefinition]
        public int? TotalChangeSets { get; set; }

        [AttributeDefinition]
        public int? TotalWorkitems { get; set; }
    }

    public class DeliveryRelationsViewModel {
        public RelationViewModel ChangeSets { get; set; }
        public RelationViewModel PrimaryWorkitems { get; set; }
    }

    [AssetType("Delivery")]
    public class DeliverySummaryViewModel : BaseAssetSummaryViewModel {
        [AttributeDefinition]
        public override bool IsUndeletable {
            get { return false; }
        }

        [AttributeDefinition("DeliveredOn")]
        public DB.DateTime DeliveredOnDateTime { get; set; }
        /// <summary>
        /// Each read builds a new field whose Value is DeliveredOnDateTime.ToString(), with label
        /// and name both set to the same localized title.
        /// </summary>
        public TextFieldViewModel DeliveredOn {
            get {
                return new TextFieldViewModel {
                    IsVisible = true,
                    Label = Locator.Resolve<ILocalizerResolver>().Resolve("ColumnTitle'DeliveredOn"),
                    Value = DeliveredOnDateTime.ToString(),
                    Name = Locator.Resolve<ILocalizerResolver>().Resolve("ColumnTitle'DeliveredOn")
                };
            }
        }

        [Column]
        public TextFieldViewModel PackageVersion { get; set; }

        [AttributeDefinition("PackageRevision")]
        public double PackageRevisionRaw { get; set; }
        /// <summary>
        /// Uses the same truncating cast as Bundle: a raw revision of 7.0 displays as "7".
        /// </summary>
        public TextFieldViewModel PackageRevision {
            get {
                return new TextFieldViewModel {
                    IsVisible = true,
                    Label = Locator.Resolve<ILocalizerResolver>().Resolve("ColumnTitle'PackageRevision"),
                    Value = ((int)PackageRevisionRaw).ToString(),
                    Name = Locator.Resolve<ILocalizerResolver>().Resolve("ColumnTitle'PackageRevision"),
                };
            }
        }

        [Column]
        public TextFieldViewModel FullVersion { get; set; }

        [Column]
        public TextFieldViewModel PackageReference { get; set; }

        [Column]
        public TextFieldViewModel TotalWorkitems { get; set; }

        [Column]
        public TextFieldViewModel TotalChangeSets { get; set; }

        /// <summary>
        /// Always empty, so deliveries show no subheading.
        /// </summary>
        public override string Subheading {
            get { return string.Empty; }
        }
    }

    [AssetType("Budget")]
    public class BudgetSummaryViewModel : BaseAssetSummaryViewModel {
        [Column]
        public TextFieldViewModel BeginDate { get; set; }

        [Column]
        public TextFieldViewModel EndDate { get; set; }

        [Column]
        public ListViewModel Status { get; set; }
    }

    [AssetType("PrimaryWorkitem")]
    public class CountsForDelivery : DTO {
        [AttributeDefinition]
        public Oid Scope { get; set; }
        [AttributeDefinition("ChangeSets[AssetState!='Dead'].@Count")]
        public int ChangeSetsCount { get; set; }

        [AttributeDefinition("ChangeSets.Bundles[AssetState!='Dead'].@Count")]
        public int BundlesCount { get; set; }

        [AttributeDefinition("ChangeSets.Deliveries[AssetState!='Dead'].@Count")]
        public int DeliveriesCount { get; set; }

        [AttributeDefinition("ChangeSets[AssetState!='Closed'].BuildRuns[AssetState!='Closed'].@DistinctCount")]
        public int IncludedInBuildRunsCount { get; set; }
    }

    public class DeliveryStreamActionMessage {
        private static List<Type> _summaryModelValidTypes;

        /// <summary>
        /// A null model leaves every property null. The two type checks are independent: a
        /// SummaryViewModel supplies name and id, a NumberedSummaryViewModel supplies number, and a
        /// model matching both supplies all three. A null Title or ID on a matched model throws.
        /// </summary>
        public DeliveryStreamActionMessage(object model) {
            if (model != null) {
                if (model is SummaryViewModel) {
                    var summaryViewModel = model as SummaryViewModel;
                    name = summaryViewModel.Title.Text;
                    id = summaryViewModel.OidToken;
                }
                if(model is NumberedSummaryViewModel) {
                    var numberedViewModel = model as NumberedSummaryViewModel;
                    number = numberedViewModel.ID.Text;
                }
            }
        }

        /// <summary>
        /// Runs once before the type is first used, so the list is filled before
        /// ShouldShowDeliveryStreamForSummary reads it.
        /// </summary>
        static DeliveryStreamActionMessage() {
            _summaryModelValidTypes = new List<Type>();
            _summaryModelValidTypes.Add(typeof(EpicSummaryViewModel));
            _summaryModelValidTypes.Add(typeof(StorySummaryViewModel));
            _summaryModelValidTypes.Add(typeof(DefectSummaryViewModel));
            _summaryModelValidTypes.Add(typeof(ProjectSummaryViewModel));
            _summaryModelValidTypes.Add(typeof(TestSetSummaryViewModel));
        }

        public string name { get; set; }
        public string id { get; set; }
        public string number { get; set; }
        public string description { get; set; }
        public string status { get; set; }

        /// <summary>
        /// List.Contains compares Type objects for equality, so only these five exact types match
        /// and their subclasses do not. The license query runs only when the type matches, because
        /// &amp;&amp; short-circuits.
        /// </summary>
        public static bool ShouldShowDeliveryStreamForSummary(Type modelType) {
            return _summaryModelValidTypes.Contains(modelType)
                && LicensingSettings.IsLicensed(new LicenseQuery(LicenseDimension.Named, "DeliveryStreamPage") { });
        }
    }
}
