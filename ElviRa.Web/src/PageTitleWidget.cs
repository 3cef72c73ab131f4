using System.Web.UI;
using System.Web.UI.WebControls;
using ElviRa.Profile;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web
{
    /// <summary>
    /// The PageTitleWidget creates the main widget for the page, plus it creates the
    /// error window widget if there are errors. The Error Widget cannot be a child of
    /// the main widget because access is needed to it from the base page.
    /// </summary>
    public class PageTitleWidget : Widget
    {
        /// <summary>
        /// Holds the title bar row and the main widget's row when no tab widget is present.
        /// </summary>
        private GridTable MainTable;
        private Widget MainWidget;

        /// <summary>
        /// Create all widget controls
        /// </summary>
        protected override void OnInit(System.EventArgs e)
        {
            // The main widget is created and added during init so it joins the control tree before
            // later page stages.
            MainTable = new GridTable();
            MainTable.Attributes.Add("style", "width: 100%; table-layout: fixed;");
            MainWidget = CreateMainWidget();
            if (MainWidget != null)
            {
                Controls.Add(MainWidget);
            }

            base.OnInit(e);
        }

        private void SetPageTitle()
        {
            ((IBasePage)Page).PageTitle = Global.Loc.Resolve("Link'Details");
        }

        private void CreateTitleBar()
        {
            GridRow row = MainTable.NewRowInDefaultBody();
            GridCell cell = row.NewCell();

            GridTable barTable = new GridTable();
            barTable.Attributes.Add("style", "width: 100%;");
            cell.AddControl(barTable);

            GridRow bar = barTable.NewRowInDefaultBody();
            bar.Attributes.Add("id", "BarTabDiv");
            bar.Attributes.Add("width", "100%");

            // The error link is registered with the page, so the page can reach it without going
            // through the main widget.
            Widget errorLink = ErrorWindow.CreateWidget();
            Controls.Add(errorLink);

            GridCell linkCell = bar.NewCell();
            linkCell.Attributes.Add("class", "ErrorLinkLabel");
            linkCell.AddControl(errorLink);

            ((IBasePage)Page).RegisterErrorWindow((IErrorWindow)errorLink);
        }

        private Widget CreateMainWidget()
        {
            // The profile is chosen by the page name stored in the request items.
            string classtype = (string)Context.Items["Request_Page"];
            IProfile p = null;

            // Create a profile, trying page name first, then generic page
            p = Global.CurrentUserProfile[classtype];
            if (p.Value == null)
            {
                // Falls back to a template profile when no profile is set up under the page name.
                p = new TemplateProfileStacker().CreateProfile(p);
            }

            return Widget.CreateWidget(p);
        }

        /// <summary>
        /// Add controls to the writer. We want to render the TabWidget by default, unless specifically overridden.
        /// </summary>
        protected override void InternalRender(HtmlTextWriter writer)
        {
            // Without a HasTabWidget flag, sets the page title and wraps the main widget below the
            // title bar; with it, renders the main widget alone.
            if (Context.Items["HasTabWidget"] == null)
            {
                SetPageTitle();

                CreateTitleBar();

                GridRow row = MainTable.NewRowInDefaultBody();
                GridCell cell = row.NewCell();
                if (MainWidget != null)
                {
                    cell.AddControl(MainWidget);
                }

                MainTable.Render(writer);
            }
            else
            {
                if (MainWidget != null)
                {
                    MainWidget.RenderControl(writer);
                }
            }
        }
    }
}
