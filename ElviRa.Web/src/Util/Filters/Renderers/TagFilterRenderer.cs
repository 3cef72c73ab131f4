using static ElviRa.QueryFilter;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;

namespace ElviRa.Web.Util.Filters.Renderers
{
    /// <summary>
    /// Adds no behaviour of its own; the interface marks it as a tag filter on the client.
    /// </summary>
    public class TagFilterRenderer : BaseRenderer, IClientTagFilterRenderer
    {
        public TagFilterRenderer(IFilterMeta meta, BaseRenderer.Configuration configuration) : base(meta, configuration)
        {
        }

        /// <summary>
        /// The tag filter is drawn on the client only, so there is no server control.
        /// </summary>
        public override IFilterControl CreateControl(IFilterResolver resolver, IScriptSite scriptsite, string changecode)
        {
            return null;
        }
    }
}
