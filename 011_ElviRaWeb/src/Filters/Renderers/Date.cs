#region Imports


using ElviRa.Web.Controls;

#endregion

namespace ElviRa.Web.Filters.Renderers {
    /// <summary>
    /// Shared base for date renderers; it adds nothing to BaseRenderer.
    /// </summary>
    public abstract class Date : BaseRenderer {
        public Date(IFilterMeta filterMeta, Configuration configuration) : base(filterMeta, configuration) {}
    }
}
