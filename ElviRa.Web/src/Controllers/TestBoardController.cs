/*
 * Serves a test board: the page view, the saved team and iteration filter defaults as JSON, a
 * new-card form, and the creation of a Test asset from a posted card. The form from NewCard hands
 * its column and row ids on to AddNewTest, which posts back to it with the gadget path. The row id
 * is passed to GetNewAsset, and the column id becomes the new test's Status.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using ElviRa.Data;
using ElviRa.Domain;
using ElviRa.ServiceLocator;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.Services;

namespace ElviRa.Web.Controllers {
    using Services = ElviRa.Services;
    public class TestBoardController : IceNineController {
        private readonly Services _services;
        private readonly IUrlHelper _urlHelper;

        public TestBoardController(Services services, IUrlHelper urlHelper) {
            _services = services;
            _urlHelper = urlHelper;
        }

        public ViewResult Page() {
            return View();
        }

        [HttpGet]
        public ActionResult RetrieveInlineFilterDefaults() {
            var filterMeta = Locator.Resolve<Filters.IFilterMeta>();
            var team = filterMeta.GetResolver("Planning/TeamCommon/Filter/Team").LoadValue();
            // A stored "-" is sent as an empty string, so the client never gets the dash; the same
            // applies to iteration.
            if (team == "-")
                team = "";
            var iteration = filterMeta.GetResolver("Planning/IterationCommon/Filter/Iteration").LoadValue();
            if (iteration == "-")
                iteration = "";

            return Json(new { team, iteration });
        }

        [HttpGet, EstablishRoomContext]
        public ActionResult NewCard(string colid, string rowid, string gadgetPath, string gadgetId) {
            ViewData["colid"] = colid;
            ViewData["rowid"] = rowid;
            ViewData["gadgetId"] = gadgetId;
            // The gadget path goes only into the post URL, while the column and row ids reach the
            // view through ViewData.
            ViewData["addnewcardurl"] = _urlHelper.Action("AddNewTest", "TestBoard", new Dictionary<string, object> { { "gadgetPath", gadgetPath } });
            return View("new-card");
        }

        [HttpPost, EstablishRoomContext]
        public ActionResult AddNewTest(string colid, string rowid, string name) {
            var asset = Helper.ToAssetType("Test");

            var newTest = _services.GetNewAsset(asset, Helper.ToOid(rowid));
            newTest.SetAttributeValue("Name", name);
            newTest.SetAttributeValue("Status", Helper.ToOid(colid));
            _services.Save(newTest);

            // Only the token of the new asset's Momentless Oid is returned.
            return new JsonResult { Data = new { id = newTest.Oid.Momentless.Token } };
        }
    }
}
