/*
 * Serves the customization page for a basic board and stores a posted board configuration.
 * Customize puts the board type, the current room context and a customizer gadget path built from
 * the type into ViewData for the view. UpdateConfiguration picks a board service from the posted
 * board type. It then saves the deserialized configuration under that service's customization key
 * and the board type's name.
 */
using System;
using System.Net;
using System.Web.Mvc;

using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Gadgets;

namespace ElviRa.Web.Controllers
{
	public class BasicBoardController : IceNineController
    {
        private readonly IContextManager _contextManager;
        private readonly IBoardConfigService _boardConfig;

        public BasicBoardController(IContextManager contextManager, IBoardConfigService boardConfig)
        {
            _contextManager = contextManager;
            _boardConfig = boardConfig;
        }

        [HttpGet]
        [EstablishRoomContext]
        public ActionResult Customize(BoardType boardType)
        {
            ViewData["BoardType"] = boardType.ToString();
            ViewData["RoomContext"] = _contextManager.RoomContext;
            // For example, BoardType.TaskBoard gives
            // "/Gadgets/DetailTracking/TaskBoard/Customizer", since a defined enum value formats
            // as its name.
            ViewData["CustomizerGadgetPath"] = String.Format("/Gadgets/DetailTracking/{0}/Customizer", boardType);

            return View();
        }

        [HttpPost]
        [EstablishRoomContext]
        public ActionResult UpdateConfiguration(BasicBoardConfigPayload model)
        {
            IBasicBoardService boardService;
            // Only TaskBoard and TestBoard have a service here; any other board type ends the
            // request with 400 Bad Request before anything is saved.
            switch (model.Board)
            {
                case BoardType.TaskBoard:
                    boardService = Locator.Resolve<ITaskBoardService>();
                    break;
                case BoardType.TestBoard:
                    boardService = Locator.Resolve<ITestBoardService>();
                    break;
                default:
                    return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }

            _boardConfig.SaveConfig(boardService.CustomizationKey,
                                    model.Board.ToString(),
                                    model.BasicBoardConfig);

            // Success is reported as the string "true", not as a boolean.
            return Json(new { success = "true" }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Request model bound from the post. The configuration arrives as a JSON string and is
        /// parsed again on each read of BasicBoardConfig.
        /// </summary>
        public class BasicBoardConfigPayload
        {
            public string Json { get; set; }
            public BoardType Board { get; set; }
            public string Oid { get; set; }

            public BasicBoardConfig BasicBoardConfig
            {
                get
                {
                    // Empty or whitespace JSON yields a null configuration, which
                    // UpdateConfiguration passes on to SaveConfig as it is.
                    if (string.IsNullOrWhiteSpace(Json))
                        return null;

                    var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    return serializer.Deserialize<BasicBoardConfig>(Json);
                }
            }
        }
    }
}
