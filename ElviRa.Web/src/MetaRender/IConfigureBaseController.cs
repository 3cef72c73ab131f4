/*
 * Base configuration contract whose one member, NumberFormatterMessage, is inherited by the
 * Innovations and SMTP controllers.
 */
namespace ElviRa.Web.MetaRender {
    using ElviRa.Web.MetaControllers;

    public interface IConfigureBaseController : IMetaController {
        string NumberFormatterMessage {get;}
    }
}
