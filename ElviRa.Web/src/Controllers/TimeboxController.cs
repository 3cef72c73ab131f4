/*
 * Exposes endpoints that close a timebox or roll over from one timebox to the next, each answering
 * with an empty JSON object. TimeboxActivationService does the work. It looks up the
 * "Timebox.Close" or "Timebox.Activate" operation in the meta model, builds an oid from the token
 * and executes the operation with a null third argument.
 */
using System.Web.Mvc;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    public class TimeboxController : IceNineController
    {
        private readonly ITimeboxActivationService _timeboxActivationService;
        
        public TimeboxController(ITimeboxActivationService timeboxActivationService)
        {
            _timeboxActivationService = timeboxActivationService;
        }

        public JsonResult Rollover(string currentOid, string nextOid)
        {
            // The current timebox is closed before the next is activated; if closing throws, the
            // next one is left inactive.
            _timeboxActivationService.Inactivate(currentOid);
            _timeboxActivationService.Activate(nextOid);
            // The empty object tells the caller only that both calls returned without an
            // exception.
            return Json(new { });
        }
        
        public JsonResult Close(string currentOid)
        {
            _timeboxActivationService.Inactivate(currentOid);
            return Json(new { });
        }
    }

    public class TimeboxActivationService : ITimeboxActivationService
    {
        private readonly IServicesOperationExecutor _services;
        private readonly IMetaModel _metaModel;
        private readonly IOidBuilder _oidBuilder;


        public TimeboxActivationService(IServicesOperationExecutor services, IMetaModel metaModel, IOidBuilder oidBuilder)
        {
            _services = services;
            _metaModel = metaModel;
            _oidBuilder = oidBuilder;
        }
        
        public void Inactivate(string oidToken)
        {
            // Inactivating runs the meta model's "Timebox.Close" operation rather than a separate
            // deactivate operation.
            var operation = _metaModel.GetOperation("Timebox.Close");
            var oid = _oidBuilder.BuildOidWith(oidToken);
            _services.Execute(operation, oid, null);
        }

        public void Activate(string oidToken)
        {
            var operation = _metaModel.GetOperation("Timebox.Activate");
            var oid = _oidBuilder.BuildOidWith(oidToken);
            _services.Execute(operation, oid, null);
        }
    }
}
