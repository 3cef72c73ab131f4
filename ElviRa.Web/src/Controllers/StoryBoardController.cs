/*
 * Handles the story board's HTTP endpoints: the page, the new-card form, creating a work item from
 * a card, customization, inline filter defaults and configuration. AddNewStory resolves the story
 * board and team room services from the service locator on each call, then builds the item in the
 * room, or in the default scope when there is no room. It places the item in the clicked cell
 * through two relations, one for the column and one for the row, and can redirect the row relation
 * to the parent epic. Configuration is stored through the board config service under the story
 * board's customization key, and GetConfig merges team-level overrides and user display settings
 * into the JSON it returns.
 */
namespace ElviRa.Web.Controllers
{
    using Services = ElviRa.Services;
    using DomainServices;
    using ServiceLocator;
    using Framework;
    using Gadgets.StoryBoard;
    using Gadgets;
    using Gadgets.Boards;
    using Helpers;
    using Models;
    using Newtonsoft.Json.Linq;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Mvc;
    using ElviRa.Meta;
    using ElviRa.Web.Config;
    using ElviRa.Web.Filters;
    using ElviRa.Web.Visibility;

    public class StoryBoardController : IceNineController
    {
        private readonly IBoardConfigService _boardConfigService;
        private readonly IContextManager _contextManager;
        private readonly IMetaModel _metaModel;
        private readonly IDataRetriever _dataRetriever;
        private readonly IUrlHelper _urlHelper;
        private readonly Services _services;

        public StoryBoardController(IBoardConfigService boardConfigService, IContextManager contextManager, IDataRetriever dataRetriever, IMetaModel metaModel, IUrlHelper urlHelper, Services services)
        { 
            _boardConfigService = boardConfigService;
            _contextManager = contextManager;
            _metaModel = metaModel;
            _urlHelper = urlHelper;
            _services = services;
            _dataRetriever = dataRetriever;
        }

        public ActionResult Page()
        {
            return View();
        }
      
        /// <summary>
        /// Renders the new-card form. Only the gadget path goes into the post address, and the
        /// defect flag tells the view whether the Defect type may be offered.
        /// </summary>
        [HttpGet]
        [EstablishRoomContext]
        public ActionResult NewCard(string colid, string rowid, string teamid, string gadgetId, string gadgetPath)
        {
            ViewData["colid"] = colid;
            ViewData["rowid"] = rowid;
            ViewData["teamid"] = teamid;
            ViewData["gadgetId"] = gadgetId;
            ViewData["addnewcardurl"] = _urlHelper.Action("AddNewStory","StoryBoard", new Dictionary<string, object> {{"gadgetPath", gadgetPath}});
            ViewData["defectenabled"] = "Defect".IsAssetTypeVisible();
            return View("new-card");
        }

        /// <summary>
        /// Creates a story or other primary work item in the clicked cell. Note the mapping: the
        /// column id goes to PivotRelation and the row id goes to GroupByRelation.
        /// </summary>
        [HttpPost]
        [EstablishRoomContext]
        public ActionResult AddNewStory(string colid, string rowid, string teamid, string name, string type, string gadgetPath)
        {
            var storyBoardService = ServiceLocator.Locator.Resolve<IStoryBoardService>();
            var teamRoomService = ServiceLocator.Locator.Resolve<ITeamRoomService>();

            var pivotRelation = storyBoardService.GroupByRelation;
            var pivotRow = storyBoardService.PivotRelation;
            var pivotValue = colid;
            var grandPivotValue = rowid;

            Oid potentialEpicOid;
            // When the row token parses as an Oid whose type is Epic or derives from it, the row
            // is an epic lane, so the row value is written to PrimaryWorkitem.Super instead of the
            // group-by relation.
            if (grandPivotValue.IsNotNull()
                && Oid.TryFromToken(grandPivotValue, _metaModel, out potentialEpicOid)
                && potentialEpicOid.AssetType.Is(_metaModel.GetAssetType("Epic")))
                pivotRelation = _metaModel.GetAttributeDefinition("PrimaryWorkitem.Super");
            
            var primaryworkitemtype = _metaModel.GetAssetType(type);
            var contextOid = _contextManager.RoomContext.IsNull 
                ? _contextManager.DefaultScope 
                : _contextManager.RoomContext;

            var newPrimaryWorkitem = _services.GetNewAsset(primaryworkitemtype, contextOid);

            // In a room, the current iteration is assigned only on non-Kanban boards and only when
            // it is not null. Outside a room, it is assigned as-is, even when null.
            if (!_contextManager.RoomContext.IsNull)
            {
                if (!teamRoomService.IsKanban && storyBoardService.CurrentIteration != Oid.Null)
                {
                    newPrimaryWorkitem.SetAttributeValue("Timebox", storyBoardService.CurrentIteration);
                }
            }
            else
            {
                newPrimaryWorkitem.SetAttributeValue("Timebox", storyBoardService.CurrentIteration);
            }

            // Order matters: bubble values go on first, then the cell relations, team and name, so
            // the explicit values are written after the bubble's.
            ApplyFilterBubble(gadgetPath, contextOid, newPrimaryWorkitem);
            SetRelationship(pivotRelation, newPrimaryWorkitem, grandPivotValue);
            SetRelationship(pivotRow, newPrimaryWorkitem, pivotValue);

            // The literal "NULL" is treated like a missing team, so for example teamid "NULL"
            // falls back to the board's current team when there is one.
            if (teamid != null && teamid != "NULL")
                newPrimaryWorkitem.SetAttributeValue("Team", teamid);
            else if (storyBoardService.CurrentTeam != Oid.Null)
                newPrimaryWorkitem.SetAttributeValue("Team", storyBoardService.CurrentTeam);
 
            newPrimaryWorkitem.SetAttributeValue("Name", name);
            _services.Save(newPrimaryWorkitem);
            return new EmptyResult();
        }

        /// <summary>
        /// Applies filter-bubble values but skips any relation to a Team, Timebox or Scope. Those
        /// three are set explicitly by AddNewStory from the context, iteration and team rules
        /// instead.
        /// </summary>
        private void ApplyFilterBubble(string gadgetPath, Oid contextOid, Asset newPrimaryWorkitem)
        {
            var gadgetParameters = new GadgetParameters();
            gadgetParameters["gadget"] = gadgetPath;
            var @params = (BoardGadgetBase)gadgetParameters.Gadget;
            var teamAssetType = _metaModel.GetAssetType("Team");
            var timeboxAssetType = _metaModel.GetAssetType("Timebox");
            var scopeAssetType = _metaModel.GetAssetType("Scope");

            @params.FilterBubbleList.ApplyAttributesFromBubble(newPrimaryWorkitem, contextOid, Helper.GetAttributeValue,
                (relatedDef, value) =>
                    {
                        if (relatedDef.RelatedAssetType == teamAssetType 
                            || relatedDef.RelatedAssetType == timeboxAssetType 
                            || relatedDef.RelatedAssetType == scopeAssetType)
                            return;

                        FilterBubbleContext.AddToNewAsset(newPrimaryWorkitem, relatedDef, value);
                    });
        }

        /// <summary>
        /// Does nothing for a null relation. Unlike the epic board, it adds or sets the value even
        /// when it is the null token.
        /// </summary>
        private static void SetRelationship(IAttributeDefinition pivotRelation, Asset newPrimaryWorkitem, string pivotValue)
        {
            if (pivotRelation != null)
            {
                if (pivotRelation.IsMultivalue)
                {
                    newPrimaryWorkitem.AddAttributeValue(pivotRelation, pivotValue);
                }
                else
                {
                    newPrimaryWorkitem.SetAttributeValue(pivotRelation, pivotValue);
                }
            }
        }

        /// <summary>
        /// Fills ViewData with the card layout choices and the room context for the customize view.
        /// </summary>
        [HttpGet]
        [EstablishRoomContext]
        public ActionResult Customize()
        {
            var model = Locator.Resolve<IStoryBoardService>();
            ViewData["possibleColumns"] = model.GetColumnNamesForCardCustomization();
            ViewData["leftSideColumnName"] = model.GetLeftSideColumnName();
            ViewData["rightSideColumnName"] = model.GetRightSideColumnName();
            ViewData["cardHeaderColumnName"] = model.GetCardHeaderColumnName();
            ViewData["tabColumnName"] = model.GetTabColumnName();
            ViewData["isCardAgingEnabled"] = model.IsCardAgingEnabled;
            ViewData["RoomContext"] = _contextManager.RoomContext;
            return View();
        }

        /// <summary>
        /// Returns the filter defaults used by the inline filter. A resolver value of "-" and a
        /// null range end are both sent as empty strings, for example a team "-" becomes "".
        /// </summary>
        [HttpGet]
        public ActionResult RetrieveInlineFilterDefaults()
        {
            var model = Locator.Resolve<IStoryBoardService>();
            var filterMeta = Locator.Resolve<IFilterMeta>();
            var range = model.CycleRange;

            var team = filterMeta.GetResolver("Planning/TeamCommon/Filter/Team").LoadValue();
            team = team == "-" ? "" : team;

            var timebox = filterMeta.GetResolver("Planning/IterationCommon/Filter/Iteration").LoadValue();
            timebox = timebox == "-" ? "" : timebox;
            const string beginDateType = "Timebox.BeginDate";
            const string endDateType = "Timebox.EndDate";

            object currentBegin = null;
            object currentEnd = null;
            // The timebox dates are looked up only when a timebox is selected, otherwise both stay
            // null.
            if (timebox != "")
            {
                var timeboxOid = Oid.FromToken(timebox, _metaModel);
                var queryTime = new Query2(timeboxOid);
                queryTime.Selection.Add(_metaModel.GetAttributeDefinition(beginDateType));
                queryTime.Selection.Add(_metaModel.GetAttributeDefinition(endDateType));

                // A timebox the query does not find leaves both dates null.
                var times = _dataRetriever.Retrieve(queryTime);
                if (times.Assets.Count > 0)
                {
                    currentBegin = times.Assets[0].GetAttributeValue(_metaModel.GetAttributeDefinition(beginDateType));
                    currentEnd = times.Assets[0].GetAttributeValue(_metaModel.GetAttributeDefinition(endDateType));
                }
            }

            return Json(new
                            {
                                start = range.Start == Oid.Null.Token ? "" : range.Start,
                                end = range.End == Oid.Null.Token ? "" : range.End,
                                team,
                                timebox,
                                currentbegin = currentBegin,
                                currentend = currentEnd
                            }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Saves the posted configuration under the service's customization key and the board type
        /// name, the same pair GetConfig reads.
        /// </summary>
        [HttpPost]
        [EstablishRoomContext]
        public ActionResult UpdateConfiguration(StoryboardConfigPayload model)
        {
            var jsonResult = new { success = "true" };

            var service = Locator.Resolve<IStoryBoardService>();
            _boardConfigService.SaveConfig(service.CustomizationKey, BoardType.StoryBoard.ToString(), model.StoryBoardConfig);
            return Json(jsonResult, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Reads the saved configuration. When the board uses team configuration, its WIP limits,
        /// thresholds and cycle ranges are replaced with the team's values.
        /// </summary>
        [HttpGet]
        [EstablishRoomContext]
        public JsonResult GetConfig()
        {
            var boardService = Locator.Resolve<IStoryBoardService>();
            var configuration = _boardConfigService.GetConfigFor<StoryBoardConfig>(boardService.CustomizationKey, BoardType.StoryBoard.ToString());
            if (boardService.UsingTeamConfig)
            {
                // Keeps only one WIP entry, keyed by the pivot relation's token, for example
                // {"Status": {...}} when the pivot is Status.
                configuration.WipLimits = new Dictionary<string, IDictionary<string, int>>
                {
                    { 
                        boardService.PivotRelation.Token, boardService.GetWipLimits(boardService.PivotRelation)
                    }
                };
                configuration.Thresholds = boardService.Thresholds;
                configuration.CycleRanges = boardService.AvailableCycleRanges;
            }
            var jsonConfig = JObject.FromObject(configuration);
            var viewModel = new
            {
                groupByLabelLocalized = boardService.GroupByLabelLocalized,
                showWeekends = Locator.Resolve<IUserSettingsService>().ShowWeekends
            };
            JObject meta = JObject.FromObject(viewModel);
            // Merges the label and weekend setting into the configuration JSON, so the client
            // receives one flat object. A same-named property from the second object replaces the
            // first's value.
            jsonConfig.Merge(meta);
            return Json(jsonConfig, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Binds the raw Json form field. The configuration is deserialized again on each read, and
        /// is null when the field is blank.
        /// </summary>
        public class StoryboardConfigPayload
        {
            public StoryBoardConfig StoryBoardConfig
            {
                get
                {
                    if (string.IsNullOrWhiteSpace(Json)) return null;
                    var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    return serializer.Deserialize<StoryBoardConfig>(Json);
                }
            }
            public string Json { get; set; }
        }
    }
}
