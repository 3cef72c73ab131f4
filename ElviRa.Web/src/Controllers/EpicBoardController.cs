/*
 * Handles the epic board's HTTP endpoints: the page, the new-card form, creating an epic from a
 * card, and reading and saving the board configuration. NewCard builds a form whose post address
 * carries the panel and gadget path, and AddNewEpic later reads both back. AddNewEpic builds the
 * epic from the card's column (status) and row (group-by value), then adds attributes from the
 * gadget's filter bubble before saving. Customize and UpdateConfiguration both scope the injected
 * board service to one panel through ForInstance, so reads and writes go to the same per-panel
 * configuration.
 */
namespace ElviRa.Web.Controllers
{
    using Services = ElviRa.Services;
    using Gadgets;
    using Gadgets.Boards;
    using Gadgets.EpicBoard;
    using Gadgets.StoryBoard;
    using Newtonsoft.Json.Linq;
    using Helpers;
    using Framework;
    using Models;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Mvc;
    using ElviRa.Web.Config;
    using ElviRa.Web.Filters;
    using ElviRa.DocumentStorage;

    /// <summary>
    /// Holds no per-request state of its own, so each action depends on the context that the
    /// EstablishRoomContext filters set up before it runs.
    /// </summary>
    public class EpicBoardController : IceNineController
    {
        private readonly IEpicBoardService _epicBoardService;
        private readonly IUrlHelper _urlHelper;
        private readonly Services _services;
        private readonly IContextManager _contextManager;
        private readonly FeatureToggles _features;

        public EpicBoardController(IEpicBoardService epicBoardService, IUrlHelper urlHelper, IContextManager contextManager, Services services, FeatureToggles features)
        {
            _epicBoardService = epicBoardService;
            _urlHelper = urlHelper;
            _services = services;
            _contextManager = contextManager;
            _features = features;
        }

        public ViewResult Page()
        {
            return View();
        }

        /// <summary>
        /// Renders the new-card form. The column, row and gadget ids are passed through for the
        /// view, while the panel and gadget path go only into the post address built for
        /// AddNewEpic.
        /// </summary>
        [HttpGet]
        [EstablishRoomContext]
        public ActionResult NewCard(string colid, string rowid, string gadgetId, string PanelId, string gadgetPath)
        {
            ViewData["colid"] = colid;
            ViewData["rowid"] = rowid;
            ViewData["gadgetId"] = gadgetId;
            ViewData["addnewcardurl"] = _urlHelper.Action("AddNewEpic", "EpicBoard",
                                                          new Dictionary<string, object>
                                                              {
                                                                  {"PanelId", PanelId},
                                                                  {"gadgetPath", gadgetPath}
                                                              });
            return View("new-card");
        }

        /// <summary>
        /// Creates an epic in the cell the user clicked. The column id becomes Status and the row
        /// id becomes the value of the board's group-by relation.
        /// </summary>
        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public EmptyResult AddNewEpic(string colid, string rowid, string name, string gadgetPath, string PanelId = null)
        {
            var pivotRelation = _epicBoardService.GroupByRelation;
            var statusValue = colid;
            var pivotValue = rowid;
            var epicType = Helper.ToAssetType("Epic");

            // With a panel, the asset is created in the room context. Without one, a bare
            // StandardAsset of the epic type is built instead.
            var epic = PanelId.IsNotNull()
                ? _services.GetNewAsset(epicType, _contextManager.RoomContext)
                : new StandardAsset(epicType);
           
            if (pivotRelation != null)
            {
                // A multivalue relation gets the row value only when the row is not the null row,
                // so an epic added to the "none" row has no value rather than a null entry. A
                // single-value relation is set even for the null token.
                if (pivotRelation.IsMultivalue)
                {
                    if (pivotValue != Oid.Null.Token)
                        epic.AddAttributeValue(pivotRelation, pivotValue);
                }
                else
                {
                    epic.SetAttributeValue(pivotRelation, pivotValue);
                }
            }

            // Runs before Status, Name and Scope are set, so those three explicit values are
            // written after anything the filter bubble adds.
            ApplyFilterBubble(PanelId, gadgetPath, epic);

            epic.SetAttributeValue("Status", statusValue);
            epic.SetAttributeValue("Name", name);
            epic.SetAttributeValue("Scope", _contextManager.PrimaryScopeContextToken);
            _services.Save(epic);
            return new EmptyResult();
        }

        /// <summary>
        /// Copies the values of the board's active filter bubbles onto the new epic, so the card
        /// stays visible under the current filter.
        /// </summary>
        private void ApplyFilterBubble(string PanelId, string gadgetPath,  Asset newEpic)
        {
            var gadgetParameters = new GadgetParameters();
            gadgetParameters["gadget"] = gadgetPath;
            // The cast throws an InvalidCastException if the gadget path resolves to a gadget that
            // is not a BoardGadgetBase.
            var @params = (BoardGadgetBase)gadgetParameters.Gadget;
            // Uses the same rule as AddNewEpic: the room when a panel is given, otherwise the
            // first scope context, or the default if there is none.
            var oid = PanelId.IsNotNull()
                          ? _contextManager.RoomContext
                          : _contextManager.ScopeContext.FirstOrDefault();

            @params.FilterBubbleList.ApplyAttributesFromBubble(newEpic, oid, Helper.GetAttributeValue,(relatedDef, value) =>
                                        {
                                         FilterBubbleContext.AddToNewAsset(newEpic, relatedDef, value);
                                        });
        }

        /// <summary>
        /// Builds the customizer view model from the panel-scoped service. The group-by and
        /// color-by lists are each wrapped in a one-element list for the view.
        /// </summary>
        [EstablishRoomContext]
        [HttpGet]
        public ActionResult Customize(string panelId = null)
        {
            var epicBoardService = _epicBoardService.ForInstance(panelId);
            var converter = new V1JsonSerializer();

            var rawGroupByRelations = new List<EpicBoardPivotList> {epicBoardService.GetAllListsAndValues()};
            var rawColorByRelations = new List<EpicBoardPivotList> {epicBoardService.GetListTypesAndValues()};

            var viewModel = new EpicBoardCustomizerViewModel
                                {
                                    SumOfCardsByOptions = epicBoardService.SumOfCardsByOptions,
                                    PossibleColumns = epicBoardService.GetColumnNamesForCardCustomization(),
                                    LeftSideColumnName = epicBoardService.GetLeftSideColumnName(),
                                    RightSideColumnName = epicBoardService.GetRightSideColumnName(),
                                    TabColumnName = epicBoardService.GetTabColumnName(),
                                    UpdateUrl =
                                        _urlHelper.Action("UpdateConfiguration", "EpicBoard",
                                                          new {panelId}),
                                    EpicBoardStatusPivotList = epicBoardService.GetStatusListValues(),
                                    GroupByRelations = rawGroupByRelations,
                                    ColorByRelations = rawColorByRelations,
                                    ReversePivotListOrder = epicBoardService.ReverseOrder,
                                    IsNoneGroupedOnBottom = epicBoardService.IsNoneGroupedOnBottom,
                                    EpicPolicy = epicBoardService.PolicyDescription(),
                                    LocalizedStaticValues = epicBoardService.LocalizedStaticValues,
                                    IsRollupState = epicBoardService.IsRollupState,
                                    IsCardAgingEnabled = epicBoardService.IsCardAgingEnabled,
                                    CycleRanges = new CycleRanges(epicBoardService.AllCycleRangesForCurrentProject),
                                    SumOfCardsBy = epicBoardService.SumOfCardsBy
                                };

            ViewData["viewmodel"] = viewModel;
            return View();
        }

        /// <summary>
        /// Saves the configuration posted as a JSON string and answers with success as the string
        /// "true", not a boolean.
        /// </summary>
        [EstablishRoomContext]
        [HttpPost]
        public ActionResult UpdateConfiguration(
            EpicBoardConfigPayload model, string panelId = null)
        {
            var epicBoardService = _epicBoardService.ForInstance(panelId);
            epicBoardService.SaveConfig(model.EpicBoardConfig);
            return Json(new { success = "true" }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Binds the raw Json form field. The typed configuration is deserialized again each time
        /// the property is read.
        /// </summary>
        public class EpicBoardConfigPayload
        {
            public EpicBoardConfig EpicBoardConfig
            {
                get
                {
                    // A missing or blank payload yields a null configuration instead of a
                    // deserialization error.
                    if (string.IsNullOrWhiteSpace(Json)) return null;
                    var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    return serializer.Deserialize<EpicBoardConfig>(Json);
                }
            }
            public string Json { get; set; }
        }
    }
}
