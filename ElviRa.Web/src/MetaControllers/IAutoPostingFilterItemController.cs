/*
 * Meta controller that exposes a single filter item.
 */
using ElviRa.Web.Filters;

namespace ElviRa.Web.MetaControllers
{
    public interface IAutoPostingFilterItemController : IMetaController
    {
        IFilterItem FilterItem { get;}
    }
}
