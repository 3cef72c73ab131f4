/*
 * Supplies the detail-view pieces for Test assets through the ModelBuilder base. These are a quick
 * action, the links and attachments relations, a tab bar with links, and the model for the
 * copy-to-backlog popup. The Test type's Parent attribute is resolved once in the constructor and
 * drives the popup. It is the picker attribute, and its related asset type decides which fields
 * the lookup can search.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Localization;
using ElviRa.Meta;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices {
    public class TestModelBuilder : ModelBuilder<TestHoverViewModel, TestSummaryViewModel> {
        private readonly TestSummaryRelationshipBuilder _taskSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        private readonly IAttributeDefinition _pickerAttributeDefinition;
        private readonly IAssetType _testAssetType;

        public TestModelBuilder(
            TestSummaryRelationshipBuilder taskSummaryRelationshipBuilder,
            TabBarViewModelBuilder tabBarViewModelBuilder,
            IDatabase database,
            IStreamService streamService,
            IMemberService memberService,
            ILinkService linkService,
            IMetaModel metaModel
            ) : base(database, streamService, memberService, linkService) {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _taskSummaryRelationshipBuilder = taskSummaryRelationshipBuilder;
            // The metadata lookups run once per builder and are reused by every CopyToBacklog
            // call.
            _testAssetType = metaModel.GetAssetType("Test");
            _pickerAttributeDefinition = _testAssetType.GetAttributeDefinition("Parent");
        }

        /// <summary>
        /// A non-null result from the base's read-only check is returned as it is; otherwise the
        /// action opens the quick-edit popup for the given OID token.
        /// </summary>
        public override QuickAction QuickAction(string oidToken) {
            var action = QuickActionIfReadOnly(oidToken);
            if (action == null) {
                action = new QuickAction {
                    Href = "popup:Widgets/Details/QuickEditTest?oid=" + oidToken,
                    TextKey = "Link'Edit"
                };
            }
            return action;
        }

        public override object Relations(string oidToken) {
            return _taskSummaryRelationshipBuilder.Create(oidToken);
        }

        public override TabBarViewModel TabBar(string oidToken, string selected) {
            return _tabBarViewModelBuilder.WithLinks().Build("test", oidToken, selected);
        }

        /// <summary>
        /// Each call gets new input and lookup IDs from Gadget.UniqueID. The context token is
        /// passed through unchanged as AssetListContextToken.
        /// </summary>
        public CopyToAssetViewModel CopyToBacklog(string token) {
            var copyToAssetViewModel = new CopyToAssetViewModel {
                AssetListContextToken = token,
                PickerAttributeDefinition = _pickerAttributeDefinition,
                Instructions = V1LocalizableString.Create("Text'CopyTaskTestToBacklog"),
                ItemsProfilePath = "//Widgets/Popups/CopyToBacklog/Items",
                InputId = Gadgets.Gadget.UniqueID(),
                LookupId = Gadgets.Gadget.UniqueID()
            };
            // Limits the lookup to Defect or Story items whose Scope is not in the Closed state.
            const string validvaluesfilter = "Scope.AssetState!='Closed';(AssetType='Defect'|AssetType='Story')";
            copyToAssetViewModel.LookupOptions = new Dictionary<string, object> {
                {"lookupType", "single"},
                {"assetType", "PrimaryWorkitem"},
                {"showSuggestions", false},
                {"allowUnassigned", true},
                {"allowAny", false},
                {"showMyself", false},
                {"listMode", "compact"},
                {"validvaluesfilter", validvaluesfilter},
                {"searchableFields", GetSearchableFields()}
            };

            return copyToAssetViewModel;
        }

        /// <summary>
        /// Takes the searchable attribute definitions of every concrete type under Parent's related
        /// asset type, maps each one to its Base definition when it has one, and yields the tokens.
        /// Duplicates are not removed, so a base field shared by two concrete types appears twice.
        /// The query is lazy and runs when the lookup options are read.
        /// </summary>
        private IEnumerable<string> GetSearchableFields() {
            return _pickerAttributeDefinition.RelatedAssetType.ConcreteAssetTypes
                .SelectMany(assetType => assetType.GetAllAttributeDefinitions().Where(def => def.IsSearchable))
                .Select(def => def.Base ?? def)
                .Select(def => def.Token);
        }
    }
}
