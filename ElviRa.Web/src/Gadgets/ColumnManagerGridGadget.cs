/*
 * Shows the custom columns known to Global.ColumnManager as a one-page grid, sorted by localized
 * heading. Each row can expand into the attribute terms of its column. The six column classes are
 * fixed descriptors with no sorting or hover. Each row builds a cell by checking which descriptor
 * class it was given. Custom profile columns get a read-only checkbox whose click runs a client
 * script. ProcessUpdate applies the posted editability flags back through the column manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Gadgets
{
    /// <summary>
    /// Cell type is decided by this class's runtime type in the row Content methods, so a new
    /// column needs a matching branch there.
    /// </summary>
    class ColumnTitleColumn : IColumn
    {
        public string Name => "ColumnTitle";

        public string Heading => Global.Loc.Resolve("SystemName");

        public bool IsValid => true;

        public bool IsSortable => false;

        public ColumnSelection.ColumnSort SortOrder => ColumnSelection.ColumnSort.None;

        public Justification Justify => Justification.Left;

        public bool IsHoverable => false;

        public string HoverUrl => null;

        public string CssClass => null;
    }

    class ColumnAssetTypeColumn : IColumn
    {
        public string Name => "ColumnAssetType";

        public string Heading => Global.Loc.Resolve("Type");

        public bool IsValid => true;

        public bool IsSortable => false;

        public ColumnSelection.ColumnSort SortOrder => ColumnSelection.ColumnSort.None;

        public Justification Justify => Justification.Left;

        public bool IsHoverable => false;

        public string HoverUrl => null;

        public string CssClass => null;
    }

    class ColumnHeadingColumn : IColumn
    {
        public string Name => "ColumnHeading";

        public string Heading => Global.Loc.Resolve("ColumnHeading'DisplayName");

        public bool IsValid => true;

        public bool IsSortable => false;

        public ColumnSelection.ColumnSort SortOrder => ColumnSelection.ColumnSort.None;

        public Justification Justify => Justification.Left;

        public bool IsHoverable => false;

        public string HoverUrl => null;

        public string CssClass => null;
    }

    class ColumnDescriptionColumn : IColumn
    {
        public string Name => "ColumnDescription";

        public string Heading => Global.Loc.Resolve("Description");

        public bool IsValid => true;

        public bool IsSortable => false;

        public ColumnSelection.ColumnSort SortOrder => ColumnSelection.ColumnSort.None;

        public Justification Justify => Justification.Left;

        public bool IsHoverable => false;

        public string HoverUrl => null;

        public string CssClass => null;
    }

    class ColumnActionLinksColumn : IColumn
    {
        public string Name => "ColumnActionLinks";

        /// <summary>
        /// The action-link column has no heading text.
        /// </summary>
        public string Heading => null;

        public bool IsValid => true;

        public bool IsSortable => false;

        public ColumnSelection.ColumnSort SortOrder => ColumnSelection.ColumnSort.None;

        public Justification Justify => Justification.Right;

        public bool IsHoverable => false;

        public string HoverUrl => null;

        public string CssClass => null;
    }

    class ColumnReadOnlyColumn : IColumn
    {
        public string Name => "ColumnReadOnly";

        public string Heading => Global.Loc.Resolve("ColumnHeading'ReadOnly");

        public bool IsValid => true;

        public bool IsSortable => false;

        public ColumnSelection.ColumnSort SortOrder => ColumnSelection.ColumnSort.None;

        public Justification Justify => Justification.Right;

        public bool IsHoverable => false;

        public string HoverUrl => null;

        public string CssClass => null;
    }

    /// <summary>
    /// Child row for one ColumnTerm inside an expanded custom column; it has no description or
    /// read-only cell.
    /// </summary>
    class ColumnContentRow : IRow
    {
        private ColumnTerm ctb;
        private IGridSettings settings;
        private IScriptSite buildersite;
        private IColumnManagerColumn prow;

        public ColumnContentRow(ColumnTerm ctb, IColumnManagerColumn row, IGridSettings settings, IScriptSite buildersite)
        {
            this.ctb = ctb;
            prow = row;
            this.settings = settings;
            this.buildersite = buildersite;
        }

        public IRenderable Content(IColumn column)
        {
            V1Span result = new V1Span();

            if (column is ColumnTitleColumn)
            {
                // The system name comes from the attribute definition that the term's token
                // resolves to.
                result.AddControl(ctb.Token.ToAttributeDefinition().Name);
            }
            else if (column is ColumnHeadingColumn)
            {
                result.AddControl(Global.Loc.Resolve(ctb.Title));
            }
            else if (column is ColumnAssetTypeColumn)
            {
                // The asset type is taken from the first term of the selection, so the selection
                // must not be empty.
                result.AddControl(Global.Loc.Resolve(ctb.Selection[0].AssetType.DisplayName));
            }
            else if (column is ColumnActionLinksColumn)
            {


                // The row passes itself to the menu builder, and the grid's configured Links build
                // the menu.
                FluffyActionMenuBuilder bob = new FluffyActionMenuBuilder(settings.Links, this, buildersite)
                {
                    MenuButtonType = ButtonClass.ButtonType.gridrow                        
                };
                result.AddControl(bob.Root);
            }

            // Cells with no content get a non-breaking space. Child rows always hit this in the
            // description and read-only columns.
            if (!result.HasControls)
            {
                result.AddControl("&nbsp;");
            }
            return result;
        }

        public bool IsClosed => false;

        public bool IsDragable => false;

        /// <summary>
        /// Combines the parent column name and term token, such as "Name/Token", so children of
        /// different columns don't collide.
        /// </summary>
        public string UniqueID => prow.Name + "/" + ctb.Token;

        public string Type => "ColumnTerm";

        public string RowClass => null;

        public bool HasChildren => false;
    }

    /// <summary>
    /// Top-level row for one custom column from the column manager.
    /// </summary>
    class ColumnRow : IRow
    {
        private IColumnManagerColumn prow;

        private IGridSettings settings;

        private IScriptSite buildersite;

        public ColumnRow(IColumnManagerColumn row, IGridSettings settings, IScriptSite buildersite)
        {
            prow = row;
            this.settings = settings;
            this.buildersite = buildersite;
        }

        public IRenderable Content(IColumn column)
        {
            V1Span result = new V1Span();

            if (column is ColumnTitleColumn)
            {
                // The system-name cell shows the raw Heading, and the heading cell shows its
                // localized form.
                result.AddControl(prow.Heading);
            }
            else if (column is ColumnHeadingColumn)
            {
                result.AddControl(Global.Loc.Resolve(prow.Heading));
            }
            else if (column is ColumnDescriptionColumn)
            {
                string resolvedDescription = Global.Loc.Resolve(prow.Description);
                // The description is shown only when localization changed it; if Resolve returns
                // the text unchanged, the cell stays blank.
                if (resolvedDescription != prow.Description)
                {
                    result.AddControl(resolvedDescription);
                }
            }
            else if (column is ColumnReadOnlyColumn && prow is ColumnManager.CustomProfileColumn)
            {
                V1CheckBox cb = new V1CheckBox(buildersite);
                cb.AddClass("checkbox");
                cb.Attributes.Add("align", "absmiddle");
                cb.Attributes.Add("data-customColumn", prow.Name);
                result.AddControl(cb);
                cb.ClickHandler = ScriptSite.FormatScript("V1.Gadgets.Grid.ToggleColumnEditability(this)");
                cb.Checked = prow.IsNeverEditable;

            }
            else if (column is ColumnActionLinksColumn)
            {
                FluffyActionMenuBuilder bob = new FluffyActionMenuBuilder(settings.Links, this, buildersite)
                {
                    MenuButtonType = ButtonClass.ButtonType.gridrow                      
                };
                result.AddControl(bob.Root);
            }

            if (!result.HasControls)
            {
                result.AddControl("&nbsp;");
            }

            return result;
        }

        public bool IsClosed => false;

        public bool IsDragable => false;

        /// <summary>
        /// The plain column name is the ID that GetChildren later passes to GetColumn to find this
        /// column's terms.
        /// </summary>
        public string UniqueID => prow.Name;

        public string Type => "Column";

        public string RowClass => null;

        public bool HasChildren
        {
            get
            {

                // Any AttributeColumnTerm makes the row expandable. GetChildRows also filters by
                // global visibility, so an expanded row can still yield no children.
                foreach (ColumnTerm ctb in prow.Selection)
                {
                    if (ctb is AttributeColumnTerm)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }

    [Settings(typeof(GridSettings))]
    public class ColumnManagerGridGadget : GenericGridGadget, IGridInfo
    {
        /// <summary>
        /// Both arrays are built on first access and then reused for this gadget instance.
        /// </summary>
        private IColumn[] _columns;
        private IRow[] _rows;

        protected override IGridInfo Info => this;

        public IColumn[] Columns
        {
            get
            {
                if (_columns == null)
                {
                    // This array order is the on-screen column order.
                    _columns = new IColumn[]
                        {   
                            new ColumnHeadingColumn(),
                            new ColumnTitleColumn(),
                            new ColumnAssetTypeColumn(),
                            new ColumnReadOnlyColumn(),
                            new ColumnDescriptionColumn(),
                            new ColumnActionLinksColumn()
                        };
                }
                return _columns;
            }
        }

        public IRow[] Rows
        {
            get
            {
                if (_rows == null)
                {
                    ArrayList rows = new ArrayList();
                    // Only custom columns are listed, ordered by their localized heading.
                    var cols = Global.ColumnManager.GetAllColumns().Where(column => column.IsCustom).OrderAlphabeticallyBy(column => Localizer.Resolve(column.Heading));
                    foreach (IColumnManagerColumn col in cols)
                    {
                        rows.Add(new ColumnRow(col, Settings, ScriptSite));
                    }
                    _rows = (IRow[])rows.ToArray(typeof(IRow));
                }
                return _rows;
            }
        }

        private IEnumerable<IRow> GetChildRows(string columnname)
        {
            // The expanded row ID is the column name. Its terms are sorted by localized name and
            // kept only if they are attribute terms visible in the global ambit.
            var col = Global.ColumnManager.GetColumn(columnname);
            var list = col.Selection.OrderAlphabeticallyBy(ctb => Localizer.Resolve(ctb.Name));
            return list.Where(ctb => ctb is AttributeColumnTerm && ctb.IsVisible(ElviRa.Web.Visibility.Ambit.Global)).Select(ctb => new ColumnContentRow(ctb, col, Settings, ScriptSite)).Cast<IRow>();
        }

        /// <summary>
        /// The grid is one page: start 0, unlimited size, and the total is the row count.
        /// </summary>
        public int TotalAvailable => Rows.Length;

        public int Start => 0;

        public int Size => int.MaxValue;

        public IRow[] GetChildren(string expandedRowID)
        {
            return GetChildRows(expandedRowID).ToArray();
        }

        public override OrderBase.OrderTerm RankOrder => null;

        public void Sort(string columnname, Order order)
        {
            // Sorting is not supported. Every column reports IsSortable false.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each entry maps a custom column name to a dictionary whose "isReadOnly" value is a
        /// boolean. The casts throw if the posted data has another shape.
        /// </summary>
        internal static void ProcessUpdate(GadgetParameters parms, IDictionary dic)
        {
            foreach (DictionaryEntry entry in dic)
            {
                var customColumnName = (string)entry.Key;
                var isReadOnlyValue = ((IDictionary)(entry.Value))["isReadOnly"];
                Global.ColumnManager.UpdateCustomColumnEditability(customColumnName, (bool)isReadOnlyValue);
            }
        }
    }
}
