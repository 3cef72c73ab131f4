/*
 * Supplies the confirmation email's subject, top and bottom text, a reset flag and the labels for
 * its edit form. It mirrors the forgot-password email contract but shares no base with it, so a
 * change must be made in both.
 */
using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.MetaRender
{
    public interface IConfigureIdeasConfirmationEmailController : IMetaController
    {
        string Subject { get; }
        string Top { get; }
        string Bottom { get; }
        bool IsResetButtonEnabled { get; }

        string LegendText { get; }
        string ResetButtonText { get; }
        string SaveButtonText { get; }
        string SubjectLabelText { get; }
        string IntroductionPrefixText { get; }
        string IntroductionLabelText { get; }
        string ConfirmationUrlText { get; }
        string ClosingLabelText { get; }
    }
}
