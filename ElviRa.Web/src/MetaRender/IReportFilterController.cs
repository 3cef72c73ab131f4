/*
 * Describes a report filter: its ID, its meta context, whether it floats, and the paths of its
 * filter items.
 */
using ElviRa.EntityStorage;
using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.MetaRender
{
    public interface IReportFilterController : IMetaController
    {
        Vector<string> GetFilterItemsPaths();
        string FilterID { get; }
        bool IsFloatingFilter { get; }
        string FilterMetaContext { get; }
    }
}
