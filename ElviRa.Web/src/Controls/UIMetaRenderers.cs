/*
 * Turns menu option models into HTML for navigation menus, as HtmlHelper extensions. Each public
 * helper builds inner HTML from an icon partial, a caption span, an avatar image or extra markup.
 * It joins its base CSS class with the caller's class and hands both to a CreateMenuButton
 * overload, which chooses the wrapper element. Links go through CreateLink, where the option's
 * display mode decides between an anchor and a modal-opening button with data attributes. Script
 * registration, localization and help URLs come from services resolved through Locator at call
 * time.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using System;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Controls
{
    public static class UIMetaRenderers
    {
        /// <summary>
        /// Base classes are joined with the caller's class by string.Join, which treats null as
        /// empty, so a null cssClass gives "menu-button icon-button " with a trailing space.
        /// </summary>
        public const string IconButtonClass = "menu-button icon-button";
        public const string IconCaptionButtonClass = "menu-button icon-caption-button";
        public const string CaptionButtonClass = "menu-button caption-button";
        public const string MenuItemClass = "menu-item";
        public const string RichMenuItemClass = "rich-menu-item";
        public const string HelpMenuItemClass = "help-menu-item";
        public const string TourButtonClass = "tour-button";

        public static MvcHtmlString MenuIconButton(this HtmlHelper helper, MenuOption option, string cssClass = null, MvcHtmlString extraInnerHtml = null)
        {
            var iconMarkup = CreateIcon(helper, option);

            // A null extraInnerHtml concatenates as an empty string, so the inner HTML is then
            // just the icon markup.
            return CreateMenuButton(helper, option, string.Join(" ", IconButtonClass, cssClass), iconMarkup.ToString() + extraInnerHtml);
        }

        public static MvcHtmlString MenuIconButton(this HtmlHelper helper, ColumnedMenuOption option, string cssClass = null, MvcHtmlString extraInnerHtml = null)
        {
            var iconMarkup = CreateIcon(helper, option);

            return CreateMenuButton(helper, option, string.Join(" ", IconButtonClass, cssClass), iconMarkup.ToString() + extraInnerHtml);
        }

        public static MvcHtmlString MenuIconCaptionButton(this HtmlHelper helper, MenuOption option, string cssClass = null, MvcHtmlString extraInnerHtml = null, string secondaryCaption = null)
        {
            var iconMarkup = CreateIcon(helper, option);
            var captionMarkup = CreateCaption(option, secondaryCaption);

            return CreateMenuButton(helper, option, string.Join(" ", IconCaptionButtonClass, cssClass), iconMarkup.ToString() + captionMarkup + extraInnerHtml);
        }

        /// <summary>
        /// Unlike the MenuOption overload, this one forwards an icon class to the icon partial.
        /// </summary>
        public static MvcHtmlString MenuIconCaptionButton(this HtmlHelper helper, ColumnedMenuOption option, string cssClass = null, MvcHtmlString extraInnerHtml = null, string secondaryCaption = null, string iconCssClass = null)
        {
            var iconMarkup = CreateIcon(helper, option, iconCssClass);
            var captionMarkup = CreateCaption(option, secondaryCaption);

            return CreateMenuButton(helper, option, string.Join(" ", IconCaptionButtonClass, cssClass), iconMarkup.ToString() + captionMarkup + extraInnerHtml);
        }

        public static MvcHtmlString MenuCaptionButton(this HtmlHelper helper, MenuOption option, string cssClass = null, MvcHtmlString extraInnerHtml = null)
        {
            var captionMarkup = CreateCaption(option);

            return CreateMenuButton(helper, option, string.Join(" ", CaptionButtonClass, cssClass), captionMarkup.ToString() + extraInnerHtml);
        }

        public static MvcHtmlString MenuCaptionButton(this HtmlHelper helper, ColumnedMenuOption option, string cssClass = null,
            MvcHtmlString extraInnerHtml = null)
        {
            var captionMarkup = CreateCaption(option);

            return CreateMenuButton(helper, option, string.Join(" ", CaptionButtonClass, cssClass), captionMarkup.ToString() + extraInnerHtml);
        }

        /// <summary>
        /// Avatar buttons reuse the icon button class, with an img tag in place of the icon
        /// partial.
        /// </summary>
        public static MvcHtmlString MenuAvatarButton(this HtmlHelper helper, AvatarMenuOption option, string cssClass = null, MvcHtmlString extraInnerHtml = null)
        {
            var avatarMarkup = CreateAvatar(option);

            return CreateMenuButton(helper, option, string.Join(" ", IconButtonClass, cssClass), avatarMarkup.ToString() + extraInnerHtml);
        }

        /// <summary>
        /// Builds a checkbox and a label tied to it by a fresh unique id, so clicking the label
        /// toggles the checkbox. The display mode is applied to the input, not the label, so a
        /// modal option puts its classes and data attributes on the checkbox. The label gets the
        /// joined class and the option's encoded text.
        /// </summary>
        public static MvcHtmlString MenuTourButton(this HtmlHelper helper, MenuOption option, string cssClass = null, MvcHtmlString extraInnerHtml = null)
        {
            var id = Gadgets.Gadget.UniqueID();
            var fullClass = string.Join(" ", TourButtonClass, cssClass);

            var input = new TagBuilder("input");
            input.Attributes["type"] = "checkbox";
            input.Attributes["id"] = id;
            ApplyDisplayMode(input, option, fullClass);

            var label = new TagBuilder("label");
            label.Attributes["for"] = id;
            label.Attributes["title"] = option.Description;
            label.SetInnerText(option.Text);
            label.AddCssClass(fullClass);

            return MvcHtmlString.Create(input.ToString() + label);
        }

        public static MvcHtmlString DrawerIconButton(this HtmlHelper helper, SidebarMenuOption option, string cssClass = null, MvcHtmlString extraInnerHtml = null)
        {
            // These attributes are written into the option itself before branching, so they reach
            // any later path that renders option.Attributes.
            option.Attributes["title"] = option.Text;
            option.Attributes["data-trackingid"] = option.ID;

            if (option.SidebarDisplayMode != SidebarDisplayMode.Drawer)
            {
                return MenuIconButton(helper, option, cssClass);
            }

            var iconMarkup = CreateIcon(helper, option);

            return CreateDrawerIconButton(helper, option, string.Join(" ", IconButtonClass, cssClass), iconMarkup.ToString() + extraInnerHtml);
        }

        /// <summary>
        /// Chooses the wrapper by precedence. An option with sub-options becomes a button followed
        /// by the "_meganav" partial rendered with the option, even if it also has a Url. Otherwise
        /// a Url gives a link or modal button from CreateLink. Otherwise a plain span carries the
        /// class and inner HTML.
        /// </summary>
        private static MvcHtmlString CreateMenuButton(HtmlHelper helper, MenuOption option, string cssClass, string innerHtml)
        {

            string content;
            if (option.HasOptions)
            {
                var button = helper.Button(cssClass, innerHtml, option.Attributes);
                var menu = helper.Partial("_meganav", option);

                content = button.ToString() + menu;
            }
            else if (option.Url != null)
            {
                var tag = CreateLink(option, cssClass);
                tag.InnerHtml = innerHtml;

                content = tag.ToString();
            }
            else
            {
                var tag = new TagBuilder("span");
                if (cssClass != null)
                {
                    tag.AddCssClass(cssClass);
                }
                tag.InnerHtml = innerHtml;
                content = tag.ToString();
            }

            return MvcHtmlString.Create(content);
        }

        private static MvcHtmlString CreateDrawerIconButton(HtmlHelper helper, IMenuOption option, string cssClass, string innerHtml)
        {
            // The lowercased ID serves both as an extra CSS class on the button and as the key for
            // the registered script, whose # placeholders receive that id and the option's Url.
            var id = option.ID.ToLowerInvariant();
            var button = helper.Button(string.Join(" ", cssClass, id), innerHtml, option.Attributes);

            var siteService = Locator.Resolve<IScriptSite>();
            siteService.RegisterOneTimeScript(id, "V1Next.entryPoints.SidebarButton(#,#)",
                id, option.Url);

            return MvcHtmlString.Create(button.ToString());
        }

        /// <summary>
        /// Columned options always get the "_meganav-columned" partial appended after the trigger.
        /// The trigger is a link when a Url is set and a button otherwise. Unlike the MenuOption
        /// overload, there is no span case and no modal handling.
        /// </summary>
        private static MvcHtmlString CreateMenuButton(HtmlHelper helper, ColumnedMenuOption option, string cssClass, string innerHtml)
        {
            var menu = helper.Partial("_meganav-columned", option);

            string content;
            if (option.Url != null)
            {
                var tag = CreateLink(option, cssClass);
                tag.InnerHtml = innerHtml;
                content = tag.ToString();
            }
            else
            {
                var button = helper.Button(cssClass, innerHtml, option.Attributes);
                content = button.ToString();
            }

            content += menu;
            return MvcHtmlString.Create(content);
        }

        public static MvcHtmlString MenuOptionLink(this HtmlHelper helper, MenuOption option, string cssClass = null)
        {
            var tag = CreateLink(option, string.Join(" ", MenuItemClass, cssClass));
            // SetInnerText HTML-encodes the option text, so markup in it shows as literal text.
            tag.SetInnerText(option.Text);

            return MvcHtmlString.Create(tag.ToString());
        }

        /// <summary>
        /// Renders a link whose body is an icon container followed by a title and an optional
        /// description. An AvatarMenuOption shows its avatar image; any other option shows its icon
        /// partial.
        /// </summary>
        public static MvcHtmlString MenuOptionRichLink(this HtmlHelper helper, MenuOption option, string cssClass = null)
        {
            var avatarMenuOption = option as AvatarMenuOption;
            var hasAvatar = avatarMenuOption != null;
            var icon = hasAvatar ? CreateAvatar(avatarMenuOption) : CreateIcon(helper, option);

            var tag = CreateLink(option, string.Join(" ", RichMenuItemClass, cssClass));
            var iconMarkup = CreateIconContainer(icon.ToString());
            var content = CreateRichLinkContent(option.Text, option.Description);
            tag.InnerHtml = iconMarkup.ToString() + content;

            return MvcHtmlString.Create(tag.ToString());
        }

        public static MvcHtmlString MenuOptionHelpIcon(this HtmlHelper helper, string topic, string cssClass = null, string iconCssClass = null)
        {
            var localizer = Locator.Resolve<ILocalizer>();

            var tag = CreateHelpLink(topic, string.Join(" ", HelpMenuItemClass, cssClass));
            // The localized title goes on the anchor as a tooltip, while the icon's own title is
            // the localized "Help" string.
            tag.Attributes["title"] = localizer.Resolve("MegaNav'Help'Title");
            var iconContainer = CreateIconContainer(CreateIcon(helper, "help", localizer.Resolve("Help"), iconCssClass).ToString());
            tag.InnerHtml = iconContainer.ToString();

            return MvcHtmlString.Create(tag.ToString());
        }

        public static MvcHtmlString MenuOptionHelpIconCaption(this HtmlHelper helper, string topic, string cssClass = null, string iconCssClass = null)
        {
            var localizer = Locator.Resolve<ILocalizer>();

            // Combines the rich-item and help classes so this renders like a rich link, with a
            // localized title and description next to the help icon.
            var tag = CreateHelpLink(topic, string.Join(" ", RichMenuItemClass, HelpMenuItemClass, cssClass));
            var iconContainer = CreateIconContainer(CreateIcon(helper, "help", localizer.Resolve("Help"), iconCssClass).ToString());
            var content = CreateRichLinkContent(localizer.Resolve("MegaNav'Help'Title"), localizer.Resolve("MegaNav'Help'Description"));
            tag.InnerHtml = iconContainer + content.ToString();

            return MvcHtmlString.Create(tag.ToString());
        }

        /// <summary>
        /// Help links always open in a new browsing context via target _blank, with the href
        /// supplied by the help path service for the topic.
        /// </summary>
        private static TagBuilder CreateHelpLink(string topic, string cssClass)
        {
            var pathService = Locator.Resolve<IHelpPathService>();

            var tag = new TagBuilder("a");
            tag.Attributes["href"] = pathService.HelpUrl(topic);
            tag.Attributes["target"] = "_blank";
            tag.AddCssClass(cssClass);
            return tag;
        }

        private static MvcHtmlString CreateCaption(IMenuOption option, string secondaryCaption = null)
        {
            var caption = new TagBuilder("span");
            caption.AddCssClass("caption");
            caption.SetInnerText(option.Text);

            // The secondary caption is exposed only as a data attribute, not as visible text.
            if (secondaryCaption != null)
            {
                caption.Attributes["data-secondary-caption"] = secondaryCaption;
            }

            return MvcHtmlString.Create(caption.ToString());
        }

        private static TagBuilder CreateIconContainer(string innerHtml)
        {
            var iconContainer = new TagBuilder("span")
            {
                InnerHtml = innerHtml
            };
            iconContainer.AddCssClass("icon-container");

            return iconContainer;
        }

        private static MvcHtmlString CreateIcon(HtmlHelper helper, IMenuOption option, string className = null)
        {
            return CreateIcon(helper, option.IconName, option.Text, className);
        }

        /// <summary>
        /// All icons go through the "_icon" partial view, which receives the icon name, the title
        /// and an optional class in an IconModel.
        /// </summary>
        private static MvcHtmlString CreateIcon(HtmlHelper helper, string id, string title, string className)
        {
            return helper.Partial("_icon", new IconModel(id, title, className));
        }

        private static MvcHtmlString CreateAvatar(AvatarMenuOption option)
        {
            var img = new TagBuilder("img");
            img.AddCssClass("avatar");
            // AvatarMarkup is used directly as the image source, and the tag is rendered
            // self-closing.
            img.Attributes["src"] = option.AvatarMarkup;
            return MvcHtmlString.Create(img.ToString(TagRenderMode.SelfClosing));
        }

        /// <summary>
        /// Modal options become a bare button, so they get neither an href nor option.Attributes
        /// and rely on ApplyDisplayMode for classes and data-href. Every other mode becomes an
        /// anchor, which ApplyDisplayMode then changes only for NewWindow.
        /// </summary>
        private static TagBuilder CreateLink(MenuOption option, string cssClass)
        {
            var tag = option.DisplayMode == DisplayMode.Modal ?
                new TagBuilder("button") :
                InternalCreateLink(option, cssClass);

            ApplyDisplayMode(tag, option, cssClass);

            return tag;
        }

        private static void ApplyDisplayMode(TagBuilder builder, MenuOption option, string cssClass)
        {
            // Any display mode other than the three handled here throws
            // ArgumentOutOfRangeException, so a new enum value must be added here before it can be
            // rendered.
            switch (option.DisplayMode)
            {
                case DisplayMode.CurrentWindow:
                    // NOtHING
                    break;
                case DisplayMode.NewWindow:
                    builder.Attributes["target"] = "_blank";
                    break;
                case DisplayMode.Modal:
                    if (cssClass != null)
                    {
                        builder.AddCssClass(cssClass);
                    }
                    if (option.CssClass != null)
                    {
                        builder.AddCssClass(option.CssClass);
                    }

                    builder.Attributes["data-href"] = option.Url;
                    builder.Attributes["data-reactModal"] = "true";
                    builder.Attributes["data-showClose"] = "true";
                    builder.Attributes["data-modalTitle"] = option.Text;
                    // The option ID is used both as the modal's class and as its id, and the
                    // option Text becomes the modal title.
                    builder.Attributes["data-modalClass"] = option.ID;
                    builder.Attributes["data-modalId"] = option.ID;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Columned options skip display-mode handling and always produce an anchor.
        /// </summary>
        private static TagBuilder CreateLink(ColumnedMenuOption option, string cssClass)
        {
            return InternalCreateLink(option, cssClass);
        }

        /// <summary>
        /// Attributes set here win over option.Attributes, because MergeAttributes without the
        /// replace flag keeps existing keys; an href or class in the option's bag is therefore
        /// ignored. AddCssClass puts each new class in front, so option.CssClass ends up before
        /// cssClass.
        /// </summary>
        private static TagBuilder InternalCreateLink(IMenuOption option, string cssClass)
        {
            var tag = new TagBuilder("a");
            tag.Attributes["href"] = option.Url;
            if (cssClass != null)
            {
                tag.AddCssClass(cssClass);
            }
            if (option.CssClass != null)
            {
                tag.AddCssClass(option.CssClass);
            }
            tag.MergeAttributes(option.Attributes);
            return tag;
        }

        private static TagBuilder CreateRichLinkContent(string title, string description)
        {
            var content = new TagBuilder("span");
            content.AddCssClass("content");

            var titleSpan = new TagBuilder("span");
            titleSpan.AddCssClass("title");
            titleSpan.SetInnerText(title);

            content.InnerHtml = titleSpan.ToString();

            // The description span is added only for a non-null description, and SetInnerText
            // HTML-encodes both texts.
            if (description != null)
            {
                var descriptionSpan = new TagBuilder("span");
                descriptionSpan.AddCssClass("description");
                descriptionSpan.SetInnerText(description);

                content.InnerHtml += descriptionSpan.ToString();
            }
            return content;
        }
    }
}
