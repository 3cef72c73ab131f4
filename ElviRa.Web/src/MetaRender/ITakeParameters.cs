/*
 * Write-only hook for passing in a non-generic dictionary of parameters.
 */
using System.Collections;

namespace ElviRa.Web.MetaRender
{
    public interface ITakeParameters
    {
        IDictionary Parameters { set; }
    }
}
