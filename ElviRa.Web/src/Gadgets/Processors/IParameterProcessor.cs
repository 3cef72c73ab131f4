/*
 * Processor that works on a non-generic dictionary of parameters.
 */
using System.Collections;

namespace ElviRa.Web.Gadgets.Processors
{
    public interface IParameterProcessor : IProcessor
    {
        void Process(IDictionary parms);
    }
}
