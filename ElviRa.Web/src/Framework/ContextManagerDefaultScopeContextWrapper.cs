/*
 * Exposes the context manager's default-scope token through IDefaultScopeContext, reading it from
 * the manager afresh on every access rather than storing it.
 */
using ElviRa.Web.Config;

namespace ElviRa.Web.Framework
{
    public class ContextManagerDefaultScopeContextWrapper : IDefaultScopeContext
    {
        private readonly IContextManager _contextManager;

        public ContextManagerDefaultScopeContextWrapper(IContextManager contextManager)
        {
            _contextManager = contextManager;
        }

        public string Token => _contextManager.DefaultScope.Token;
    }
}
