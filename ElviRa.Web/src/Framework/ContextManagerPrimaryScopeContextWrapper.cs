/*
 * Exposes the context manager's primary-scope token as PrimaryScopeToken, reading it from the
 * manager afresh on every access rather than storing it.
 */
using ElviRa.Web.Config;

namespace ElviRa.Web.Framework
{
    public class ContextManagerPrimaryScopeContextWrapper : IPrimaryScopeContext
    {
        private readonly IContextManager _contextManager;

        public ContextManagerPrimaryScopeContextWrapper(IContextManager contextManager)
        {
            _contextManager = contextManager;
        }

        public string PrimaryScopeToken => _contextManager.PrimaryScopeContext.Token;
    }
}
