/*
 * Builds a full-width table with one row for each concrete asset type that is not canned; each
 * cell holds a widget created from that type's "Grids/<token>" profile. Before each widget is
 * created, the keys listed in the CopyKeys profile value are cleared from the type's profile and
 * copied over from the shared GridBase profile. Every copied value is run through string.Format
 * with the type's token. Rendering writes only the table.
 */
using System.Web.UI;
using ElviRa.Profile;
using ElviRa.Utility;
using System.Collections.Specialized;

namespace ElviRa.Web.Controls
{
    public class DynamicGridRepeater: Widget
    {
        private GridTable _table;

        private IProfile _gridbaseprofile;

        private IProfile GridBaseProfile
        {
            // The base profile and the key list are looked up once and cached for all asset types.
            get { return _gridbaseprofile ?? (_gridbaseprofile = Config["GridBase"]); }
        }

        private StringList _copykeyslist;

        private StringList CopyKeysList
        {
            get { return _copykeyslist ?? (_copykeyslist = new StringList(Config["CopyKeys"].Value)); }
        }

        protected override void InternalCreateChildControls()
        {
            _table = new GridTable();

            _table.Attributes.Add("width", "100%");
            _table.Attributes.Add("cellspacing", "0");
            _table.Attributes.Add("cellpadding", "0");

            foreach (IAssetType type in AssetType.ConcreteAssetTypes)
            {
                CreateGridWidget(type);
            }

            base.InternalCreateChildControls();
        }

        private void CreateGridWidget(IAssetType type)
        {
            if (type.IsCanned) return;

            IProfile gridprofile = Config["Grids/" + type.Token];

            AddDynamicGrid(gridprofile, type);

            GridRow row = _table.NewRowInDefaultBody();
            GridCell cell = row.NewCell();
            Widget gridwidget = CreateWidget(gridprofile);
            cell.AddControl(gridwidget);

            // The widget is placed in the table cell for rendering and is also added to this
            // widget's Controls.
            Controls.Add(gridwidget);
        }

        private void AddDynamicGrid(IProfile gridprofile, IAssetType type)
        {
            // The listed keys are cleared first, then copied from the base profile.
            ClearProfile(gridprofile, CopyKeysList);
            CopyProfile(GridBaseProfile, gridprofile, CopyKeysList, new StringFormatter(type.Token));
        }

        /// <summary>
        /// Treats the input's string form as a format pattern: with the token "Story", "{0}Grid"
        /// becomes "StoryGrid".
        /// </summary>
        internal class StringFormatter : ITransformer
        {
            private readonly string[] _args;
            
            public StringFormatter(params string[] args)
            {
                _args = args;
            }

            public object Transform(object input)
            {
                return string.Format(input.ToString(), _args);
            }
        }

        protected override void InternalRender(HtmlTextWriter writer)
        {
            _table.Render(writer);
        }
    }
}
