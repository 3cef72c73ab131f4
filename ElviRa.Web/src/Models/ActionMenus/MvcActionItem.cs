/*
 * Base for menu items that point at an MVC controller action. At construction it resolves an
 * IUrlHelper from the service locator, builds the action's URL and stores it in the element's
 * data-url attribute. Derived items can add modal settings through write-only properties that each
 * set one data attribute.
 */
using System.Diagnostics.CodeAnalysis;
using System.Web.Mvc;
using ElviRa.Web.Controls;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Models.ActionMenus
{
    public abstract class MvcActionItem : SchemedActionItem
    {
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        protected MvcActionItem(string scheme, string controller, string action, string path = "")
            : base(scheme, path)
        {
            // The URL is computed once, here, so it reflects the routes in effect when the item is
            // built.
            var url = ServiceLocator.Locator.Resolve<IUrlHelper>().Action(action, controller);
            ModifyElement(x => x.Attributes["data-url"] = url);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        protected MvcActionItem(string scheme, string controller, string action, object routeValues, string path = "")
            : base(scheme, path)
        {
            // Same as the other constructor, except that the route values are included in the
            // generated URL.
            var url = ServiceLocator.Locator.Resolve<IUrlHelper>().Action(action, controller, routeValues);
            ModifyElement(x => x.Attributes["data-url"] = url);
        }

        protected bool ModalLocked
        {
            // The value is written with bool.ToString, so the attribute holds "True" or "False".
            set { ModifyElement(x => x.Attributes["data-modal-locked"] = value.ToString()); }
        }

        protected string ModalPopupTitle
        {
            set { ModifyElement(x => x.Attributes["data-modal-popup-title"] = value); }
        }

        protected string ModalDialogClass
        {
            set { ModifyElement(x => x.Attributes["data-modal-dialog-class"] = value); }
        }
    }
}
