/*
 * Generic board base that only carries a settable configuration object of a reference type.
 */
using System.Web;
using ElviRa.Model;
using ElviRa.Utility;

namespace ElviRa.Web.Gadgets {
    public abstract class BoardGadgetBase<TConfiguration> : BaseGadget where TConfiguration : class {
        
        public TConfiguration Configuration { get; set; }


    }
}
