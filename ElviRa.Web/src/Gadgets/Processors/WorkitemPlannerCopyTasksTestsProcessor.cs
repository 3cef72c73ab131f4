/*
 * Copies tasks and tests for the oids in the submitted "Oids" list, resolved through the
 * metamodel, using a TaskTestCopier bound to the current asset context.
 */
using System.Collections;
using static ElviRa.Services;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets.Processors {

    public class WorkitemPlannerCopyTasksTestsProcessor : GadgetParameterConsumerProcessor {
        public override string PropertyName { get { return "WorkitemPlannerCopyTasksTests"; } }

        protected override void InternalProcess(GadgetParameters parms, object obj) {
            var dict = (IDictionary)obj;
            var copier = new ElviRa.Domain.TaskTestCopier(Global.ContextManager.AssetContext, Global.Services, Global.MetaModel);
            copier.Copy(new OidCollection((IEnumerable)dict["Oids"], Global.MetaModel));
        }
    }
}
