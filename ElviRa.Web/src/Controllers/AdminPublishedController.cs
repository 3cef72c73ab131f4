/*
 * Backs a dialog that removes published items. DeleteDialog builds its view model from the asset
 * list held by the context manager. The POST Delete reads that same list and deletes each entry
 * from the database. Both actions carry the attribute that names the assetListContext parameter.
 */
using System.Web.Mvc;
using ElviRa.Retrieval;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class AdminPublishedController : IceNineController
    {
        private readonly IContextManager _ctx;
        private readonly IMappingBuilder _query;
        private readonly AdminPublishedModelBuilder _modelBuilder;
        private readonly IDatabase _database;
        
        public AdminPublishedController(AdminPublishedModelBuilder modelBuilder, IDatabase database, IContextManager ctx, IMappingBuilder query)
        {
            _ctx = ctx;
            _query = query;
            _modelBuilder = modelBuilder;
            _database = database;
        }

        [EstablishAssetListContext("assetListContext")]
        public ActionResult DeleteDialog()
        {
            DeletePublishedViewModel vm = _modelBuilder.Delete(_ctx.AssetListContext);
            return View(vm);
        }

        [HttpPost]
        [EstablishAssetListContext("assetListContext")]
        [EstablishAssetContext("assetContext")]
        public ActionResult Delete(string assetContext)
        {
            var list = _ctx.AssetListContext;
                _query.For<PublishedItem>()
                    .Where(s => s.Oid, list)
                    .Retrieve();

          
            // Each item is deleted by its Token, one call per item. The response is empty, so the
            // caller gets no per-item outcome.
            list.ForEach(oid => { _database.Delete(oid.Token); });
            return new EmptyResult();
        }
    }
}
