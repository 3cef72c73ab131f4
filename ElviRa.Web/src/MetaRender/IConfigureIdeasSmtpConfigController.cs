/*
 * Supplies the sender name, notification switch, reset state and labels for a smaller mail
 * settings form; it inherits nothing from IConfigureSMTPController.
 */
using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.MetaRender
{
    public interface IConfigureIdeasSmtpConfigController : IMetaController
    {
        string FromName { get; }
        bool IsResetEnabled { get; }
        string ResetButtonText { get; }
        string SaveButtonText { get; }

        string FromNameLabelText { get; }
        string LegendText { get; }
        string EnableNotificationText { get; }
        bool NotificationsEnabled { get;  }
    }
}
