/*
 * Builds a tabbed page from the "Items" profile. The selected item comes from "Selected", falling
 * back to the first visible item, and that choice drives both tab highlighting and which widgets
 * fill the content area. MainDiv collects, in order, the tab list, extra controls from "Controls"
 * gated by predicates, an error window and then the content widgets, and RenderChildren outputs
 * only MainDiv. InitializeContextAsset preloads the attributes that the items' hide predicates
 * need, so visibility checks can evaluate against the context asset.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElviRa.Profile;
using ElviRa.Web.Controls;
using ElviRa.Web.Predicates;

namespace ElviRa.Web
{
    public class TabWidget : Widget
    {
        /// <summary>
        /// Created in InternalCreateChildControls; RenderChildren dereferences it, so rendering
        /// must come after child creation.
        /// </summary>
        private V1Div MainDiv;

        private string ClassTag
        {
            get { return Config["ClassTag"].Value ?? string.Empty; }
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            MainDiv.Render(writer);
        }

        /// <summary>
        /// Selection is resolved first because both tabs and content depend on it. Tabs are added
        /// to MainDiv before content, so they render above it.
        /// </summary>
        protected override void InternalCreateChildControls()
        {
            MainDiv = new V1Div();
            MainDiv.Attributes.Add("id", "page-container");

            var selectedValue = Config["Selected"].Value;
            var children = new ChildEnumeratingProfile(Config["Items"]);
            var selectedProfile = GetSelectedProfile(children, selectedValue);
            BuildTabs(children, selectedProfile);
            BuildContent(selectedProfile);
            base.InternalCreateChildControls();
        }

        protected virtual void BuildContent(IProfile selectedProfile)
        {
            BuildContainedControl(selectedProfile);
        }

        /// <summary>
        /// The selected item is looked up as "Items/&lt;name&gt;". A missing or hidden item, or one
        /// without "Name", falls back to the first visible child by position, e.g. Selected "B"
        /// hidden gives item "A". Returns null when no child is visible.
        /// </summary>
        private IProfile GetSelectedProfile(ChildEnumeratingProfile children, string selectedvalue)
        {
            IProfile selectedProfile = null;
            if (selectedvalue != null)
            {
                selectedProfile = Config["Items/" + selectedvalue];
            }
            if(!IsItemVisible(selectedProfile))
            {
                selectedProfile = null;
            }
            if (selectedProfile == null || string.IsNullOrEmpty(selectedProfile["Name"].Value))
            {
                for (int cnt = 0; cnt < children.Count; cnt++)
                {
                    var child = children[cnt];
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
        /// The page title becomes the localized "Name". The item's Value is a comma-separated list
        /// of widget names, used as split without trimming, each created with the selected item as
        /// its configuration.
        /// </summary>
        private void BuildContainedControl(IProfile selectedProfile)
        {
            if (selectedProfile != null)
            {
                ((IBasePage) Page).PageTitle = Global.Loc.Resolve(selectedProfile["Name"].Value);
                var controlsValue = selectedProfile.Value;
                if (controlsValue != null)
                {
                    var controlNames = controlsValue.Split(',');
                    IList<Widget> controls = new List<Widget>();
                    foreach (var controlName in controlNames)
                    {
                        controls.Add(CreateWidget(controlName, selectedProfile, this, ContextAsset));
                    }
                    controls = DecorateContainer(controls);
                    foreach (var control in controls)
                    {
                        AddContainedControl(control);
                    }
                }
            }
        }

        /// <summary>
        /// Hook for subclasses to wrap, add or reorder widgets before they enter MainDiv; the
        /// default keeps the list unchanged.
        /// </summary>
        protected virtual IList<Widget> DecorateContainer(IList<Widget> widgets)
        {
            return widgets;
        }

        protected void AddContainedControl(Control contents)
        {
            MainDiv.AddControl(contents);
        }

        /// <summary>
        /// Only children with a widget value that are visible get a tab. The "HasTabWidget" item
        /// tells other code in the same request that a tab widget is present.
        /// </summary>
        private void BuildTabs(ChildEnumeratingProfile children, IProfile selectedProfile)
        {
            // One URL object is shared by all tabs; each link sets its own "tabmenu" and reads the
            // string before the next tab overwrites it.
            var pageurl = new V1Url(Page.Request.Url);
            var menupath = Config["MenuPath"].Value;
            var tabsList = new V1Ul("menu level-1");
            var tabsContainer = new V1Div("main-content-nav");
            tabsContainer.Add(tabsList);
            MainDiv.AddControl(tabsContainer);
            for (var cnt = 0; cnt < children.Count; cnt++)
            {
                var profile = children[cnt];
                var widgetKey = profile.Value;
                var menunodename = profile.Name;
                var tabtitle = profile["Name"].Value;
                var imagepath = profile["Image"].Value;

                if (widgetKey != null && IsItemVisible(profile))
                {
                    var isSelected = IsSelected(profile, selectedProfile);
                    AddMenuTab(tabsList, tabtitle, imagepath, menupath, menunodename, isSelected, pageurl);
                }
            }
            AddAdditionalControls(MainDiv);
            AddErrorWindow(MainDiv);
            Context.Items["HasTabWidget"] = true;
        }

        private void AddMenuTab(V1Ul container, string tabtitle, string imagepath, string menupath, string nodename, bool selected, V1Url url)
        {
            var listItemClass = "item" + (selected ? " selected" : string.Empty);
            var link = CreateLink(url, imagepath, menupath, nodename, tabtitle);
            var tabElement = new V1Li(listItemClass) { link };
            container.AddControl(tabElement);
        }

        private HyperLink CreateLink(V1Url url, string imagepath, string menupath, string nodename, string tabtitle)
        {
            var titleLink = new HyperLink();

            if (imagepath != null)
            {
                AppendImage(imagepath, titleLink);
            }
            // Menu path and node name are joined without a separator, e.g. "Main/" + "Details"
            // gives "Main/Details"; a null menu path leaves just the node name.
            var value = menupath + nodename;
            url.SetParameter("tabmenu", value);
            // The label uses the localized title, or the raw node name when the item has no
            // "Name".
            if (tabtitle != null)
            {
                titleLink.Controls.Add(new LiteralControl(Global.Loc.Resolve(tabtitle)));
            }
            else
            {
                titleLink.Controls.Add(new LiteralControl(nodename));
            }

            titleLink.CssClass = "TabLink";
            titleLink.NavigateUrl = url.ToString();
            return titleLink;
        }

        private void AppendImage(string imagepath, Control link)
        {
            var img = new Image();
            img.Attributes.Add("align", "absmiddle");
            img.ImageUrl = Skin.ResolveImage(imagepath);
            link.Controls.Add(img);
        }

        /// <summary>
        /// Compares by Name, so a tab matches even when the selected profile is a different
        /// instance of the same item.
        /// </summary>
        static private bool IsSelected(IProfile child, IProfile selectedProfile)
        {
            return (selectedProfile != null) && (selectedProfile.Name == child.Name);
        }

        /// <summary>
        /// Each child's Value names a profile in this widget's own config. An optional "Predicate"
        /// is created by name, and without one the control always renders.
        /// </summary>
        private void AddAdditionalControls(V1Div container)
        {
            var controlsEnumerator = new ChildEnumeratingProfile(Config["Controls"]);
            foreach (var childProfile in controlsEnumerator)
            {
                var controlName = childProfile.Value;
                if (controlName != null)
                {
                    bool renderCondition = true;
                    var predicateValue = childProfile["Predicate"].Value;
                    if(predicateValue != null)
                    {
                        var predicateString = predicateValue;
                        var renderPredicate = Predicate.CreatePredicateByName(predicateString);
                        var predicateProfile = new PredicateArguments { Asset = ContextAsset, Source = this };
                        renderCondition = renderPredicate.Evaluate(predicateProfile);
                    }
                    if (renderCondition) {
                        var widgetProfile = Config[controlName];
                        var additionalControl = CreateWidget(widgetProfile, this, ContextAsset);
                        var wrapper = new V1Div("ExtraControl");
                        Controls.Add(additionalControl);
                        container.AddControl(wrapper);
                        wrapper.AddControl(additionalControl);
                    }
                }
            }
        }

        /// <summary>
        /// The page must implement IBasePage and the widget must implement IErrorWindow, or these
        /// casts throw.
        /// </summary>
        private void AddErrorWindow(V1Div container) {
            var errorWindowModule = ErrorWindow.CreateWidget();
            var errorWindowContainer = new V1Div("ErrorLinkLabel");
            errorWindowContainer.AddControl(errorWindowModule);
            container.AddControl(errorWindowContainer);
            ((IBasePage)Page).RegisterErrorWindow((IErrorWindow) errorWindowModule);
        }

        /// <summary>
        /// Results: neither expression set gives true; only "NotHidden" set uses its result;
        /// "Hidden" true defers to "NotHidden" if set, else false; "Hidden" false gives true and
        /// ignores "NotHidden". The parameter is any item, not only the selected one.
        /// </summary>
        private bool IsItemVisible(IProfile selectedProfile)
        {
            if(selectedProfile == null)
            {
                return false;
            }
            var hideExpression = selectedProfile["Hidden"].Value;
            var showExpression = selectedProfile["NotHidden"].Value;
            var pageargs = new PredicateArguments { Asset = ContextAsset, Source = this };
            if (hideExpression == null || Predicate.CreatePredicate(hideExpression).Evaluate(pageargs))
            {
                if (showExpression != null)
                {
                    return Predicate.CreatePredicate(showExpression).Evaluate(pageargs);
                }
                return hideExpression == null;
            }
            return true;
        }

        /// <summary>
        /// When both "Hidden" and "NotHidden" are set, only the attributes of "Hidden" are added,
        /// because of the ?? operator.
        /// </summary>
        protected override void InitializeContextAsset()
        {
            base.InitializeContextAsset();

            var attributeSelection = new AttributeSelection();

            var children = new ChildEnumeratingProfile(Config["Items"]);
            foreach (var childProfile in children)
            {
                var hideExpression = childProfile["Hidden"].Value ?? childProfile["NotHidden"].Value;
                if(hideExpression != null)
                {
                    var predicate = Predicate.CreatePredicate(hideExpression);
                    attributeSelection.Add(predicate.NeededAttributes);
                }
            }

            // Loads the collected attributes onto the context asset before any tab predicate is
            // evaluated.
            EnsureContextAssetAttributes(attributeSelection);
        }
    }
}
