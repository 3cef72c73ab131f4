/*
 * Builds the client configuration for the modal that adds an attachment. It combines a localized
 * title, the resolved MVC add URL and the owning asset's token with four buttons whose handler
 * names point at client scripts. The localizer and URL resolver come through the constructor and
 * are reused on every build.
 */
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
namespace ElviRa.Web.Gadgets
{
    public class AttachmentModalConfiguration
    {
        /// <summary>
        /// Used only to resolve the modal title.
        /// </summary>
        private readonly ILocalizer _localizer;
        private readonly IUrlResolver _url;

        public AttachmentModalConfiguration(ILocalizer localizer, IUrlResolver url)
        {
            _localizer = localizer;
            _url = url;
        }

        /// <summary>
        /// Returns an anonymous object meant for serialising into the modal's client configuration;
        /// the request section gives the add URL and the owning asset's token.
        /// </summary>
        public object ModalConfigBuilder(Oid assetContext)
        {

            // Only the title goes through the localizer here. The button texts stay as keys, and
            // only Save and New and Cancel carry a key value.
            return
                new {
                    title = _localizer.Resolve("Title'Attachment"),
                    position = "CenterScreen",
                    cssClass = "add-child-test",
                    request = new {
                            url = _url.MvcAction("Add", "Attachment", null),
                            oid = assetContext.Token
                        },
                    buttons = new object[] {
                        new { text = "Link'Save", handler = "V1Next.Gadgets.AttachmentHandler.SaveAndRefresh", className = ButtonClass.ButtonType.confirm.ClassName },
                        new { text = "Link'Save and New", handler = "V1Next.Gadgets.AttachmentHandler.SaveAndNew", key = 13, className = ButtonClass.ButtonType.confirm.ClassName },
                        new { text = "Link'Save and View", handler = "V1Next.Gadgets.AttachmentHandler.SaveAndView", className = ButtonClass.ButtonType.confirm.ClassName },
                        new { text = "Link'Cancel", handler = "V1.Gadgets.Detail.CancelModal", key = 27, className = ButtonClass.ButtonType.cancel.ClassName }
                    }
                };
        }

     

    }

   
}
