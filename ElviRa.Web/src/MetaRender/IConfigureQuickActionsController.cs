/*
 * Hands out four ConfigureActionsDummy objects: general, status change, apply and cancel, and work
 * item status change.
 */
namespace ElviRa.Web.MetaRender {
    using ElviRa.Web.MetaControllers;

    public interface IConfigureQuickActionsController : IMetaController {
        ConfigureActionsDummy GetConfigureActionsDummy();
        ConfigureActionsDummy GetStatusChangeActionsDummy();
        ConfigureActionsDummy GetApplyCancelActionsDummy();
        ConfigureActionsDummy GetWorkItemStatusChangeActionsDummy();
    }
}
