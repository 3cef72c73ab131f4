/*
 * Internal setter-only hook through which an IScriptSite is supplied.
 */
namespace ElviRa.Web.Injection
{
    interface INeedScriptSite
    {
        IScriptSite ScriptSite { set; }
    }
}
