/*
 * Supplies every value and label for the mail server settings form. Each setting such as HostName
 * has a matching text property such as HostNameText, and the validation messages and address
 * pattern sit beside them. NumberFormatterMessage comes from IConfigureBaseController.
 */
using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.MetaRender
{
    public interface IConfigureSMTPController : IConfigureBaseController
    {
        bool IsEnabled { get; }
        string HostName { get; }
        /// <summary>
        /// An int, unlike the other settings, with HostPortRequiredText as its matching message.
        /// </summary>
        int HostPort { get; }
        string UserName { get; }
        string UserPassword { get; }
        bool Secure { get; }
        string FromName { get; }
        string FromAddress { get; }

        string IsEnabledText { get; }
        string HostNameText { get; }
        string HostPortText { get; }
        string UserNameText { get; }
        string UserPasswordText { get; }
        string SecureText { get; }
        string FromNameText { get; }
        string FromAddressText { get; }

        string SubmitText { get; }
        string CancelText { get; }
        string HostPortRequiredText { get; }
        string FromNameRequiredText { get; }
        string FromAddressRequiredText { get; }
        string FromAddressRegEx { get; }
        string FromAddressRegExText { get; }
        bool IsHosted { get; }
        string TestButtonText { get; }
        string TestToText { get; }
        string PasswordCompareText { get;}
        string AlwaysSendFromSystemText { get; }
        bool AlwaysSendFromSystem { get; }
    }
}
