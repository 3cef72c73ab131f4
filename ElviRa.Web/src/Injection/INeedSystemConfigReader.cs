/*
 * Setter-only hook through which the system IConfigReader is supplied.
 */
using ElviRa.SystemConfig;

namespace ElviRa.Web.Injection
{
    public interface INeedSystemConfigReader
    {
        IConfigReader SystemConfigReader { set; }
    }
}
