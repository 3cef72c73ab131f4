/*
 * Passes the whole "ContextManager" dictionary to the injected context manager's Configure method.
 */
using System.Collections;
using ElviRa.Web.Config;

namespace ElviRa.Web.Gadgets.Processors
{
    public class ContextManagerProcessor : BaseParameterProcessor
    {
        private readonly IContextManager _ctx;

        public ContextManagerProcessor(IContextManager ctx)
        {
            _ctx = ctx;
        }

        protected override string PropertyName => "ContextManager";

        protected override void InternalProcess(IDictionary parms, object obj)
        {
            _ctx.Configure((IDictionary)obj);
        }
    }
}
