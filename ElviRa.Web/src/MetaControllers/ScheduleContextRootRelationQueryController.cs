/*
 * Roots the relation query at the schedule held by the injected context manager, which must be set
 * before GetRootOid runs.
 */
using ElviRa.Web.Config;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers {
    public class ScheduleContextRootRelationQueryController : BaseRootRelationQueryController<ScheduleContextRootRelationQuery>, INeedContextManager {
        protected override Oid GetRootOid() {
            return ContextManager.ScheduleContext;
        }

        public IContextManager ContextManager { private get; set; }
    }
}
