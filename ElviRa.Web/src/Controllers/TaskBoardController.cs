/*
 * Backs a task board. Page renders the board, RetrieveInlineFilterDefaults reports the stored team
 * and iteration filter values, NewCard renders a new-card form for a column and row, and
 * AddNewTask saves the Task that form posts. A card's column supplies the task's Status, and its
 * row is passed to GetNewAsset when the asset is created.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using ElviRa.Web.Filters;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Controllers
{
    using Services = ElviRa.Services;
    public class TaskBoardController : IceNineController
    {
        private readonly Services _services;
        private readonly IUrlHelper _urlHelper;

        public TaskBoardController(Services services, IUrlHelper urlHelper)
        {
            _services = services;
            _urlHelper = urlHelper;
        }

        public ViewResult Page()
        {
            return View();
        }

        [HttpGet]
        public ActionResult RetrieveInlineFilterDefaults()
        {
            var filterMeta = ServiceLocator.Locator.Resolve<IFilterMeta>();
            string team = filterMeta.GetResolver("Planning/TeamCommon/Filter/Team").LoadValue();
            // A stored "-" is sent as an empty string, and the same mapping applies to iteration
            // below.
            team = team == "-" ? "" : team;
            string iteration = filterMeta.GetResolver("Planning/IterationCommon/Filter/Iteration").LoadValue();
            iteration = iteration == "-" ? "" : iteration;

            return Json(new { team, iteration });
        }

        [HttpGet]
        [EstablishRoomContext]
        public ActionResult NewCard(string colid, string rowid, string teamid, string gadgetId, string gadgetPath)
        {
            ViewData["colid"] = colid;
            ViewData["rowid"] = rowid;
            ViewData["teamid"] = teamid;
            ViewData["gadgetId"] = gadgetId;

            // gadgetPath travels only in the generated form URL, while the other ids reach the
            // view through ViewData.
            ViewData["addnewcardurl"] = _urlHelper.Action("AddNewTask", "TaskBoard", new Dictionary<string, object>
            {
                { "gadgetPath", gadgetPath }
            });
            return View("new-card");
        }

        [HttpPost]
        [EstablishRoomContext]
        public ActionResult AddNewTask(string colid, string rowid, string name)
        {
            var task = Helper.ToAssetType("Task");
            // rowid, converted to an oid, is the second argument to GetNewAsset, and colid,
            // converted the same way, becomes the Status value.
            var asset = _services.GetNewAsset(task, Helper.ToOid(rowid));
            asset.SetAttributeValue("Name", name);
            asset.SetAttributeValue("Status", Helper.ToOid(colid));
            _services.Save(asset);
            // The response carries only the saved asset's momentless oid token.
            return new JsonResult
            {
                Data = new
                {
                    oid = asset.Oid.Momentless.Token
                }
            };
        }
    }
}
