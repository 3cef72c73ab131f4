/*
 * Supplies the texts for the security settings form and whether the initial status is still
 * pending.
 */
using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.MetaRender
{
    public interface IConfigureIdeasSecurityController : IMetaController
    {
        string SaveButtonText { get; }
        string LegendText { get; }
        bool IsPendingInitialStatus { get; }
        string InitialStatusText { get; }
        string OptionalHeading { get; }
        string NoteText { get; }
    }
}
