/*
 * Lets a user view and change the configuration of a request board panel. Customize selects the
 * board service instance for the panel id and gathers columns, relation lists, the policy text and
 * localized values into a view model passed through ViewData. That model includes an update URL
 * carrying the same panelId. UpdateConfiguration receives the posted JSON, deserializes it through
 * RequestBoardConfigPayload and saves it on the same instance. Page just renders its view.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Gadgets.RequestBoard;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;

namespace ElviRa.Web.Controllers
{
    using Services = ElviRa.Services;
    public class RequestBoardController : IceNineController
    {
        private readonly IRequestBoardService _requestBoardService;
        private readonly IUrlHelper _urlHelper;
        private readonly Services _services;
        private readonly IContextManager _contextManager;

        public RequestBoardController(IRequestBoardService requestBoardService, 
                                      IUrlHelper urlHelper, 
                                      IContextManager contextManager,
                                      Services services)
        {
            _requestBoardService = requestBoardService;
            _urlHelper = urlHelper;
            _services = services;
            _contextManager = contextManager;
        }

        public ViewResult Page()
        {
            return View();
        }

        [HttpGet]
        [EstablishRoomContext]
        public ActionResult Customize(string panelId = null)
        {
            // Every later call goes through this instance, so all values describe the panel named
            // by panelId; a null panelId is passed on unchanged.
            var requestBoardService = _requestBoardService.ForInstance(panelId);

            // Each relation list holds exactly one pivot list, taken from all lists and values for
            // grouping and from list types for coloring.
            var groupByRelations = new List<RequestBoardPivotList>
            {
                requestBoardService.GetAllListsAndValues()
            };
            var colorByRelations = new List<RequestBoardPivotList>
            {
                requestBoardService.GetListTypesAndValues()
            };

            var viewModel = new RequestBoardCustomizerViewModel
            {
                PossibleColumns = requestBoardService.GetColumnNamesForCardCustomization(),
                LeftSideColumnName = requestBoardService.GetLeftSideColumnName(),
                RightSideColumnName = requestBoardService.GetRightSideColumnName(),
                TabColumnName = requestBoardService.GetTabColumnName(),
                UpdateUrl = _urlHelper.Action("UpdateConfiguration", "RequestBoard",new{
                    panelId = panelId
                }),
                GroupByRelations = groupByRelations,
                ColorByRelations = colorByRelations,
                RequestPolicy = requestBoardService.PolicyDescription(),
                IsCardCountEnabled = requestBoardService.IsCardCountEnabled,
                LocalizedStaticValues = requestBoardService.LocalizedStaticValues
            };
            ViewData["viewmodel"] = viewModel;

            return View();
        }

        [HttpPost]
        [EstablishRoomContext]
        public ActionResult UpdateConfiguration(RequestBoardConfigPayload model, string panelId = null)
        {
            var requestBoardService = _requestBoardService.ForInstance(panelId);
            requestBoardService.SaveConfig(model.RequestBoardConfig);

            // Replies with success as the string "true" once SaveConfig returns; AllowGet only
            // permits a JSON body on GET, while the action itself accepts POST only.
            return Json(new { success = "true" }, JsonRequestBehavior.AllowGet);
        }

        public class RequestBoardConfigPayload
        {
            public string Json { get; set; }
            /// <summary>
            /// The JSON is deserialized again on every read. A null, empty or whitespace Json gives
            /// null, and that null is what SaveConfig then receives.
            /// </summary>
            public RequestBoardConfig RequestBoardConfig
            {
                get
                {
                    if (string.IsNullOrWhiteSpace(Json))
                    {
                        return null;
                    }

                    var serializer = new JavaScriptSerializer();
                    return serializer.Deserialize<RequestBoardConfig>(Json);
                }
            }
        }
    }
}
