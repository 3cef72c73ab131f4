/*
 * Hands the "ColumnCustomize" dictionary and the gadget parameters to
 * ColumnManagerGridGadget.ProcessUpdate, which applies the column changes.
 */
using System.Collections;

namespace ElviRa.Web.Gadgets.Processors
{
    public class ColumnCustomizeProcessor : GadgetParameterConsumerProcessor
    {
        public override string PropertyName => "ColumnCustomize";

        protected override void InternalProcess(GadgetParameters parms, object obj) =>
            ColumnManagerGridGadget.ProcessUpdate(parms, (IDictionary)obj);
    }
}
