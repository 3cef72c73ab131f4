/*
 * Builds a filter bar for graphs. For each profile under the Filters config it creates a filter
 * item and passes any auto-applied value to a FilterProcessor. Visible item widgets are wrapped in
 * labelled spans inside a container div, followed by Go and Reset buttons, and only that container
 * is rendered. Postback events go straight to the processor. The bar is built once while child
 * controls are created and again at pre-render, where the _inprerender flag also registers the
 * progress-bar script. When no item is visible, the processor's ExecuteKeepAlive runs instead and
 * no buttons are added.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElviRa.Profile;
using ElviRa.Utility;
using ElviRa.Web.Controls.Forms;

namespace ElviRa.Web.Controls.Graphs
{
    public class GraphFilter : Widget, IPostBackEventHandler
    {

        private V1Div _filterContainer;

        private readonly FilterProcessor _processor;

        private V1Div FilterContainer { get { return _filterContainer; } }

        protected override string GridToken { get { return ClientID + "_gridtoken"; } }
        /// <summary>
        /// A missing setting means false. Any other value goes to Boolean.Parse, so text other than
        /// true or false makes this getter throw.
        /// </summary>
        private bool ShowProgressBar
        {
            get
            {
                string progress = Config["ShowProgressBar"].Value;
                if (progress == null)
                {
                    return false;
                }
                return Boolean.Parse(progress);
            }
        }

        /// <summary>
        /// Same parsing rule as ShowProgressBar: a missing setting is false and any other value
        /// must parse as a boolean.
        /// </summary>
        private bool ResetOnGet
        {
            get
            {
                string reset = Config["ResetOnGet"].Value;
                if (reset == null)
                {
                    return false;
                }
                return Boolean.Parse(reset);
            }
        }

        public GraphFilter()
        {
            _processor = new FilterProcessor(this);
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            _processor.RaisePostBackEvent(eventArgument);
        }

        /// <summary>
        /// Set only in InternalOnPreRender, so the progress-bar script is registered during the
        /// pre-render rebuild and never during the first build.
        /// </summary>
        bool _inprerender = false;

        protected override void InternalCreateChildControls()
        {
            // The reset is raised before any rows are built, so the AutoApply values that
            // AddFilterRows passes to the processor are applied after it.
            if (ResetOnGet && !Page.IsPostBack)
            {
                RaisePostBackEvent("reset");
            }

            // The ID must be in place before the container is created, because the container's
            // attributes read ClientID and UniqueID, which depend on it.
            ID = GetUniqueName();

            CreateFilterContainer();
            RebuildTable();

            base.InternalCreateChildControls();
        }

        private void CreateFilterContainer()
        {
            _filterContainer = new V1Div("");
            FilterContainer.AddClass("GraphFilter section-body");
            FilterContainer.Attributes.Add("gref", ClientID);
            FilterContainer.Attributes.Add("id", ClientID);
            FilterContainer.Attributes.Add("_v1_update_key", GridToken);
            FilterContainer.Attributes.Add("_v1_custompost", UniqueID);
            FilterContainer.Attributes.Add("_v1_resetonget", Json.Serialize(ResetOnGet));

            // Key presses anywhere inside the container go to the client-side GraphFilter handler.
            HookEvent(FilterContainer, "keypress", "V1Next.Widgets.GraphFilter.DefaultKeyPressHandler(event);");
        }

        private void RebuildTable()
        {
            // Clearing removes the item widgets from an earlier build, so the pre-render rebuild
            // does not add them a second time. The container is also replaced with a fresh one.
            Controls.Clear();

            CreateFilterContainer();

            AddFilterRows();
        }

        private void AddFilterRows()
        {
            if (_inprerender && ShowProgressBar)
            {
                ScriptSite.RegisterScript
                    ("V1.Widgets.HookFilterProgressBar(#,#)", Global.Loc.Resolve("Title'Report Header"),
                     Global.Loc.Resolve("Title'Report Text"));
            }
            ChildEnumeratingProfile filters = new ChildEnumeratingProfile(Config["Filters"]);
            var list = new ArrayList();

            for (int i = 0; i < filters.Count; i++)
            {
                IProfile filter = filters[i];

                // Every item is created, but only items that are Widgets join Controls. An
                // AutoApply item passes its key and value to the processor whether or not it is
                // visible.
                IGraphFilterItem item = GraphFilterItem.Create(filter, this, ContextAsset);
                var itemWidget = item as Widget;
                if (itemWidget != null)
                {
                    Controls.Add(itemWidget);
                }
                if (item.AutoApply)
                {
                    _processor.ProcessField(item.Key, item.Value, true);
                }

                if (item.Visible && itemWidget != null)
                {
                    list.Add(itemWidget);
                }
            }

            // With no visible widget the container stays empty and no buttons are added. The
            // processor's keep-alive runs instead.
            if (list.Count == 0)
            {
                _processor.ExecuteKeepAlive();
                return;
            }

            BuildTable(list);

            AddButtons();
        }

        private void BuildTable(ArrayList widgets)
        {
            foreach (Widget widget in widgets)
            {
                var span = new V1Span("filter");
                // Links the span to its item by combining ClientID with the item's config name,
                // passed through CleanStringToAsciiAlphNum.
                span.Attributes.Add("_v1_asset", ClientID + "_" + Helper.CleanStringToAsciiAlphNum(widget.Config.Name));
                span.Attributes.Add("_v1_filteritem", "1");
                // A titled item gets "Title:&nbsp;" in front of it. An untitled one gets only a
                // non-breaking space.
                span.AddControl(widget.Title != null ? widget.Title + ":&nbsp;" : "&nbsp;");
                span.AddControl(widget);
                FilterContainer.Add(span);
            }
        }

        private void AddButtons()
        {
            var goButton = new GoButton();
            goButton.OnClick = "V1Next.Widgets.GraphFilter.GoClickHandler(event);";

            var resetButton = new FlexibleButton(Global.Loc.Resolve("Link'Reset"), ButtonClass.ButtonType.cancel);
            resetButton.OnClick = "V1Next.Widgets.GraphFilter.ResetClickHandler(event);";

            FilterContainer.AddControl(goButton);
            FilterContainer.AddControl(resetButton);
        }

        protected override void InternalOnPreRender(EventArgs e)
        {
            _inprerender = true;

            //table
            RebuildTable();

            base.InternalOnPreRender(e);
        }

        /// <summary>
        /// Only the container is written. Item widgets reach the output through the spans that
        /// BuildTable placed them in.
        /// </summary>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            FilterContainer.Render(writer);
        }

    }
}
