using ElviRa.Web.Controls;

namespace ElviRa.Web.Filters {
    /// <summary>
    /// This displays a "handle" to a resolver; different classes implement this depending
    /// upon how it is to be represented in the user interface.  When these controls are constructed
    /// they are passed the IResolver that they are to display.  Their job is simply to display the value
    /// tracked by the IResolver and, if the user changes that value, to set it in the IResolver.
    /// </summary>
    public interface IFilterControl : IRenderable {
        /// <summary>
        /// IRenderable to be used as a html Label in an IFilterControl.
        /// </summary>
        IRenderable Label { get; set; }
        /// <summary>
        /// IRenderable to be returned as the bulk of the item within the filter IFilterControl.
        /// </summary>
        IRenderable Input { get; set; }
    }
}
