/*
 * Renders the column customization screen for a grid and applies the changes posted back from it.
 * The screen lists every candidate column for the grid's asset types and their concrete subtypes,
 * ordered by the stored column order and then by localized heading. Each row has Display and Edit
 * checkboxes and drag attributes that the V1Next.Gadgets.GridCustomize script uses for reordering.
 * An action bar holds the rows-per-page box and the Apply, Cancel and Reset buttons. Checkbox
 * states come from flags resolved from the grid settings and cached per column in a hashtable. The
 * static ProcessUpdate takes the parsed JSON post and writes page size, column visibility,
 * editability and order into the user profile or, for company defaults, into the system profile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.UI.WebControls;
using ElviRa.EntityStorage;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaControllers.PredicateControllers;
using ElviRa.Web.Settings;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using StringList = System.Collections.Specialized.StringList;

namespace ElviRa.Web.Gadgets
{
    [Settings(typeof(GridSettings))]
    public class GridCustomizeGadget : Gadget, INeedLocalizer, INeedSystemEntitySpace, INeedPredicateEvaluator, INeedMetaModel
    {
        /// <summary>
        /// These collaborators are supplied through the write-only properties below, which
        /// implement the INeed* interfaces. Rendering reads them, so they must be set before
        /// TopLevelElement is used.
        /// </summary>
        private ILocalizer _localizer;
        private IEntitySpace _SystemEntitySpace;
        private IPredicateEvaluator _PredicateEvaluator;
        private Meta.IMetaModel _metaModel;
        /// <summary>
        /// Lazily filled on first use and then kept on the instance.
        /// </summary>
        private AssetTypeSelection _assettypes;
        private IEnumerable<IColumnManagerColumn> _possiblelist;
        private StringList _currentlist;
        private Hashtable _columndata;

        public ILocalizer Localizer { set { _localizer = value; } }
        public IEntitySpace SystemEntitySpace { set { _SystemEntitySpace = value; } }
        public IPredicateEvaluator PredicateEvaluator { set { _PredicateEvaluator = value; } }
        public Meta.IMetaModel MetaModel { set { _metaModel = value; } }

        protected new IGridSettings Settings
        {
            get { return (IGridSettings) base.Settings; }
        }

        private AssetTypeSelection AssetTypes
        {
            get
            {
                if (_assettypes == null)
                {
                    // The configured asset types are widened with their concrete types, so columns
                    // defined on subtypes also become candidates.
                    var nonconcrete = new AssetTypeSelection(Settings.NewLayout.AssetTypes, _metaModel);
                    var alltypes = new AssetTypeSelection(nonconcrete.Concat(nonconcrete.Concrete));
                    _assettypes = alltypes;
                }
                return _assettypes;
            }
        }

        private IEnumerable<IColumnManagerColumn> PossibleList
        {
            get
            {
                if (_possiblelist == null)
                {
                    var master = Global.ColumnManager.GetAnyColumn(AssetTypes);
                    // The shared keys always include SharedKey.Empty, plus any listed in
                    // Settings.SharedKeys, and they are passed with the master column set to
                    // SpliceColumns.
                    var keys = SharedKeyList.Empty.Clone();
                    keys.Add(SharedKey.Empty);
                    if (!string.IsNullOrEmpty(Settings.SharedKeys))
                    {
                        keys.Add(SharedKeyList.FromToken(Settings.SharedKeys));
                    }
                    var useerWithSystemDefaultOrder =
                        Global.CurrentUserProfile[Settings.NewLayout.Columns.ProfilePath];
                    // The comparer ranks columns by the Order values stored under the current
                    // user's column profile and gives master.Count as the rank of columns with
                    // none. Ties fall back to the localized heading. The cached value is a
                    // deferred LINQ query, so the sort runs again each time it is enumerated.
                    _possiblelist = Helper.SpliceColumns(master, keys).OrderBy(column => column, new ColumnOrderComparer(useerWithSystemDefaultOrder, master.Count)).ThenBy(column => _localizer.Resolve(column.Heading));
                }
                return _possiblelist;
            }
        }

        private StringList CurrentList
        {
            // Names of the columns currently shown, taken from the layout's column setting. The
            // visibility and editability flags are resolved against this list.
            get { return _currentlist ?? (_currentlist = new StringList(Settings.NewLayout.Columns.Value)); }
        }

        protected override ICompositeRenderable TopLevelElement
        {
            get
            {
                SetParameters();
                var div = new V1Div("gadgetbox")
                {
                    GetHeader(),
                    GetActionBar(true),
                    GetDataTable(),
                };
                // The outer wrapper receives the standard gadget attributes, while the inner
                // gadgetbox holds the header, the action bar and the column table in that order.
                var wrapper = new V1Div {div};
                AddStandardAttributes(wrapper);
                return wrapper;
            }
        }

        protected override string GadgetClass
        {
            get { return base.GadgetClass + " grid"; }
        }

        private IRenderable GetHeader()
        {
            var table = new GridTable("header");
            var row = table.NewRowInDefaultBody();
            var h1 = new V1H1 {_localizer.Resolve("Heading'Customize Columns")};
            row.NewCell("l").AddControl(h1);

            row.NewCell("r").AddControl(GetCustomizationDropdown());
            return table;
        }

        private IRenderable GetCustomizationDropdown()
        {
            // Only users for whom the "Can Customize System Default Columns" predicate holds get
            // the Personal/Company choice. For anyone else null is returned, and the header's
            // right cell receives null instead of a dropdown.
            if (!_PredicateEvaluator.Evaluate(_SystemEntitySpace.Get<Predicate>("Can Customize System Default Columns")))
            {
                return null;
            }
            var dropdown = new DropDownList();
            // The list is marked with _v1_saveas. Personal maps to the value "user" and Company to
            // "company".
            dropdown.Attributes.Add("_v1_saveas", "_v1_saveas");
            dropdown.Attributes.Add("class", "select");
            dropdown.Items.Add(new ListItem(_localizer.Resolve("Customize'Personal"), "user"));
            dropdown.Items.Add(new ListItem(_localizer.Resolve("Customize'Company"), "company"));

            return new V1Container {_localizer.Resolve("Customize'Save As"), "&nbsp;", dropdown};
        }

        private static IRenderable GetResetButton()
        {
            // The action buttons carry only client-side script handlers in
            // V1Next.Gadgets.GridCustomize.
            return new ResetDefaultsButton {OnClick = "V1Next.Gadgets.GridCustomize.Reset(event);"};
        }

        private static IRenderable GetCancelButton()
        {
            return new CancelButton {OnClick = "V1Next.Gadgets.GridCustomize.Cancel(event);"};
        }

        private static IRenderable GetApplyButton()
        {
            return new OKButton {OnClick = "V1Next.Gadgets.GridCustomize.Apply(event);"};
        }

        private static IRenderable GetButtonSpacer()
        {
            return new V1Span("spacer") {"&nbsp;"};
        }

        private IRenderable GetDataTable()
        {
            var table = new GridTable("gridtable");

            // Mouse down on the table starts a drag, marking and dropping are routed to the
            // GridCustomize script, and Initialize is registered with the table's ID.
            table.Attributes.Add("onmousedown", "V1.Html.Drag.Start(event, this)");
            table.Attributes.Add("dragsourceimgsrc", "V1.Gadgets.GetDragIcon(drag.sourceelement)");
            table.Attributes.Add("ondragmarktarget", "V1Next.Gadgets.GridCustomize.DragMarkTarget(marking, drag)");
            table.Attributes.Add("ondragdrop", "V1Next.Gadgets.GridCustomize.DragDrop(this, drag)");
            ScriptSite.RegisterScript("V1Next.Gadgets.GridCustomize.Initialize(#)", table.ID);

            var hrow = table.Head.NewRow("header");
            hrow.NewCell("gg display").AddControl(_localizer.Resolve("Customize'Display"));
            hrow.NewCell("gg edit").AddControl(_localizer.Resolve("Customize'Edit"));
            hrow.NewCell("gg").AddControl(_localizer.Resolve("Customize'ColumnName"));
            hrow.NewCell("gg").AddControl(_localizer.Resolve("Customize'Description"));

            foreach (var column in PossibleList)
            {
                // A column that is hidden globally, or whose term for the selected asset types is
                // hidden, gets no row at all.
                if (!column.IsVisible(Ambit.Global) || !column[AssetTypes].IsVisible(Ambit.Global))
                {
                    continue;
                }
                var row = table.NewRowInDefaultBody("gg draggable");
                // Each row is tagged with its column name in _v1_column and marked as both a drag
                // source and a drop target for above-or-below placement.
                row.Attributes.Add("_v1_type", "_column");
                row.Attributes.Add("_v1_column", column.Name);
                row.Attributes.Add("dragsource", "V1Next.Gadgets.GridCustomize.DragSource(this)");
                row.Attributes.Add("dragtarget", "V1Next.Gadgets.GridCustomize.DragTargetAboveOrBelow(this,drag,pagex,pagey)");

                var displaycell = row.NewCell("gg");
                var editcell = row.NewCell("gg");
                displaycell.Attributes.Add("align", "center");
                displaycell.AddClass("center");
                editcell.Attributes.Add("align", "center");
                editcell.AddClass("center");

                // display show checkbox
                displaycell.AddControl(GetDisplayCheckbox(column));
                editcell.AddControl(GetEditCheckbox(column));
                var heading = column.ColumnHeading;
                row.NewCell("gg").AddControl(_localizer.Resolve(heading));
                row.NewCell("gg").AddControl(GetDescriptionText(column));
            }
            return table;
        }

        private IRenderable GetDisplayCheckbox(IColumnManagerColumn column)
        {
            // Checked exactly when the column is in the current column list.
            var checkbox = new V1CheckBox(ScriptSite) { Checked = IsVisible(column) };
            checkbox.Attributes.Add("_v1_type", "Display");
            return checkbox;
        }

        private IRenderable GetEditCheckbox(IColumnManagerColumn column)
        {
            // Starts from the resolved CanEdit and IsEditable flags, and the column's fixed
            // editability then overrides both. If a column is flagged both always and never
            // editable, the always branch wins.
            var checkbox = new V1CheckBox(ScriptSite) { Enabled = CanEdit(column), Checked = IsEditable(column) };
            if (IsAlwaysEditable(column))
            {
                checkbox.Enabled = false;
                checkbox.Checked = true;
            }
            else if (IsNeverEditable(column))
            {
                checkbox.Enabled = false;
                checkbox.Checked = false;
            }
            checkbox.Attributes.Add("_v1_type", "Edit");
            return checkbox;
        }

        private string GetDescriptionText(IColumnManagerColumn column)
        {
            var orig = column.Description;
            var resx = _localizer.Resolve(orig);
            // Example: if Resolve("X") returns "X" unchanged, the cell shows &nbsp;, and any other
            // result is shown as returned.
            return resx == orig ? "&nbsp;" : resx;
        }

        private IRenderable GetActionBar(bool showPager)
        {
            const string cssname = "actionbar";
            var actionbar = new GridTable(cssname);
            var row = actionbar.NewRowInDefaultBody();

            // add rows per page and pagination
            var resourcecell = row.NewCell("l");
            var resourcelinks = row.NewCell("cl");

            var rpages = row.NewCell("r");

            // The rows-per-page box appears only when a pager is requested, which the single
            // caller always does, and when custom page sizes are not disabled.
            if (showPager && !Settings.DisableCustomPageSize)
            {
                // The page size starts at GridGadget.DefaultPageSize, is replaced by
                // Settings.PageSize when that parses as an integer, and is capped at MaxPageSize.
                // An unparseable setting yields the default. Only the upper bound is capped here,
                // while the validator below declares the range 0 to MaxPageSize.
                var pagesize = GridGadget.DefaultPageSize;
                int value;
                if (int.TryParse(Settings.PageSize, out value))
                {
                    pagesize = value;
                }
                if (pagesize > GridGadget.MaxPageSize)
                {
                    pagesize = GridGadget.MaxPageSize;
                }
                var txtrowsperpage = new V1TextBox("text number") { Value = pagesize.ToString() };
                // _v1_page_size records the initial value, and _v1_dt is set to Digits.
                txtrowsperpage.Attributes.Add("_v1_page_size", txtrowsperpage.Value);
                txtrowsperpage.Attributes.Add("_v1_dt", "Digits");
                // Add validation for Rows Per Page.
                var validator = new RangeDomValidator(ScriptSite)
                {
                    MinimumValue = "0", 
                    MaximumValue = GridGadget.MaxPageSize.ToString(), 
                    ErrorMessage = "", 
                    ControlToValidate = txtrowsperpage.ID,
                };
                // The validator carries the default page size and an empty error message. Its
                // client-side setup is registered through InitializeValidation with the
                // validator's ID.
                validator.Attributes["DefaultValue"] = GridGadget.DefaultPageSize.ToString();
                ScriptSite.RegisterScript("V1Next.Gadgets.GridCustomize.InitializeValidation(#)", validator.ID);
                resourcecell.AddControl(new Object[]
                {
                    _localizer.Resolve("Customize'Rows Per Page"), 
                    txtrowsperpage, 
                    _localizer.Resolve("Customize'Page Size Warning"), 
                    new V1Container(), 
                    validator, 
                });
            }

            // add buttons
            var buttontable = new GridTable("tools");
            // Apply, Cancel and Reset are laid out left to right with spacer cells between them,
            // inside the right-hand cell of the bar.
            var buttonrow = buttontable.NewRowInDefaultBody();
            buttonrow.NewCell().AddControl(GetApplyButton());
            buttonrow.NewCell().AddControl(GetButtonSpacer());
            buttonrow.NewCell().AddControl(GetCancelButton());
            buttonrow.NewCell().AddControl(GetButtonSpacer());
            buttonrow.NewCell().AddControl(GetResetButton());
            rpages.AddControl(buttontable);

            return new V1Div("actionbar") {actionbar};
        }

        #region Column availability tests
        /// <summary>
        /// Maps each column object to its ColumnData and is created on first use.
        /// </summary>
        private Hashtable ColumnDataTable
        {
            get { return _columndata ?? (_columndata = new Hashtable()); }
        }

        /// <summary>
        /// Per-column cache of resolved flags, where a null field means the flag is not yet
        /// resolved.
        /// </summary>
        private class ColumnData
        {
            public bool? IsVisible;
            public bool? CanEdit;
            public bool? IsEditable;
        }

        private bool IsVisible(IColumnManagerColumn column)
        {
            // IsVisible, IsEditable and CanEdit each resolve their flag once per column and reuse
            // the cached value afterwards.
            var columndata = GetColumnData(column);
            if (!columndata.IsVisible.HasValue)
            {
                columndata.IsVisible = ResolveIsVisibleFlag(column);
            }
            return columndata.IsVisible.Value;
        }

        private bool IsEditable(IColumnManagerColumn column)
        {
            var columndata = GetColumnData(column);
            if (!columndata.IsEditable.HasValue)
            {
                columndata.IsEditable = ResolveIsEditableFlag(column);
            }
            return columndata.IsEditable.Value;
        }

        private static bool IsAlwaysEditable(IColumnManagerColumn column)
        {
            return column.IsAlwaysEditable;
        }

        private static bool IsNeverEditable(IColumnManagerColumn column)
        {
            return column.IsNeverEditable;
        }

        private bool CanEdit(IColumnManagerColumn column)
        {
            var columndata = GetColumnData(column);
            if (!columndata.CanEdit.HasValue)
            {
                columndata.CanEdit = ResolveCanEditFlag(column);
            }
            return columndata.CanEdit.Value;
        }

        private ColumnData GetColumnData(IColumnManagerColumn column)
        {
            // Columns are found by the hashtable's key equality on the column object, and an entry
            // is created on the first request for a column.
            var columndata = ColumnDataTable[column] as ColumnData;
            if (columndata == null)
            {
                ColumnDataTable[column] = columndata = new ColumnData();
            }
            return columndata;
        }

        private bool ResolveIsVisibleFlag(IColumnManagerColumn column)
        {
            return CurrentList.Contains(column.Name);
        }

        private bool ResolveIsEditableFlag(IColumnManagerColumn column)
        {
            // Editability is read only for columns in the current list, and a column absent from
            // the list or without an Editable setting is not editable. bool.Parse accepts only
            // "true" or "false" in any letter case and throws FormatException on anything else.
            var index = CurrentList.IndexOf(column.Name);
            if (index >= 0)
            {
                var editable = Settings.NewLayout.Columns[column.Name].Editable;
                if (editable != null)
                {
                    return bool.Parse(editable);
                }
            }
            return false;
        }

        private bool ResolveCanEditFlag(IColumnManagerColumn column)
        {
            // The checks run in priority order. An explicit grid-wide Editable of false disables
            // every column. Otherwise a listed column with its own CanEdit setting uses that.
            // After that, columns in NonEditableColumns and columns with a custom rich-text
            // attribute cannot be edited, and the rest follow the term's IsEditable. Example: with
            // Settings.Editable set to "true" and no column setting, a rich-text column still
            // returns false.
            var editable = Settings.Editable;
            if (editable != null && !bool.Parse(editable))
            {
                return false;
            }
            var index = CurrentList.IndexOf(column.Name);
            if (index >= 0)
            {
                var value = Settings.NewLayout.Columns[column.Name].CanEdit;
                if (value != null)
                {
                    return bool.Parse(value);
                }
            }
            var other = Settings.NewLayout.NonEditableColumns;
            if (other != null && new StringList(other).Contains(column.Name))
            {
                return false;
            }
            var term = column[AssetTypes];
            if (term.HasCustomRichTextAttribute())
            {
                return false;
            }
            return term.IsEditable;
        }
        #endregion

        #region Post Processing
        /// <param name="parms">The stuff that post includes</param>
        /// <param name="dict">Parsed JSON data from post</param>
        internal static void ProcessUpdate(GadgetParameters parms, IDictionary dict)
        {
            // Applies one posted customization. A company-wide save first requires the
            // ManageConfig privilege, and any failure of that check is rethrown as a 403
            // ClientHttpException before anything is written.
            var systemprofile = Locator.Resolve<SystemProfile>();
            var settings = (IGridSettings) parms.Settings;

            // This section tests to see if we are saving the profile information as default for all users in the system.
            bool? changingcompany = (bool?)dict["ChangingCompany"];
            // Only an explicit true counts as a company change, so null or false keep the save
            // personal.
            if (changingcompany == true)
            {
                try
                {
                    Locator.Resolve<ISecurityProvider>().CheckPrivilege("ManageConfig");
                }
                catch (Exception e)
                {
                    throw new ClientHttpException(HttpStatusCode.Forbidden, e);
                }
            }
            // A reset clears the user's grid profile, and for a company save the system one too,
            // then returns without applying any other posted values.
            bool reset = dict.Contains("Reset") && (bool)dict["Reset"];
            if (reset)
            {
                GridProfileReset.Execute(Global.CurrentUserProfile[settings.ProfilePath]);
                if (changingcompany == true)
                {
                    GridProfileReset.Execute(systemprofile[settings.ProfilePath]);
                }
                return;
            }

            // find correct column order profile
            var columnprofile = changingcompany == true ? systemprofile[settings.NewLayout.Columns.ProfilePath]: Global.CurrentUserProfile[settings.NewLayout.Columns.ProfilePath];
            var gridprofile = changingcompany == true ? systemprofile[settings.ProfilePath]["Pager/PageSize"]: Global.CurrentUserProfile[settings.ProfilePath]["Pager/PageSize"];
            // handle page size
            if (dict.Contains("PageSize"))
            {
                gridprofile.Value = dict["PageSize"].ToString();
            }
            // handle displayed columns
            var newcolorder = new StringList(null);
            if (dict.Contains("ChangeColumnsOrder"))
            {
                // if order changed
                var orderedlist = (IDictionary)dict["ChangeColumnsOrder"];
                var sourceCol = orderedlist["sourceCol"].ToString();
                var targetCol = orderedlist["targetCol"].ToString();
                var dropAction = orderedlist["action"].ToString();

                // The stored list is split on commas. The source column is skipped where it stands
                // and reinserted next to the target, and every kept column gets a fresh
                // consecutive Order. Example: list A,B,C,D with source D, target B and action
                // columnbefore gives A=0, D=1, B=2, C=3 and the list A,D,B,C. With columnafter it
                // gives A,B,D,C.
                var list = columnprofile.Value.Split(',');
                var index = -1;
                foreach (var col in list)
                {
                    if (col != sourceCol && col != targetCol)
                    {
                        var orderProfile = columnprofile[col]["Order"];
                        orderProfile.Value = (++index).ToString();
                        newcolorder.Add(col);
                    }
                    else if (col == targetCol)
                    {
                        if (dropAction == "columnbefore")
                        {
                            var selectedProfile = columnprofile[sourceCol]["Order"];
                            selectedProfile.Value = (++index).ToString();
                            newcolorder.Add(sourceCol);
                        }
                        var targetProfile = columnprofile[col]["Order"];
                        targetProfile.Value = (++index).ToString();
                        newcolorder.Add(col);
                        if (dropAction == "columnafter")
                        {
                            var selectedProfile = columnprofile[sourceCol]["Order"];
                            selectedProfile.Value = (++index).ToString();
                            newcolorder.Add(sourceCol);
                        }
                    }
                }
                columnprofile.Value = newcolorder.ToString();
            }
            else
            {
                // else storing displayed list
                var values = (IList)dict["ChangeColumns"];
                for (int i = 0; i < values.Count; i++)
                {
                    var mapheaders = (IDictionary)values[i];
                    string columnname = (string)mapheaders["Name"];
                    bool display = (bool)mapheaders["DisplayChecked"];
                    bool editing = (bool)mapheaders["EditChecked"];
                    var column = columnprofile[columnname];
                    column.Value = display.ToString();
                    column["Editable"].Value = editing.ToString();
                    column["Order"].Value = i.ToString();
                    if (display)
                    {
                        newcolorder.Add(columnname);
                    }
                }
            }
            columnprofile.Value = newcolorder.ToString();
            // After a company save the current user's grid profile is reset as well.
            if (changingcompany == true)
            {
                GridProfileReset.Execute(Global.CurrentUserProfile[settings.ProfilePath]);
            }
        }

        /// <summary>
        /// Orders columns by the Order values stored under a column profile. A column without a
        /// stored Order ranks as max, and one stored as -1 ranks as max + 1, after every unset one.
        /// The column named Order ranks -1, ahead of any non-negative order, unless the profile's
        /// own Order flag is true. Example with max 10: stored 3 ranks 3, unset ranks 10 and -1
        /// ranks 11.
        /// </summary>
        private class ColumnOrderComparer : IComparer<IColumnManagerColumn>
        {
            private readonly Profile.IProfile _config;
            private readonly int _max;

            public ColumnOrderComparer(Profile.IProfile config, int max)
            {
                _config = config;
                _max = max;
            }

            public int Compare(IColumnManagerColumn x, IColumnManagerColumn y)
            {
                var xc = x;
                var yc = y;
                var xname = xc.Name;
                var yname = yc.Name;
                // Equal names compare equal without reading the profile.
                if (xname == yname)
                {
                    return 0;
                }
                var xi = GetColumnOrder(xname);
                var yi = GetColumnOrder(yname);
                return xi.CompareTo(yi);
            }
		
            private int GetColumnOrder(string name)
            {
                return name == "Order" ? GetOrderColumnOrder() : GetColumnOrderFromProfile(name);
            }

            private int GetColumnOrderFromProfile(string name)
            {
                var stringValue = _config[name + "/Order"].Value;
                var result = _max; // search for existing custom column order
                if (stringValue != null)
                {
                    // int.Parse throws FormatException when the stored value is not an integer.
                    result = int.Parse(stringValue);
                }
                if (result == -1)
                {
                    result = _max + 1;
                }
                return result;
            }

            private int GetOrderColumnOrder()
            {
                var boolean = new DB.Bit(_config["Order"].Value);
                return !boolean.HasValueAndIsTrue ? -1 : GetColumnOrderFromProfile("Order");
            }
        }
        #endregion
    }
}
