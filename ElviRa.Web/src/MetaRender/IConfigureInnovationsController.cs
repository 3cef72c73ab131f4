/*
 * Supplies the values and labels for the Innovations settings form, plus the number formatter
 * message inherited from IConfigureBaseController.
 */
namespace ElviRa.Web.MetaRender {
    using ElviRa.Web.MetaControllers;

    public interface IConfigureInnovationsController : IConfigureBaseController {
        string IsEnabledText { get; }

        bool InnovationsIsEnabled { get; }

        string UrlLabel { get; }
        string Url { get; }

        string Secret { get; }

        /// <summary>
        /// The pattern is held as a plain string and paired with UrlRegExText, the text shown with
        /// it.
        /// </summary>
        string UrlRegEx { get; }
        string UrlRegExText { get; }
        string SecretLabel { get; }

        string SubmitText { get; }
        string CancelText { get; }
        string TestButtonText { get; }

        string PasswordCompareText { get;}
        string PasswordRequiredText { get;}
    }
}
