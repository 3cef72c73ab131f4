/*
 * Runs the inherited asset save without publishing "ChangedAssets", and throws DataException when
 * nothing was saved.
 */
using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Web.Gadgets.Processors {
    public class SaveDefaultUserProcessor : SaveAssetsProcessor {
        protected override void InternalProcess(IDictionary parms, object obj) {
            if(ProcessSave(parms, (IDictionary)obj).Count == 0)
                throw new DataException("Violation'LandingPage'NotUpdated");
        }
    }
}
