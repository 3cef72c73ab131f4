/*
 * Updates the innovations integration from a configuration request, for holders of ManageConfig.
 * When the request holds an Update map, its IsPending flag is sent, together with the configured
 * secret, through an InnovationsConnector built from the configured URL; without Update nothing is
 * sent.
 */
using System.Collections;
using ElviRa.Domain.Ideas;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets.Processors {
    public class ConfigureInnovationsSecurityProcessor : ParameterConsumerProcessor {
        protected override string PropertyName {
            get { return "ConfigureInnovationsSecurity"; }
        }

        public override string RequiredPrivilege {
            get { return "ManageConfig"; }
        }

        protected override void InternalProcess(IDictionary parms, object obj) {
            var updateValuesHash = (IDictionary)obj;

            var config = ServiceLocator.Locator.Resolve<IdeasConfig>();
            var connector = new InnovationsConnector(config.Url);

            if (updateValuesHash["Update"] != null) {
                var updateValues = (IDictionary) updateValuesHash["Update"];
                bool isPending = (bool)updateValues["IsPending"];
                connector.SetInitialStatusPending(config.Secret, isPending);
            }
        }
    }
}
