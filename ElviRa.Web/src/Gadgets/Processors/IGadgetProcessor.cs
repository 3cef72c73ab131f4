/*
 * Processor that handles gadget parameters and names a property.
 */
namespace ElviRa.Web.Gadgets.Processors
{
    public interface IGadgetProcessor : IProcessor
    {
        string PropertyName { get; }
        void Process(GadgetParameters parms);
    }
}
