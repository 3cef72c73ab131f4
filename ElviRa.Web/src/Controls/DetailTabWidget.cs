/*
 * Builds a tabbed detail view from its profile. The "Items" children become tabs, and the content
 * area shows the widgets named by the selected item's value. When the "Selected" setting starts
 * with '$', it names a Link asset instead: the link is remembered in per-user settings, and if its
 * URL can be framed, the URL is shown in an iframe. InternalCreateChildControls builds the content
 * first, because that step decides the selected profile that BuildTabs then marks, and clears
 * "Selected" afterwards. Links flagged OnMenu for the context asset are added as one more tab with
 * a dropdown. The UI factory and user entity space must be injected before the user settings are
 * read.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElviRa.EntityStorage;
using ElviRa.Localization;
using ElviRa.Profile;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Predicates;
using Predicate = ElviRa.Web.Predicates.Predicate;

namespace ElviRa.Web.Controls
{
    public class DetailTabWidget : Widget, INeedUIFactory, INeedUserEntitySpace
    {
        private IUIFactory _UIFactory;
        private IEntitySpace _UserEntitySpace;
        /// <summary>
        /// Tab strip built by BuildTabs and drawn by RenderChildren inside a "TopTable" div; it is
        /// null until InternalCreateChildControls has run.
        /// </summary>
        private V1Div MainDiv;
        /// <summary>
        /// Holds the selected tab's content; AddContainedControl appends to it with spacers between
        /// entries.
        /// </summary>
        protected V1Container ContentDiv;

        public IUIFactory UIFactory
        {
            set { _UIFactory = value; }
        }

        public IEntitySpace UserEntitySpace
        {
            set { _UserEntitySpace = value; }
        }

        protected override void InternalCreateChildControls()
        {
            // Must exist before BuildContent runs, because AddContainedControl adds to it.
            ContentDiv = new V1Container();

            ChildEnumeratingProfile children = new ChildEnumeratingProfile(Config["Items"]);
            string selectedvalue = Config["Selected"].Value;

            IProfile selectedProfile;
            // selectedProfile stays null when a link is shown in an iframe, so BuildTabs then
            // marks none of the item tabs as selected.
            BuildContent(selectedvalue, children, out selectedProfile);

            BuildTabs(children, selectedProfile, selectedvalue);

            base.InternalCreateChildControls();
            // Cleared only after both builders have read it, so later reads of this config see no
            // selection.
            Config["Selected"].Value = null;
        }

        private void StoreLastVisitedLink(string value)
        {
            // The stored value is "$" followed by an Oid token; Remove(0, 1) drops the '$' before
            // parsing.
            UserSettings.LastVisitedLink = Oid.FromToken(value.Remove(0, 1), Meta);
        }

        private Oid GetLastVisitedLink()
        {
            return UserSettings.LastVisitedLink;
        }

        private UserSettingsCustomization UserSettings
        {
            get
            {
                // Creates the settings entity on first use via GetCustomization, so this needs
                // both injected dependencies to be set.
                return GetCustomization<UserSettingsCustomization>(_UIFactory.UserSettingsCustomizationId);
            }
        }

        private string ClassTag
        {
            get
            {
                // Falls back to an empty string, so names built from it, such as ClassTag +
                // "TabDiv", become plain "TabDiv".
                string classTag = string.Empty;
                string returnval = Config["ClassTag"].Value;
                if (returnval != null)
                    classTag = returnval;
                return classTag;
            }
        }

        private EType GetCustomization<EType>(string id) where EType : IEntity
        {
            // Returns a new entity with the given id when none exists yet, otherwise the existing
            // one.
            if (!_UserEntitySpace.Exists<EType>(id))
            {
                return _UserEntitySpace.New<EType>(id);
            }
            return _UserEntitySpace.Get<EType>(id);
        }

        protected void BuildContent(string selectedvalue, ChildEnumeratingProfile children, out IProfile selectedProfile)
        {
            string selectedUrl = null;
            selectedProfile = null;
            // A leading '$' marks a link selection rather than the name of an Items child.
            if (selectedvalue != null && selectedvalue[0] == '$')
            {
                // The link is remembered before its URL is checked, so even a link that cannot be
                // framed is stored. In that case control falls through to the normal item
                // selection.
                StoreLastVisitedLink(selectedvalue);
                selectedUrl = GetLinkURL(selectedvalue);
            }
            if (!string.IsNullOrEmpty(selectedUrl) && IsFrameableUrl(selectedUrl))
            {
                ((IBasePage)base.Page).PageTitle = Global.Loc.Resolve("Link'Details");
                // The iframe fills the content area, and the container class is switched for link
                // content. Returning early skips item selection.
                WebControl control = new WebControl(HtmlTextWriterTag.Iframe);
                control.Attributes.Add("src", selectedUrl);
                control.Attributes.Add("width", "100%");
                control.Attributes.Add("height", "100%");
                AddContainedControl(control);
                ContentDiv.Class = "DetailLinkTabContainer";
                return;
            }

            selectedProfile = GetSelectedProfile(children, selectedvalue);
            BuildContainedControl(selectedProfile);
        }

        /// <summary>
        /// Absolute URIs pass only for http or https. For a relative string, a colon before any
        /// '/', '?' or '#' is taken as a scheme and the string is rejected. For example, "docs/x:y"
        /// has its separator at 4 and colon at 6, so it passes, and a string with no colon passes
        /// too.
        /// </summary>
        private static bool IsFrameableUrl(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out uri)) return false;
            if (uri.IsAbsoluteUri)
                return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
            int colon = url.IndexOf(':');
            int separator = url.IndexOfAny(new char[] { '/', '?', '#' });
            return colon < 0 || (separator >= 0 && separator < colon);
        }

        private static bool IsSelectedLink(Oid lastVisitedOid, Oid possibleOid, int counter)
        {
            // With no remembered link, the first result (counter 0) is chosen; otherwise the Oids
            // must match.
            if(lastVisitedOid == null || lastVisitedOid.IsNull)
            {
                return counter == 0;
            }
            return lastVisitedOid == possibleOid;
        }

        protected void AddLinksToTab(ICompositeRenderable bodyRow, string selectedvalue)
        {
            // ShowLinks holds an asset type token, and links are added only when the context asset
            // is of that type.
            string showLinks = Config["ShowLinks"].Value;
            if (showLinks == null) return;
            if (ContextAsset == null) return;
            if (ContextAsset.AssetType.Token != showLinks) return;

            // Each link overwrites the "tabmenu" parameter on this one URL object, so
            // url.ToString() must be read inside each loop pass.
            V1Url url = new V1Url(Page.Request.Url);

            IAssetType s_Link = Services.Meta.GetAssetType("Link");

            AttributeSelection linkBasicSelect = new AttributeSelection();
            if (s_Link.NameAttribute != null) linkBasicSelect.Add(s_Link.NameAttribute);
            if (s_Link.ShortNameAttribute != null) linkBasicSelect.Add(s_Link.ShortNameAttribute);

            // Finds Link assets flagged OnMenu in the context asset's scope, loading only their
            // name and short name for display.
            IQuery2 linkfinder = new Query2(s_Link);
            linkfinder.Selection = linkBasicSelect;
            if (ContextAsset != null)
            {
                linkfinder.Context.Include(ContextAsset.Oid.AssetType, ContextAsset.Oid);
            }
            linkfinder.Filter.FromToken("Link.OnMenu,=,true", Meta);

            QueryResult result;
            result = Global.ServicesFrontEnd.Retrieve(linkfinder);
            if (result.Assets.Count > 0)
            {
                // Set only when the current selection is a link, which gives the link cell and the
                // visible link their "Selected" class.
                string selectedMenuPath = null;
                if (selectedvalue != null && selectedvalue[0] == '$')
                {
                    selectedMenuPath = selectedvalue.Remove(0, 1);
                }
                string classSelected = selectedMenuPath != null ? "Selected" : string.Empty;
                ICompositeRenderable linkcell = AddBodyRowCells(bodyRow, classSelected);
                //Build more link action menu
                FluffyActionMenu moreLinksList = new FluffyActionMenu(ScriptSite);
                moreLinksList.MenuType = FluffyActionMenu.MenuTypeList.Arrow;
                moreLinksList.ToolTip = Global.Loc.Resolve("Tooltip'More Link...");
                moreLinksList.SetQuickActionDisplay("", true);
                HyperLink selectedTabMenuItem = null;

                // A remembered link that is not among the results is dropped, so IsSelectedLink
                // falls back to the first result. As a result, some link is always chosen when
                // results exist.
                Oid selectedLinkOid = GetLastVisitedLink();

                //if selected link is null, we are going to choose root or member link
                if (selectedLinkOid != null && !selectedLinkOid.IsNull)
                {
                    //if selected link oid doesn't exist in the loaded data
                    bool foundSelected = false;
                    for (int i = 0; i < result.Assets.Count; i++)
                    {
                        if (result.Assets[i].Oid == selectedLinkOid)
                        {
                            foundSelected = true; break;
                        }
                    }
                    if (!foundSelected)
                    {
                        selectedLinkOid = null;
                    }
                }

                for (int index = 0; index < result.Assets.Count; index++)
                {
                    Asset asset = result.Assets[index];

                    string linktext = GetAssetText(asset);

                    // Uses the same "$" plus token form that BuildContent and GetLinkURL parse
                    // when the page is requested again.
                    url.SetParameter("tabmenu", Config["MenuPath"].Value + "$" + asset.Oid.Token);

                    // Every link goes into the dropdown; the chosen one is also shown as a plain
                    // hyperlink beside it.
                    if (IsSelectedLink(selectedLinkOid, asset.Oid, index))
                    {
                        selectedTabMenuItem = new HyperLink();
                        selectedTabMenuItem.NavigateUrl = url.ToString();
                        selectedTabMenuItem.Text = linktext;
                        selectedTabMenuItem.CssClass = "TabLink" + (selectedMenuPath != null ? "Selected" : string.Empty);
                        moreLinksList.AddAction(new WindowGetAction(linktext, true, false, url.ToString()));
                    }
                    else
                    {
                        moreLinksList.AddAction(new WindowGetAction(linktext, true, false, url.ToString()));
                    }
                }

                V1Div linkDiv = new V1Div("links");
                if (selectedTabMenuItem != null) linkDiv.AddControl(selectedTabMenuItem);
                // With a single link, only the hyperlink is shown and the dropdown is left out.
                if (result.Assets.Count > 1) linkDiv.AddControl(moreLinksList);

                linkcell.AddControl(linkDiv);
            }

        }

        /// <summary>
        /// Prefers the short name and falls back to the name. The text is HTML-encoded because
        /// HyperLink.Text is written to the page as-is.
        /// </summary>
        private static string GetAssetText(Asset a)
        {
            string linktext = null;
            IAttributeDefinition short_def = a.AssetType.ShortNameAttribute;
            if (short_def != null)
            {
                IAttribute linkShortNameAttribute = a.GetAttribute( short_def );
                if( linkShortNameAttribute != null )
                {
                    linktext = linkShortNameAttribute.Value.ToString();
                }
            }
            if (linktext == null)
            {
                linktext = a.GetAttribute( a.AssetType.NameAttribute ).Value.ToString();
            }
            linktext = HttpUtility.HtmlEncode( linktext );
            return linktext;
        }

        protected string GetLinkURL(string selectedvalue)
        {
            // Drops the '$' marker and loads only Link.URL. Returns null when that attribute is
            // not defined or the asset cannot be retrieved.
            Oid linkOid = Oid.FromToken(selectedvalue.Remove(0, 1), Meta);

            AttributeSelection basicSelect = new AttributeSelection();

            IAttributeDefinition urlDef;
            if (Services.Meta.TryGetAttributeDefinition("Link.URL", out urlDef))
            {
                basicSelect.Add(urlDef);
                Asset urlasset;
                if (TryRetrieveSingleAsset(linkOid, basicSelect, out urlasset))
                {
                    return urlasset.GetAttribute(urlDef).Value.ToString();
                }
            }
            return null;
        }

        /// <summary>
        /// Child controls are added to Controls so they take part in the page lifecycle, but they
        /// are drawn here through MainDiv and ContentDiv in place of the default child rendering.
        /// </summary>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            writer.WriteLine(string.Empty);
            V1Div div = new V1Div(ClassTag + "TopTable");
            div.AddControl(MainDiv);
            div.Render(writer);

            ContentDiv.Render(writer);
        }

        /// <summary>
        /// Adds one li to the tab list, with class "detailtab TabText" or "detailtab
        /// TabTextSelected".
        /// </summary>
        protected static ICompositeRenderable AddBodyRowCells(ICompositeRenderable bodyRow, string classSelected)
        {
            V1Li menuitem = new V1Li();
            menuitem.AddClass("detailtab TabText" + classSelected);
            bodyRow.AddControl(menuitem);
            return menuitem;
        }

        /// <summary>
        /// Uses "Items/" plus the selected value if that item is visible and has a Name. Otherwise
        /// it takes the first visible child, and returns null when no child is visible.
        /// </summary>
        private IProfile GetSelectedProfile(ChildEnumeratingProfile children, string selectedvalue)
        {
            IProfile selectedProfile = null;
            if (selectedvalue != null)
                selectedProfile = Config["Items/" + selectedvalue];

            if (!IsItemVisible(selectedProfile))
                selectedProfile = null;

            if (selectedProfile == null || string.IsNullOrEmpty(selectedProfile["Name"].Value))
            {
                for (int i = 0; i < children.Count; i++)
                {
                    IProfile child = children[i];
                    if (IsItemVisible(child))
                    {
                        selectedProfile = child;
                        break;
                    }
                }
            }
            return selectedProfile;
        }

        /// <summary>
        /// The profile value is a comma-separated list of node names. For example, "A,B" creates
        /// two widgets under the selected profile, and they are added in order with a spacer
        /// between them. All widgets are created before any is added.
        /// </summary>
        private void BuildContainedControl(IProfile selectedProfile)
        {
            if (selectedProfile != null)
            {
                ((IBasePage)base.Page).PageTitle = Global.Loc.Resolve(selectedProfile["Name"].Value);
                string value = selectedProfile.Value;
                if (value != null)
                {
                    string[] subnodeNames = value.Split(new char[] { ',' });
                    IList<Widget> controls = new List<Widget>();
                    foreach (string subnodename in subnodeNames)
                        controls.Add(Widget.CreateWidget(subnodename, selectedProfile, this, ContextAsset));
                    foreach (Widget control in controls)
                        AddContainedControl(control);
                }
            }
        }

        protected void AddContainedControl(System.Web.UI.Control contents)
        {
            Controls.Add(contents);
            // A spacer goes before every entry except the first.
            if (ContentDiv.HasControls)
            {
                ContentDiv.AddControl(new V1Div("ContainerSpacer"));
            }
            ContentDiv.AddControl(contents);
        }

        /// <summary>
        /// Lays out a one-row table: a cell holding the tab list, then the error window cell, then
        /// any extra control cells. The link tab is appended to the same list after the item tabs.
        /// </summary>
        private void BuildTabs(ChildEnumeratingProfile children, IProfile selectedProfile, string selectedvalue)
        {
            V1Url url = new V1Url(Page.Request.Url);

            MainDiv = new V1Div();
            MainDiv.Attributes.Add("id", ClassTag + "TabDiv");
            MainDiv.AddClass("Tab");
            MainDiv.AddClass("TabSymbol");


            //title - adds an image for When the title option is changed to an image
            //used on the team room widget
            string titleskinimage = Config["TitleSkinImage"].Value;
            if (titleskinimage != null)
            {
                MainDiv.AddControl(GetTitleTable(titleskinimage));
            }

            GridTable gridTable = new GridTable("TabSymbolChild");
            gridTable.Attributes.Add("cellspacing", "0");
            gridTable.Attributes.Add("cellpadding", "0");
            MainDiv.AddControl(gridTable);

            GridRow gridRow = gridTable.NewRowInDefaultBody();

            GridCell gridCell = gridRow.NewCell("TabContainer");
            V1Ul list = new V1Ul();
            gridCell.AddControl(list);
            list.AddClass("TabWaterMark content-row");

            string tabmenu = Config["MenuPath"].Value;

            for (int childIndex = 0; childIndex < children.Count; childIndex++)
            {
                IProfile child = children[childIndex];

                string value = child.Value;
                string name = child.Name;
                string title = child["Name"].Value;
                string imagepath = child["Image"].Value;


                // Items with no value, or hidden by their predicates, get no tab.
                if (value != null && IsItemVisible(child))
                {
                    bool selected = IsSelected(child, selectedProfile);
                    AddMenuTab(title, imagepath, tabmenu, name, selected, list, url);
                }
            }

            AddErrorWindow(gridRow);

            AddAdditionalControls(gridRow);

            AddLinksToTab(list, selectedvalue);

            Context.Items["HasTabWidget"] = true;
        }

        private void AddMenuTab(string tabtitle, string imagepath, string menupath, string nodename, bool selected, ICompositeRenderable gridRow, V1Url url)
        {
            string classSelected = string.Empty;
            if (selected)
                classSelected = "Selected";

            ICompositeRenderable menuCell = AddBodyRowCells(gridRow, classSelected);
            // CreateLink changes the shared URL's "tabmenu" parameter, so each link copies the URL
            // text at the time it is built.
            HyperLink link = CreateLink(url, classSelected, imagepath, menupath, nodename, tabtitle);
            Controls.Add(link);
            menuCell.AddControl(link);
        }

        private HyperLink CreateLink(V1Url url, string classSelected, string imagepath, string menupath, string nodename, string tabtitle)
        {
            HyperLink link = new HyperLink();
            if (imagepath != null)
            {
                AppendImage(imagepath, link);
            }

            // The two parts are joined with no separator: MenuPath "A" and node "B" give "AB".
            string tabMenu = menupath + nodename;
            url.SetParameter("tabmenu", tabMenu);

            // A title is localized; without one, the raw node name is shown.
            if (tabtitle != null)
            {
                link.Controls.Add(new LiteralControl(Global.Loc.Resolve(tabtitle)));
            }
            else
            {
                link.Controls.Add(new LiteralControl(nodename));
            }

            link.CssClass = "TabLink" + classSelected;
            link.NavigateUrl = url.ToString();
            return link;
        }

        private void AppendImage(string imagepath, System.Web.UI.Control link)
        {
            Image img = new Image();
            img.Attributes.Add("align", "absmiddle");
            img.ImageUrl = Skin.ResolveImage(imagepath);
            link.Controls.Add(img);
        }

        private static bool IsSelected(IProfile child, IProfile selectedProfile)
        {
            // Tabs are matched to the selection by profile name.
            return selectedProfile != null && selectedProfile.Name == child.Name;
        }

        /// <summary>
        /// Builds a two-cell row: the title image, then either the widget from the TitleLinks
        /// profile or a non-breaking space.
        /// </summary>
        private GridTable GetTitleTable(string titleskinimage)
        {
            GridTable gridtable = new GridTable();
            GridRow gridrow = gridtable.NewRowInDefaultBody();
            GridCell gridcell = gridrow.NewCell();
            V1Div div = new V1Div();
            div.AddClass("TabTitle");
            Image img = new Image();
            img.ImageUrl = Global.Skin.ResolveImage(titleskinimage);
            div.AddControl(img);
            gridcell.AddControl(div);

            //title links
            gridcell = gridrow.NewCell();
            gridcell.AddClass("right");

            //if configured - enables links for the title of the widget.
            //used for adding additional profile to widget as a link
            string titlelinks = Config["TitleLinks"].Value;
            if (titlelinks != null)
            {
                // The TitleLinks setting holds a path into this widget's config.
                IProfile titleLinks = Config[titlelinks];

                Widget titleLink = Widget.CreateWidget(titleLinks, this, ContextAsset);

                this.Controls.Add(titleLink);
                gridcell.AddControl(titleLink);
            }
            else
            {
                gridcell.AddControl("&nbsp;");
            }
            return gridtable;
        }

        private void AddAdditionalControls(GridRow rowWrapper)
        {
            // Each child's value names a profile under Config. An optional Predicate, looked up by
            // name, is evaluated against the context asset to decide whether it is shown. Each
            // shown control gets its own "ExtraControl" cell.
            ChildEnumeratingProfile controlsProfiles = new ChildEnumeratingProfile(Config["Controls"]);
            foreach (IProfile additionalprofile in controlsProfiles)
            {
                string additionalcontoltype = additionalprofile.Value;
                if (additionalcontoltype != null)
                {
                    bool show = true;
                    string predicate = additionalprofile["Predicate"].Value;
                    if (predicate != null)
                    {
                        string predicatename = predicate;
                        Predicate p = Predicate.CreatePredicateByName(predicatename);
                        PredicateArguments pargs = new PredicateArguments();
                        pargs.Asset = ContextAsset;
                        pargs.Source = this;
                        show = p.Evaluate(pargs);
                    }

                    if (show)
                    {
                        IProfile additionalControlProfile = Config[additionalcontoltype];
                        Widget additionalControl = Widget.CreateWidget(additionalControlProfile, this, ContextAsset);

                        Controls.Add(additionalControl);
                        GridCell gridcell = rowWrapper.NewCell();
                        gridcell.AddClass("ExtraControl");
                        gridcell.AddControl(additionalControl);
                    }
                }
            }
        }

        private void AddErrorWindow(GridRow rowWrapper)
        {
            // The error window is registered with the page, so the page must implement IBasePage
            // or the cast throws.
            Widget errorWindow = ErrorWindow.CreateWidget();
            Controls.Add(errorWindow);
            GridCell gridcell = rowWrapper.NewCell();
            gridcell.AddClass("ErrorLinkLabel");
            gridcell.AddControl(errorWindow);
            ((IBasePage)Page).RegisterErrorWindow((IErrorWindow)errorWindow);
        }

        /// <summary>
        /// This returns false for a null profile. It also returns false when NotHidden is set and
        /// evaluates false, provided Hidden is absent or evaluates true, and when Hidden evaluates
        /// true with no NotHidden set. Every other case is treated as visible.
        /// </summary>
        private bool IsItemVisible(IProfile selectedProfile)
        {
            if (selectedProfile == null) return false;
            string hidden = selectedProfile["Hidden"].Value;
            string nothidden = selectedProfile["NotHidden"].Value;
            PredicateArguments pargs = new PredicateArguments();
            pargs.Asset = ContextAsset;
            pargs.Source = this;
            // With both keys absent, this branch is taken and returns true through hidden == null.
            if (hidden == null || Predicate.CreatePredicate(hidden).Evaluate(pargs))
            {
                if (nothidden != null) return Predicate.CreatePredicate(nothidden).Evaluate(pargs);
                return hidden == null;
            }
            return true;
        }

        /// <summary>
        /// Loads the attributes needed by each item's visibility predicate onto the context asset
        /// before IsItemVisible evaluates them.
        /// </summary>
        protected override void InitializeContextAsset()
        {
            base.InitializeContextAsset();

            AttributeSelection basicSelect = new AttributeSelection();

            ChildEnumeratingProfile children = new ChildEnumeratingProfile(Config["Items"]);
            foreach (IProfile item in children)
            {
                // The ?? operator takes only Hidden when both are set, so only that predicate's
                // attributes are added.
                string predstring = item["Hidden"].Value ?? item["NotHidden"].Value;
                if (predstring != null)
                {
                    Predicate pred = Predicate.CreatePredicate(predstring);
                    basicSelect.Add(pred.NeededAttributes);
                }
            }

            EnsureContextAssetAttributes(basicSelect);
        }
    }
}
