/*
 * Reports through HelpExists whether local help content is available.
 */
using System.Web.Caching;
using System.Web.Hosting;
using ElviRa.Web.Config;

namespace ElviRa.Web.Util
{
    public interface ILocalHelpResolver
    {
        bool HelpExists { get; }
    }
}
