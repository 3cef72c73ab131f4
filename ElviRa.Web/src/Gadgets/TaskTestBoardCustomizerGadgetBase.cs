/*
 * Base for the task and test board customizer gadgets. It renders the color-by list and the
 * configuration options from two Razor partials into one div and registers the client script's
 * initializer. The board service each subclass passes in supplies the color relation, the card
 * counter and asset ID flags, and the customization key. The work item type comes from the
 * gadget's query settings. The two concrete gadgets differ only in which service they hand to the
 * base.
 */
using System.Collections.Generic;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Injection;
using ElviRa.Web.Gadgets.Boards;


namespace ElviRa.Web.Gadgets
{
    [Settings(typeof(TaskTestBoardSettings))]
    public abstract class TaskTestBoardCustomizerGadgetBase : Gadget, INeedRequest
    {
        protected IBoardGadgetBaseSettings Settings => (IBoardGadgetBaseSettings)base.Settings;

        /// <summary>
        /// Others can only write this property. TopLevelElement reads it to forward ResetGadget, so
        /// it must be set before rendering.
        /// </summary>
        public Request Request { private get; set; }

        private readonly ITaskTestBoardListValues _basicBoardService;

        protected TaskTestBoardCustomizerGadgetBase(ITaskTestBoardListValues basicBoardService) {
            _basicBoardService = basicBoardService;
        }

        protected override ICompositeRenderable TopLevelElement
        {
            get
            {
                this.ScriptSite.Uses("V1Next.Gadgets.TaskTestBoardCustomizer");

                var div = new V1Div("task-test-customizer");

                // The ?. passes null as the relation when the board has no color-by relation.
                var taskTestBoardColorings = RazorUtility.GetRazorViewAsString(RazorUtility.Dyn2ViewDict(new {
                    List = GetColorByRelations(),
                    Relation = _basicBoardService.ColorByRelation?.Token,
                    AssetType = WorkitemType.Token
                }), "~/Views/Shared/_task-and-test-board-colorizer.cshtml");

                var configurationOptions = RazorUtility.GetRazorViewAsString(RazorUtility.Dyn2ViewDict(new
                {
                    ShowCardCounter = _basicBoardService.IsCardCountEnabled,
                    ShowAssetIDs = _basicBoardService.IsAssetIDEnabled
                }), "~/Views/Shared/_task-and-test-board-configuration.cshtml");

                div.Add(taskTestBoardColorings);
                div.Add(configurationOptions);

                AddStandardAttributes(div);
                SetParameters();

                // These assignments come after SetParameters, so they win over any values it wrote
                // under the same keys.
                Parameters["BoardCustomizationOid"] = _basicBoardService.CustomizationKey;
                Parameters["AssetType"] = WorkitemType.Token;
                // ResetGadget is copied only when the request carries it.
                if (Request.Parameters["ResetGadget"] != null)
                    Parameters["ResetGadget"] = Request.Parameters["ResetGadget"].Value;
                this.ScriptSite.RegisterScript("V1Next.Gadgets.TaskTestBoardCustomizer.Initialize()");

                return div;
            }
        }

        /// <summary>
        /// Returns a single entry, keyed "TaskOrTestList", holding the service's lists and values
        /// for the work item type.
        /// </summary>
        private IDictionary<string, IList<TaskAndTestBoardColorListItem>> GetColorByRelations()
        {
            IDictionary<string, IList<TaskAndTestBoardColorListItem>> list = new Dictionary<string, IList<TaskAndTestBoardColorListItem>>();

            list.Add("TaskOrTestList", _basicBoardService.GetTaskListsAndValues(WorkitemType));

            return list;

        }

        /// <summary>
        /// Rebuilds the query from the settings on every read and returns the asset type of its
        /// subquery.
        /// </summary>
        protected IAssetType WorkitemType
        {
            get
            {
                var query = QuerySettingsBuilder.BuildQuery(Settings.Query, Settings.Query.ColumnSelectionToken);
                return query.SubQuery.AssetType;
            }
        }
    }

    public class TestBoardCustomizerGadget : TaskTestBoardCustomizerGadgetBase {
        public TestBoardCustomizerGadget(ITestBoardService taskBoardService) : base(taskBoardService) { }

    }

    public class TaskBoardCustomizerGadget : TaskTestBoardCustomizerGadgetBase
    {
        public TaskBoardCustomizerGadget(ITaskBoardService taskBoardService) : base(taskBoardService) { }

    }
}
