/*
 * Merges the posted dictionary of setting changes into the gadget's settings.
 */
using System.Collections;

namespace ElviRa.Web.Gadgets.Processors
{
    public class ChangesProcessor : GadgetParameterConsumerProcessor
    {
        public override string PropertyName
        {
            get { return "Changes"; }
        }

        protected override void InternalProcess(GadgetParameters parms, object obj) {
            parms.Settings.Update((IDictionary) obj);
        }
    }
}
