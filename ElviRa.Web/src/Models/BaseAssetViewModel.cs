/*
 * Declares DTOs mapped through attribute definitions onto the "BaseAsset" asset type, plus a view
 * model that wraps one of them. BaseAssetWithWorkitemNumber takes a number from whichever of
 * several related-asset Number attributes is assigned and keeps it in one backing field, exposed
 * as Number. BaseAssetViewModel reads through to the wrapped asset on every property get. It
 * builds icon markup, permalink and cleaned description with services resolved from the locator or
 * inherited from SmartViewModel.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models {
    [AssetType("BaseAsset")]
    public class BaseAssetOid : DTO {
        [AttributeDefinition] public System.DateTime ChangeDateUTC { get; set; }
    }

    [AssetType("BaseAsset")]
    public class BaseAsset : DTO {
        [AttributeDefinition("Name")] public string Name { get; set; }
        [AttributeDefinition("Description")] public string Description { get; set; }
        [AttributeDefinition("IsInactive")] public bool IsInactive { get; set; }
        [AttributeDefinition("AssetState")] public byte AssetState { get; set; }

        /// <summary>
        /// Closed status here mirrors IsInactive alone; AssetState is not consulted.
        /// </summary>
        public bool IsClosed { get { return IsInactive; } }
    }

    public class BaseAssetWithWorkitemNumber : BaseAsset {
        /// <summary>
        /// This one field backs every write-only ...Number property. Whichever setter runs last
        /// wins, so if more than one mapped attribute is assigned, Number depends on assignment
        /// order.
        /// </summary>
        private string _assetNumber;

        [AttributeDefinition] public System.DateTime ChangeDateUTC { get; set; }

        [AttributeDefinition("Workitem.Number")]
        public string WorkitemNumber {
            set { _assetNumber = value; }
        }

        [AttributeDefinition("Environment.Number")]
        public string EnvironmentNumber {
            set { _assetNumber = value; }
        }

        [AttributeDefinition("Goal.Number")]
        public string GoalNumber {
            set { _assetNumber = value; }
        }

        [AttributeDefinition("Issue.Number")]
        public string IssueNumber {
            set { _assetNumber = value; }
        }

        [AttributeDefinition("RegressionPlan.Number")]
        public string RegressionPlanNumber {
            set { _assetNumber = value; }
        }

        [AttributeDefinition("RegressionSuite.Number")]
        public string RegressionSuiteNumber {
            set { _assetNumber = value; }
        }

        [AttributeDefinition("RegressionTest.Number")]
        public string RegressionTestNumber {
            set { _assetNumber = value; }
        }

        [AttributeDefinition("Request.Number")]
        public string RequestNumber {
            set { _assetNumber = value; }
        }

        [AttributeDefinition("TestSet.Number")]
        public string TestSetNumber {
            set { _assetNumber = value; }
        }

        [AttributeDefinition("Theme.Number")]
        public string ThemeNumber {
            set { _assetNumber = value; }
        }

        /// <summary>
        /// This is the only read path for the number, whichever of the mapped attributes supplied
        /// it.
        /// </summary>
        public string Number { get { return _assetNumber; } }
    }

    public class BaseAssetViewModel : SmartViewModel {
        private readonly BaseAsset _asset;

        public BaseAssetViewModel(BaseAsset asset) {
            _asset = asset;
        }

        public string Icon {
            get {
                // The icon service is resolved from the locator on every read of Icon, not cached.
                var assetIconService = Locator.Resolve<IAssetIconService>();
                return assetIconService.GetAssetIconMarkup(_asset.AssetType);
            }
        }

        public string OidToken { get { return _asset.OidToken; } }
        public string Name { get { return _asset.Name; } }
        public string Permalink { get { return Resolver.Permalink(_asset.OidToken); } }

        public bool IsClosed { get { return _asset.IsInactive; } }

        /// <summary>
        /// The raw description is run through RichTextCleaner on every read; the cleaned result is
        /// not stored.
        /// </summary>
        public string Description { get { return RichTextCleaner.CleanForDisplay(_asset.Description); } }
    }
}
