/*
 * Copies tasks into a backlog item. CopyToBacklogDialog builds the lookup dialog model from the
 * asset list context token. CopyToBacklog parses the chosen target into an oid and runs the
 * Task.DeepCopy operation once per selected task, passing the target as the parent parameter.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// Depicts controller class for Task.
    /// </summary>
    public class TaskController : AssetController<TaskModelBuilder> {
        private readonly Config.IContextManager _ctx;
        /// <summary>
        /// Constructor for TaskController Class.
        /// </summary>
        public TaskController(IAssetRecoveryService assetRecoveryService, TaskModelBuilder taskModelBuilder, IDatabase database, Config.IContextManager ctx) :
            base(assetRecoveryService, taskModelBuilder, database) {
            _ctx = ctx;
        }

        /// <summary>
        /// Depicts method for Copy to backlog.
        /// </summary>
        /// <returns></returns>
        [EstablishAssetListContext("AssetListContext")]
        public ActionResult CopyToBacklogDialog() {
            var toAssetViewModel = _modelBuilder.CopyToBacklog(_ctx.AssetListContext.Token);
            return View("copyToBacklogWithAssetLookup", toAssetViewModel);
        }

        /// <summary>
        /// Depicts method for Copy Task to Backlog.
        /// </summary>
        /// <param name="targetAssetContext"></param>
        /// <returns></returns>
        [HttpPost]
        [EstablishAssetListContext("AssetListContext")]
        public ActionResult CopyToBacklog(string targetAssetContext) {
            var parentOid = Helper.ToOid(targetAssetContext);
            var members = _ctx.AssetListContext;
            // One parameter dictionary is built before the loop and shared by every copy.
            var parameters = new Dictionary<object, object>();
            var parentAttr = Global.ServicesFrontEnd.RetrieveValue(members[0], "Task.Parent".ToAttributeDefinition());
            parameters.Add(parentAttr, parentOid);
            foreach (var oid in members) {
                // Each selected task is deep-copied separately through the meta model operation,
                // using the global services.
                Global.MetaModel.GetOperation("Task.DeepCopy").Execute(oid, Global.Services, parameters, null);
            }
            // An empty result is returned once every copy has run.
            return new EmptyResult();
        }
    }
}
