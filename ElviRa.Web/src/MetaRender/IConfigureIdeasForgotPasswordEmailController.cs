/*
 * Supplies the forgot-password email's subject, top and bottom text, a reset flag and the labels
 * for its edit form. Only ForgotPasswordUrlText differs from the confirmation email contract.
 */
using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.MetaRender
{
    public interface IConfigureIdeasForgotPasswordEmailController : IMetaController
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
        string ForgotPasswordUrlText { get; }
        string ClosingLabelText { get; }
    }
}
