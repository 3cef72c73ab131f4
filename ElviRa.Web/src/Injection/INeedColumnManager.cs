/*
 * Setter-only hook through which an IColumnManager is supplied.
 */
using ElviRa.Web.Settings;

namespace ElviRa.Web.Injection
{
    public interface INeedColumnManager
    {
        IColumnManager ColumnManager { set; }
    }
}
