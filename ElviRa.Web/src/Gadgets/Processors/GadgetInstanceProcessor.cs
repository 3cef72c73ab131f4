/*
 * A processor with no property name and no required privilege whose Process ignores its input,
 * marked with a PanelId filter-meta context.
 */
using ElviRa.Web.Config;

namespace ElviRa.Web.Gadgets.Processors {
    /// <summary>
    /// No-op Processor
    /// </summary>
    [FilterMetaContext("PanelId")]
    public class GadgetInstanceProcessor : IGadgetProcessor {
        public string PropertyName {
            get { return null; }
        }

        public virtual string RequiredPrivilege {
            get { return null; }
        }

        public void Process(GadgetParameters parms) {}
    }
}
