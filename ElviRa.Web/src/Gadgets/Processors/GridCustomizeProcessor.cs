/*
 * Hands the "GridCustomize" dictionary and the gadget parameters to
 * GridCustomizeGadget.ProcessUpdate, which applies the grid layout changes.
 */
using System.Collections;


namespace ElviRa.Web.Gadgets.Processors {
    public class GridCustomizeProcessor : GadgetParameterConsumerProcessor
    {
        public override string PropertyName { get { return "GridCustomize"; } }

        protected override void InternalProcess(GadgetParameters parms, object obj)
        {
            GridCustomizeGadget.ProcessUpdate(parms, (IDictionary)obj);
        }
    }
}
