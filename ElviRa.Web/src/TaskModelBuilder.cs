/*
 * Builds the task-specific parts of the hover and summary models: the quick action, the relations,
 * the tab bar, and the picker used to copy a task to the backlog. Relations come from
 * TaskSummaryRelationshipBuilder, and the tab bar comes from the shared TabBarViewModelBuilder
 * with links enabled. The picker targets the Task's Parent attribute, which is resolved once in
 * the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Localization;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;

namespace ElviRa.Web
{
    public class TaskModelBuilder : ModelBuilder<TaskHoverViewModel, TaskSummaryViewModel>
    {
        private readonly TaskSummaryRelationshipBuilder _taskSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        private readonly IAttributeDefinition _pickerAttributeDefinition;
        private readonly IAssetType _taskAssetType; 

        public TaskModelBuilder(TaskSummaryRelationshipBuilder taskSummaryRelationshipBuilder, TabBarViewModelBuilder tabBarViewModelBuilder, IDatabase database, IStreamService streamService, IMemberService memberService, ILinkService linkService, ElviRa.Meta.IMetaModel metaModel)
            : base(database, streamService, memberService, linkService)
        {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _taskSummaryRelationshipBuilder = taskSummaryRelationshipBuilder;
            this._taskAssetType = metaModel.GetAssetType("Task");
            this._pickerAttributeDefinition = this._taskAssetType.GetAttributeDefinition("Parent");
        }

        /// <summary>
        /// A read-only action from the base class takes precedence; otherwise the action opens the
        /// quick-edit task popup for this oid.
        /// </summary>
        public override QuickAction QuickAction(string oidToken)
        {
            var action = QuickActionIfReadOnly(oidToken);
            if (action == null)
            {
                action = new QuickAction {Href = "popup:Widgets/Details/QuickEditTask?oid=" + oidToken,
                                          TextKey = "Link'Edit"};
            }
            return action;
        }

        public override object Relations(string oidToken)
        {
            return _taskSummaryRelationshipBuilder.Create(oidToken);
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            // WithLinks sets a flag on the injected builder, so link tabs also appear in that
            // builder's later builds.
            return _tabBarViewModelBuilder.WithLinks().Build("task", oidToken, selected);
        }

        public CopyToAssetViewModel CopyToBacklog(string token)
        {
            var testToPrimaryWorkitemPickerViewModel =
                new CopyToAssetViewModel
                {
                    AssetListContextToken = token,
                    PickerAttributeDefinition = _pickerAttributeDefinition,
                    Instructions = V1LocalizableString.Create("Text'CopyTaskTestToBacklog"),
                    ItemsProfilePath = "//Widgets/Popups/CopyToBacklog/Items",
                    InputId = Gadget.UniqueID(),
                    LookupId = Gadget.UniqueID(),
                };

            // A single-choice lookup over primary workitems, limited by the filter to stories and
            // defects whose scope is not closed.
            testToPrimaryWorkitemPickerViewModel.LookupOptions = new Dictionary<string, object>
            {

                {"lookupType", "single"},
                {"assetType", "PrimaryWorkitem"},
                {"showSuggestions", false},
                {"allowUnassigned", true},
                {"allowAny", false},
                {"showMyself", false},
                {"listMode", "compact"},
                {"validvaluesfilter", "Scope.AssetState!='Closed';(AssetType='Defect'|AssetType='Story')"},
                {"searchableFields", this.GetSearchableFields() },
            };

            return testToPrimaryWorkitemPickerViewModel;
        }

        /// <summary>
        /// Takes every searchable attribute of each concrete type related through Parent, maps it
        /// to its base definition where one exists, and yields its token. Tokens are not
        /// deduplicated, so a base shared by several types repeats. The sequence is evaluated
        /// lazily.
        /// </summary>
        private IEnumerable<string> GetSearchableFields()
        {
            return this._pickerAttributeDefinition.RelatedAssetType.ConcreteAssetTypes
                .SelectMany(assetType => assetType.GetAllAttributeDefinitions().Where(def => def.IsSearchable))
                .Select(def => def.Base ?? def)
                .Select(def => def.Token);
        }
    }
}
