/*
 * Supplies the story-specific parts of the detail and hover models on top of the generic
 * ModelBuilder. Relations and Delivery each hand off to their own relationship builder.
 * QuickAction prefers the base class's read-only action over the edit popup. TabBar adds optional
 * tabs according to feature toggles and feature visibility. WasAnEpic and MorphedToEpic read a
 * Story record directly from the database.
 */
using System.Linq;
using ElviRa.Web.Config;
using ElviRa.Web.Controllers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Services;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class StoryModelBuilder : ModelBuilder<StoryHoverViewModel, StorySummaryViewModel>, IStoryModelBuilder
    {
        private readonly StorySummaryRelationshipBuilder _storySummaryRelationshipBuilder;
        private readonly DeliveryRelationshipBuilder _deliveryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        /// <summary>
        /// Holds the same database instance that is passed to the base constructor; the story
        /// lookups below use this field.
        /// </summary>
        private readonly Persistence.IDatabase _database;
        private readonly IVisualizationService _visualizationService;
        private readonly FeatureToggles _features;
        public StoryModelBuilder(StorySummaryRelationshipBuilder storySummaryRelationshipBuilder,
            TabBarViewModelBuilder tabBarViewModelBuilder,
            Persistence.IDatabase database,
            IStreamService streamService,
            IMemberService memberService,
            IVisualizationService visualizationService,
            ILinkService linkService,
            DeliveryRelationshipBuilder deliveryRelationshipBuilder,
            FeatureToggles features)
            : base(database, streamService, memberService, linkService)
        {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _database = database;
            _visualizationService = visualizationService;
            _deliveryRelationshipBuilder = deliveryRelationshipBuilder;
            _storySummaryRelationshipBuilder = storySummaryRelationshipBuilder;
            _features = features;
        }

        public override QuickAction QuickAction(string oidToken)
        {
            var quickAction = QuickActionIfReadOnly(oidToken);
            if (quickAction == null)
            {
                quickAction = new QuickAction
                {
                    Href = "popup:Widgets/Details/QuickEditStory?oid=" + oidToken,
                    TextKey = "Link'Edit"
                };
            }
            return quickAction;
        }
        
        public override object Relations(string oidToken)
        {
            return _storySummaryRelationshipBuilder.Create(oidToken);
        }

        public object Delivery(string oidToken)
        {
            return _deliveryRelationshipBuilder.Create(oidToken);
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            var visualizationIsEnabled = _visualizationService.IsVisualizationEnabled(oidToken);
            
            // Unlike the request tab bar, visualization here depends only on the service, with no
            // template check.
            var tabBuilder = _tabBarViewModelBuilder
                .WithLinks()
                .WithIdeas()
                .WithTab("Label'Details'VisualizeTab", "visualize", visualizationIsEnabled);

            // The OKR tab appears when either toggle is on. Each With call's result is assigned
            // back, so the chain keeps working whether the builder returns itself or a new
            // instance.
            if (_features.IsOKRLinkEnabled||_features.IsOKRMigrated)
            {
                tabBuilder = tabBuilder.WithTab("Label'Details'OkrsTab", "okrs", true);
            }

            // The delivery tab is gated by feature visibility rather than by a FeatureToggles
            // flag. When it is present it always comes after the OKR tab.
            if (VisibilityExtensions.IsFeatureVisible("ContinuumFeatures"))
            {
                tabBuilder = tabBuilder.WithTab("Label'Details'DeliveryTab", "delivery", true);
            }

            return tabBuilder.Build("story", oidToken, selected);
        }


        public bool WasAnEpic(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<Story>(oidToken).WasAnEpic;
        }

        public string MorphedToEpic(string oidToken)
        {
            // Returns the first entry of MorphedInto, or null if the story has not morphed into
            // anything.
            return _database.FindByIdIncludingDeleted<Story>(oidToken).MorphedInto.FirstOrDefault();
        }

    }
}
