/*
 * Exposes the filter item that an auto-posting entity points to. The injected filter metadata
 * resolves the entity's stored path on each read, so Entity and FilterMeta must both be set before
 * FilterItem is read.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.EntityStorage;
using ElviRa.Meta;

namespace ElviRa.Web.MetaControllers
{
    public class AutoPostingFilterItemController : IAutoPostingFilterItemController, INeedFilterMeta
    {
        private AutoPostingFilterItem _entity;
        private IFilterMeta _filterMeta;
        public IFilterMeta FilterMeta { get { return _filterMeta; } set { _filterMeta = value; } }

        public IFilterItem FilterItem
        {
            get
            {
                // There is no caching: each read repeats the lookup, so a change to FilterMeta
                // shows up on the next read.
                return FilterMeta.GetFilterItem(_entity.FilterItemPath);
            }
        }

        public IEntity Entity { set { _entity = (AutoPostingFilterItem)value; } }
    }
}
