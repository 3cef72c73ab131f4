/*
 * Renders action menus as HTML straight into an HtmlTextWriter. MultiActionMenuRenderer and
 * LoneActionMenuRenderer open an outer div and render the menu's default item as a quick-action
 * link. They then add a chevron arrow link whose data-href names the menu action, and, for
 * statically loaded menus, pass the whole menu to ActionMenuRenderer. ActionMenuRenderer renders
 * each item through the renderer that Endowment supplies for it, so submenus, plain items and
 * separators each reach their own renderer below. The item renderers follow one rule: an invisible
 * item writes nothing, and a disabled one gets the "disabled" class and no link target.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.Mvc;

using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus {
    /// <summary>
    /// The isDynamic flag decides whether the item list is written into the page now or left out,
    /// and which data-href prefix the arrow carries.
    /// </summary>
    public class MultiActionMenuRenderer : IRenderable {
        private readonly MultiActionMenu _menu;
        private readonly bool _isDynamic;
        private readonly ILocalizer _loc;

        private bool IsDynamicallyLoadedMenu {
            get { return _isDynamic; }
        }

        private bool IsStaticallyLoadedMenu {
            get { return !_isDynamic; }
        }

        public MultiActionMenuRenderer( MultiActionMenu menu, bool isDynamic ) {
            _menu = menu;
            _isDynamic = isDynamic;
            // The localizer is resolved from the service locator in the constructor, so the
            // locator must already be configured when this renderer is built.
            _loc = Locator.Resolve<ILocalizer>();
        }

        public void Render( HtmlTextWriter writer ) {
            var baseMenu = new TagBuilder( "div" );
            baseMenu.AddCssClass( "actions" );
            baseMenu.AddCssClass( "multi-action-menu" );
            baseMenu.AddCssClass( "ignore-react-onclickoutside" );
            baseMenu.AddCssClass( _menu.ButtonType.ClassName );

            // The "static" class marks a menu whose items are already present in the markup.
            if( IsStaticallyLoadedMenu )
                baseMenu.AddCssClass( "static" );

            if( _menu.ScriptRoot != null )
                baseMenu.Attributes[ "data-script-root" ] = _menu.ScriptRoot;

            // With only one item there is no arrow (see below), so these tooltips are added only
            // when there is a list to open.
            if( _menu.ItemCount > 1 ) {
                baseMenu.Attributes[ "data-multiselect-enabled-tooltip" ] = _loc.Resolve( "Tooltip'Other Actions..." );
                baseMenu.Attributes[ "data-multiselect-disabled-tooltip" ] = _loc.Resolve( "Tooltip'Action Menu: Select checkboxes to enable" );
            }

            // Only the start tag is written here; the matching end tag is written at the end of
            // Render, so everything rendered in between nests inside this div.
            writer.Write( baseMenu.ToString( TagRenderMode.StartTag ) );

            // The default item must be a MutateableActionItem; the callback passed to
            // ModifyElement adds the quick-action classes to its anchor.
            var defaultItem = _menu.GetDefaultActionItem<MutateableActionItem>();
            defaultItem.ModifyElement( x => {
                x.AddCssClass( "quick-action-text default-action" );
            } );
            Endowment.EndowWith<IRenderable>( defaultItem ).Render( writer );

            // Only display the arrow if there are more than one item available
            if( _menu.ItemCount > 1 ) {
                var arrowLink = new V1Link { Class = "quick-action-arrow" };
                // For MenuAction "X", a dynamic menu gets "menu:X" and a static one gets
                // "staticmenu:X".
                arrowLink.Attributes = new System.Collections.Specialized.StringDictionary {
                    {"data-href", ( IsDynamicallyLoadedMenu ? "menu:" : "staticmenu:" ) + _menu.MenuAction}
                };

                var arrow = new V1Svg(new IconModel("chevron", null, "down-chevron"));
                arrowLink.AddControl( arrow );

                arrowLink.Render( writer );
            }

            //Only render the rest of the menu if it is not dynamically loaded
            if (IsStaticallyLoadedMenu) {
                // A dynamic menu stops after the arrow, so its items are not in the markup.
                new ActionMenuRenderer(_menu).Render(writer);
            }

            writer.Write( baseMenu.ToString( TagRenderMode.EndTag ) );
        }

    }

    public class ActionMenuRenderer : IRenderable {
        private readonly IActionMenu _menu;

        public ActionMenuRenderer( IActionMenu menu ) {
            _menu = menu;
        }

        public virtual void Render( HtmlTextWriter writer ) {
            Render( writer, "" );
        }

        /// <summary>
        /// Subclasses call this overload to add an extra class to the item container, as
        /// SubmenuRenderer does with its scroll class.
        /// </summary>
        protected void Render( HtmlTextWriter writer, string cssClass ) {
            var outerMenu = new TagBuilder( "div" );
            outerMenu.AddCssClass( "action-menu" );
            outerMenu.AddCssClass("ignore-react-onclickoutside");
            outerMenu.AddCssClass( cssClass );

            writer.Write( outerMenu.ToString( TagRenderMode.StartTag ) );

            // Each item is rendered by whichever IRenderable Endowment supplies for its type,
            // which is how nested submenus and separators come out differently.
            foreach( var item in _menu.Items ) {
                Endowment.EndowWith<IRenderable>( item ).Render( writer );
            }

            writer.Write( outerMenu.ToString( TagRenderMode.EndTag ) );
        }
    }

    public class SubmenuRenderer : ActionMenuRenderer {
        private readonly ISubmenu _item;
        private readonly ILocalizer _loc;

        public SubmenuRenderer( ISubmenu item, ILocalizer loc ) : base( item ) {
            _item = item;
            _loc = loc;
        }


        /// <summary>
        /// A disabled submenu still shows its label and arrow icon but writes no nested item list.
        /// With 16 items the nested div gets "action-menu ignore-react-onclickoutside scroll"; with
        /// 15 or fewer the scroll class is empty.
        /// </summary>
        public override void Render( HtmlTextWriter writer ) {
            if( _item.Visible ) {
                var cssClass = _item.Enabled ? "submenu" : "submenu disabled";
                var scrollClass = _item.Items.Count() > 15 ? "scroll" : "";

                writer.Write( "<div" );
                writer.WriteAttribute( "class", cssClass );

                writer.Write( ">" );
                writer.Write( "<span>" );
                // The tag is a localization key; the resolved text is HTML-encoded before it is
                // written.
                writer.WriteEncodedText( _loc.Resolve( _item.Tag ) );
                writer.Write( "</span>" );
                var submenuIndicator = new V1Svg(new IconModel("right-arrow-filled"));
                writer.Write(submenuIndicator.RenderToHtml());
                if( _item.Enabled ) Render( writer, scrollClass );
                writer.Write( "</div>" );
            }
        }

    }

    public class ActionItemRenderer : IRenderable {
        protected readonly IActionItem _item;
        protected readonly ILocalizer _loc;

        public ActionItemRenderer( IActionItem item, ILocalizer loc ) {
            _item = item;
            _loc = loc;
        }

        /// <summary>
        /// Enabled items carry their target in data-href rather than href. ModifyElement runs after
        /// the text is set, so subclasses can add attributes without losing the label.
        /// </summary>
        public virtual void Render( HtmlTextWriter writer ) {
            if( _item.Visible ) {
                var itemElement = new TagBuilder( "a" );

                if( _item.Enabled ) {
                    itemElement.Attributes[ "data-href" ] = _item.Href;
                }
                else {
                    itemElement.AddCssClass( "disabled" );
                }

                itemElement.SetInnerText( _loc.Resolve( _item.Tag ) );

                ModifyElement( itemElement );
                writer.Write( itemElement.ToString() );
            }
        }

        public virtual void ModifyElement( TagBuilder element ) { }
    }

    public class ConfiguredActionItemRenderer : ActionItemRenderer {
        private readonly IConfiguredActionItem _configuredItem;

        public ConfiguredActionItemRenderer( IConfiguredActionItem configuredItem, ILocalizer loc ) : base( configuredItem, loc ) {
            _configuredItem = configuredItem;
        }

        public override void ModifyElement( TagBuilder element ) {
            // The item's config is serialized to JSON and stored in data-config, and the tag
            // builder encodes it as an attribute value.
            element.Attributes[ "data-config" ] = _configuredItem.Config.ToJsonString();
        }
    }

    public class MutateableActionItemRenderer : IRenderable {
        private readonly MutateableActionItem _item;
        private readonly ILocalizer _loc;

        public MutateableActionItemRenderer( MutateableActionItem item, ILocalizer loc ) {
            _item = item;
            _loc = loc;
        }

        /// <summary>
        /// Unlike ActionItemRenderer, this writes a real href. The transforms run before the inner
        /// text is set, and DoNotLocalize makes it write the raw tag instead of looking it up.
        /// </summary>
        public void Render( HtmlTextWriter writer ) {
            if( !_item.Visible )
                return;

            var itemElement = new TagBuilder( "a" );

            if( _item.Enabled ) {
                itemElement.Attributes[ "href" ] = _item.Href;
            }
            else {
                itemElement.AddCssClass( "disabled" );
            }

            foreach( var transform in _item.Transforms )
                transform( itemElement );

            itemElement.SetInnerText( _item.DoNotLocalize ? _item.Tag : _loc.Resolve( _item.Tag ) );

            writer.Write( itemElement.ToString() );
        }
    }

    public class SeparatorRenderer : IRenderable {

        public SeparatorRenderer( Separator separator ) { }

        /// <summary>
        /// Every separator renders as the same hr element.
        /// </summary>
        public void Render( HtmlTextWriter writer ) {
            writer.Write( "<hr/>" );
        }
    }

    public class StandaloneActionItemRenderer : ConfiguredActionItemRenderer {

        public StandaloneActionItemRenderer( IConfiguredActionItem item, ILocalizer loc ) : base( item, loc ) { }

        /// <summary>
        /// Wraps the configured item's anchor, or nothing if the item is invisible, in an
        /// asset-actions div.
        /// </summary>
        public override void Render( HtmlTextWriter writer ) {
            var wrappingDiv = new TagBuilder("div");
            wrappingDiv.AddCssClass("asset-actions");

            writer.Write(wrappingDiv.ToString(TagRenderMode.StartTag));

            base.Render(writer);

            writer.Write(wrappingDiv.ToString(TagRenderMode.EndTag));
        }
    }

    public class LoneActionMenuRenderer : IRenderable {
        private readonly ActionMenu _menu;
        private readonly ILocalizer _loc;

        public LoneActionMenuRenderer( ActionMenu menu ) {
            _menu = menu;
            _loc = Locator.Resolve<ILocalizer>();
        }

        /// <summary>
        /// Always treated as a static menu: the arrow and the full item list are written whatever
        /// the item count.
        /// </summary>
        public void Render( HtmlTextWriter writer ) {
            var baseMenu = new TagBuilder( "div" );
            baseMenu.AddCssClass( "title-action-menu actions static inline-btn standard-btn basic-alt-btn" );

            if( _menu.ScriptRoot != null ) {
                baseMenu.Attributes[ "data-script-root" ] = _menu.ScriptRoot;
            }

            writer.Write( baseMenu.ToString( TagRenderMode.StartTag ) );

            var defaultItem = _menu.GetDefaultActionItem<MutateableActionItem>();
            defaultItem.ModifyElement( x => {
                x.AddCssClass( "quick-action-text default-action" );
            } );
            Endowment.EndowWith<IRenderable>( defaultItem ).Render( writer );

            var arrow = new V1Svg(new IconModel("chevron", null, "down-chevron"));
            var arrowLink = new V1Link( "quick-action-arrow" ) {
                Attributes = new System.Collections.Specialized.StringDictionary {
                    { "data-href", "staticmenu:" + _menu.MenuAction }
                }
            };
            arrowLink.AddControl( arrow );
            arrowLink.Render( writer );

            new ActionMenuRenderer( _menu ).Render( writer );

            writer.Write( baseMenu.ToString( TagRenderMode.EndTag ) );
        }

    }
}
