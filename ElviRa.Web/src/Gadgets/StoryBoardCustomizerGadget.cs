/*
 * Builds the storyboard customization panel. It registers the WIP-grouping and Initialize scripts,
 * stores the customization key in Parameters, and renders four Razor partial views from values
 * read off IStoryBoardService: column-by, group-by, colorizer and policy. It places them into one
 * div. The pivot lists are fetched once and shared by the column-by and colorizer views.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Util;
using ElviRa.DocumentStorage;

namespace ElviRa.Web.Gadgets {
    public class StoryBoardCustomizerGadget : Gadget {
        private readonly IStoryBoardService _storyBoardService;
        private readonly ITeamProcessService _teamProcessService;

        public StoryBoardCustomizerGadget(IStoryBoardService storyBoardService, ITeamProcessService teamProcessService) {
            _storyBoardService = storyBoardService;
            _teamProcessService = teamProcessService;
        }

        /// <summary>
        /// Each read of this getter registers the scripts again and renders all four views anew.
        /// </summary>
        protected override ICompositeRenderable TopLevelElement {
            get {
                RegisterWipGroupings();
                var topLevelElement = new V1Div();
                AddStandardAttributes(topLevelElement);
                SetParameters();
                // This is assigned after SetParameters, so this value is the one left under this
                // key whatever SetParameters wrote there.
                Parameters["BoardCustomizationOid"] = _storyBoardService.CustomizationKey;
                // The single # placeholder is filled with the gadget's ID.
                ScriptSite.RegisterScript("V1Next.Gadgets.StoryboardCustomizer.Initialize(#)", ID);

                // These lists are fetched once and reused for both the column-by and the colorizer
                // views.
                var pivotLists = _storyBoardService.GetAvailablePivotLists();
                var script = RazorUtility.GetRazorViewAsString(RazorUtility.Dyn2ViewDict(new {
                     ColumnGroupByProposals = pivotLists, 
                     AvailableWipGroupings = _storyBoardService.WipLimitGroupings, 
                     StoryBoardDisplayCycleAttributes = _storyBoardService.AvailableCycleRanges, 
                     IsRollupState = _storyBoardService.IsRollupState,
                     TeamRoom = _teamProcessService.HasProcess(_storyBoardService.CurrentTeam),
                     CurrentTeam = _storyBoardService.CurrentTeam,
                     IsCardCountEnabled = _storyBoardService.IsCardCountEnabled}), "~/Views/Shared/story-board-column-by.cshtml");

                var colorScript = RazorUtility.GetRazorViewAsString(RazorUtility.Dyn2ViewDict(new
                {
                    StoryBoardColorByProposals = pivotLists
                }), "~/Views/Shared/story-board-colorizer.cshtml");

                var serializer = new V1JsonSerializer();
                var groupByScript = RazorUtility.GetRazorViewAsString(RazorUtility.Dyn2ViewDict(new {
                    StoryBoardGroupByProposals = _storyBoardService.GetAvailableGroupByRelations(),
                    StoryBoardGroupByReverseOrder = _storyBoardService.ReverseOrder,
                    StoryBoardGroupByNoneOnBottom = _storyBoardService.IsNoneGroupedOnBottom,
                    StoryBoardGroupByStaticValues = _storyBoardService.LocalizedStaticValues,
                    IsRollupState = _storyBoardService.IsRollupState
                }), "~/Views/Shared/story-board-groupby.cshtml");

                // The views are appended in the order column-by, group-by, colorizer, which is not
                // the order they were built in; the policy view goes last.
                topLevelElement.Add(script);
                topLevelElement.Add(groupByScript);
                topLevelElement.Add(colorScript);

                var policy = RazorUtility.GetRazorViewAsString(RazorUtility.Dyn2ViewDict(new { StoryBoardPolicy = _storyBoardService.PolicyDescription() }), "~/Views/Shared/story-board-policy.cshtml");
                topLevelElement.Add(policy);

                return topLevelElement;
            }
        }

        private void RegisterWipGroupings(){
            // The two # placeholders take, in order, the UI WIP grouping and the UsingTeamConfig
            // flag.
            ScriptSite.RegisterScript("V1Next.Gadgets.StoryboardCustomizer.RegisterWipGroupings(#,#)", _storyBoardService.UiWipGrouping(), _storyBoardService.UsingTeamConfig);
        }
    }
}
