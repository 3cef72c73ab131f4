/*
 * Supplies the change-set parts of the detail and hover views: the quick action, the relations
 * panel, the tab bar and the popup model for linking a change set to a primary workitem. Relations
 * are built by ChangeSetSummaryRelationshipBuilder, and the tab bar by TabBarViewModelBuilder with
 * links enabled. The constructor resolves the ChangeSet PrimaryWorkitems attribute once and
 * computes its valid-values filter once. Both values are then reused by every
 * AssociateChangeSetToWorkitem call and by GetSearchableFields.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class ChangeSetModelBuilder : ModelBuilder<ChangeSetHoverViewModel, ChangeSetSummaryViewModel>
    {
        private readonly ChangeSetSummaryRelationshipBuilder _changeSetSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        private readonly IAttributeDefinition _pickerAttributeDefinition;
        private readonly string _validValuesFilter;
        private readonly ElviRa.Meta.IMetaModel _metaModel;

        public ChangeSetModelBuilder(ChangeSetSummaryRelationshipBuilder changeSetSummaryRelationshipBuilder, TabBarViewModelBuilder tabBarViewModelBuilder, ElviRa.Web.Persistence.IDatabase database, IStreamService streamService, IMemberService memberService, ILinkService linkService, ElviRa.Meta.IMetaModel metaModel) 
            : base(database, streamService, memberService, linkService)
        {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
           _metaModel = metaModel;
            _changeSetSummaryRelationshipBuilder = changeSetSummaryRelationshipBuilder;

            // These lookups run at construction, so the ChangeSet type and its PrimaryWorkitems
            // attribute must exist in the metamodel before the builder is created. The filter is
            // computed against a new StandardAsset rather than a particular change set, so it is
            // the same for all change sets.
            var changeSetType = _metaModel.GetAssetType("ChangeSet");
            _pickerAttributeDefinition = changeSetType.GetAttributeDefinition("PrimaryWorkitems");
            _validValuesFilter = ValidValuesHelper.GetValidValuesFilter2(new StandardAsset(changeSetType), _pickerAttributeDefinition);
        }
      
        public override QuickAction QuickAction(string oidToken)
        {
            // When the base class returns a read-only action, that action is used with its menu
            // hidden in place of the edit popup. Only when it returns null does the caller get the
            // QuickEditChangeSet popup for this oid token.
            var quickAction = QuickActionIfReadOnly(oidToken);
            if(quickAction != null)
            {
                quickAction.HideActionMenu = true;
                return quickAction;
            }

            return new QuickAction
            {
                Href = "popup:Widgets/Details/QuickEditChangeSet?oid=" + oidToken,
                TextKey = "Link'Edit",
                HideActionMenu = true
            };
        }

        public override object Relations(string oidToken)
        {
            return _changeSetSummaryRelationshipBuilder.Create(oidToken);
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            return _tabBarViewModelBuilder.WithLinks().Build("changeset", oidToken, selected);
        }

        /// <summary>
        /// The token becomes the list context of the popup. The lookup is a single-select over
        /// PrimaryWorkitem that allows unassigned, shows no suggestions and is restricted by the
        /// cached valid-values filter. The input id and the lookup id are each requested separately
        /// from Gadget.UniqueID.
        /// </summary>
        public MoveToAssetViewModel AssociateChangeSetToWorkitem(string token)
        {
            return new MoveToAssetViewModel
            {
                AssetListContextToken = token,
                PickerAttributeDefinition = _pickerAttributeDefinition,
                ItemsProfilePath = "//Widgets/Popups/AssociateToWorkitem/Items",
                InputId = Gadget.UniqueID(),
                LookupId = Gadget.UniqueID(),
                LookupOptions = new Dictionary<string, object>
                {
                    { "lookupType", "single" },
                    { "assetType", "PrimaryWorkitem" },
                    { "showSuggestions", false },
                    { "allowUnassigned", true },
                    { "allowAny", false },
                    { "showMyself", false },
                    { "listMode", "compact" },
                    { "validvaluesfilter", _validValuesFilter },
                    { "searchableFields", GetSearchableFields() }
                }
            };
        }

        /// <summary>
        /// Collects the searchable attributes of every concrete type the picker attribute points
        /// to, and replaces each one with its Base definition when it has one, so an inherited
        /// attribute is listed by its base token. Duplicates are kept: a base attribute shared by
        /// two concrete types appears twice. The query is lazy and runs only when the lookup
        /// options are enumerated.
        /// </summary>
        private IEnumerable<string> GetSearchableFields()
        {
            return _pickerAttributeDefinition.RelatedAssetType.ConcreteAssetTypes
                .SelectMany(assetType => assetType.GetAllAttributeDefinitions().Where(def => def.IsSearchable))
                .Select(def => def.Base ?? def)
                .Select(def => def.Token);
        }
    }
}
