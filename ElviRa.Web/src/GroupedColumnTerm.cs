/*
 * Combines several column terms into one grid column, taken either from a named entry in a layout
 * profile or from a column registered with the global column manager. Per-cell calls for contents,
 * attribute, string and export values, and export type go to the first child whose asset types
 * include an ancestor or descendant of the row's asset type. Sorting, editability and
 * exportability are aggregated over all children. The attribute selection and asset types are
 * built from the children, so the group fetches and covers everything any child needs. Child order
 * in the selection decides which child wins when several match a row.
 */
using System;
using System.Linq;
using ElviRa.Profile;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.ControlManager;

namespace ElviRa.Web {
    public class GroupedColumnTerm : ColumnTerm {
        private ColumnSelection _cs;

        public ColumnSelection ColumnSelection {
            get {
                return _cs;
            }
        }

        /// <summary>
        /// Editable as soon as any child is editable; an empty selection is not editable.
        /// </summary>
        public override bool IsEditable {
            get {
                foreach(ColumnTerm ctb in ColumnSelection.Columns) {
                    if(ctb.IsEditable) {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Sortable only when every child is sortable, so an empty selection counts as sortable;
        /// IsExportable below follows the same rule.
        /// </summary>
        public override bool IsSortable {
            get {
                foreach(ColumnTerm ctb in ColumnSelection.Columns) {
                    if(!ctb.IsSortable) {
                        return false;
                    }
                }
                return true;
            }
        }

        public override bool IsExportable {
            get {
                foreach(ColumnTerm ctb in ColumnSelection.Columns) {
                    if(!ctb.IsExportable) {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// An empty group falls back to Left, and a single child keeps its own justification. With
        /// several children the shared value is used when all of them agree, otherwise Center; for
        /// example, a Left child and a Right child give Center.
        /// </summary>
        public override Justification Justification {
            get {
                if(ColumnSelection.Count == 0) {
                    return Justification.Left;
                }

                if(ColumnSelection.Count == 1) {
                    return ColumnSelection[0].Justification;
                }

                bool allSame = true;
                Justification first = ColumnSelection[0].Justification;

                foreach(ColumnTerm ctb in ColumnSelection) {
                    Justification just = ctb.Justification;

                    if(just != first) {
                        allSame = false;
                        break;
                    }
                }

                if(allSame) {
                    return first;
                }

                return Justification.Center;
            }
        }

        /// <summary>
        /// Returns the child profile named by token, or null when that child has no value.
        /// </summary>
        private IProfile FindInTree(String token, IProfile layout) {
            IProfile column = layout[token];

            if(column.Value == null) {
                return null;
            }

            return column;
        }

        /// <summary>
        /// Searches the given layout first and then follows a chain of fallback layouts, where each
        /// profile's Value names the child profile to search next. The walk stops at the first
        /// match, at a profile whose Value is "#", or at one with no Value. For example, a layout
        /// whose Value is "Base" is followed by a search in its "Base" child.
        /// </summary>
        private IProfile FindColumnConfig(IProfile layout, String token) {
            IProfile column = null;

            if(layout == null) {
                throw new ArgumentNullException("layout", "Layout Profile cannot be null");
            }

            IProfile pl = layout;

            while(true) {
                column = FindInTree(token, pl);

                if((column != null) || (pl.Value == "#") || (pl.Value == null)) {
                    break;
                }

                pl = pl[pl.Value];
            }

            if(column == null) {
                return null;
            }

            return column;
        }

        /// <summary>
        /// When the layout has no entry for the token, the column comes from the global column
        /// manager instead, and its selection is flattened before attributes are collected. A token
        /// unknown there too throws.
        /// </summary>
        public GroupedColumnTerm(IProfile layout, String token) {
            IProfile column = FindColumnConfig(layout, token);

            if(column == null) {
                IColumnManagerColumn c = Global.ColumnManager.GetColumn(token);
                if(c == null) {
                    throw new Exception("Could not find " + token + " in column manager.");
                }

                AssetTypes = c.AssetTypes;
                _cs = c.Selection;
                Selection = c.Selection.Flatten().GetAttributeSelection();
                return;
            }

            Title = column.Value;
            Name = "$" + column.Name;
            Token = "$" + column.Name;
            String hidden = column["Hidden"].Value;

            // A hidden entry returns here, after the title, name and token are set but before the
            // child selection and asset types are assigned. A Hidden value that is not a valid
            // boolean makes bool.Parse throw.
            if((hidden != null) && bool.Parse(hidden)) {
                return;
            }

            _cs = new ColumnSelection(column["Selection"].Value);
            Selection = ColumnSelection.GetAttributeSelection();

            // Asset types are the union of all children's asset types, so any row type a child
            // handles is covered by the group.
            AssetTypes = new AssetTypeSelection(ColumnSelection.Columns.SelectMany(ctb => ctb.AssetTypes));
        }

        /// <summary>
        /// Builds a group directly from an existing selection; the name becomes the title and, with
        /// a "$" prefix, the name and token.
        /// </summary>
        public GroupedColumnTerm(ColumnSelection sel, string name) {
            _cs = sel;
            Title = name;
            Name = "$" + name;
            Token = "$" + name;
            Selection = ColumnSelection.GetAttributeSelection();

            AssetTypes = new AssetTypeSelection(ColumnSelection.Columns.SelectMany(ctb => ctb.AssetTypes));
        }

        /// <summary>
        /// Merges each child's needed attributes; with no children the result is an empty
        /// selection.
        /// </summary>
        public override AttributeSelection GetNeededAttributes(IControlManager controlManager) {
            AttributeSelection result = new AttributeSelection();

            foreach(ColumnTerm ct in ColumnSelection.Columns) {
                result = AttributeSelection.Merge(result, ct.GetNeededAttributes(controlManager));
            }
            return result;
        }

        /// <summary>
        /// The first matching child renders the cell; a row that no child handles gets an empty
        /// span.
        /// </summary>
        public override V1ControlRenderer GetCellContents(CellArguments args) {
            foreach(ColumnTerm ctb in ColumnSelection.Columns) {
                if(ctb.AssetTypes.IncludesAncestorOrDescendantOf(args.Asset.AssetType)) {
                    return ctb.GetCellContents(args);
                }
            }

            return new V1Span();
        }

        /// <summary>
        /// Returns null when no child covers the asset's type.
        /// </summary>
        public override IAttribute GetAttribute(CellArguments args, Asset a) {
            foreach(ColumnTerm ctb in this.ColumnSelection.Columns) {
                if(ctb.AssetTypes.IncludesAncestorOrDescendantOf(a.AssetType))
                    return ctb.GetAttribute(args, a);
            }
            return null;
        }

        /// <summary>
        /// Reports the first child sort other than None, so the earliest sorted child in selection
        /// order determines the group's sort state.
        /// </summary>
        public override ColumnSelection.ColumnSort GetSort(IQuery2 query) {
            foreach(ColumnTerm ctb in ColumnSelection.Columns) {
                ColumnSelection.ColumnSort current = ctb.GetSort(query);

                if(current != ColumnSelection.ColumnSort.None) {
                    return current;
                }
            }
            return ColumnSelection.ColumnSort.None;
        }

        /// <summary>
        /// Applies the same direction to every child, so each child's ordering is added to the
        /// query settings.
        /// </summary>
        public override void ApplySort(Order dir, IQuerySettings qs) {
            foreach(ColumnTerm ctb in ColumnSelection.Columns) {
                ctb.ApplySort(dir, qs);
            }
        }

        /// <summary>
        /// The value methods below use the same first-match routing as GetCellContents and fall
        /// back to the base implementation when no child covers the row.
        /// </summary>
        public override string GetStringValue(CellArguments args) {
            foreach(ColumnTerm ctb in ColumnSelection.Columns) {
                if(ctb.AssetTypes.IncludesAncestorOrDescendantOf(args.Asset.AssetType)) {
                    return ctb.GetStringValue(args);
                }
            }
            return base.GetStringValue(args);
        }

        public override object GetExportValue(CellArguments args) {
            foreach(ColumnTerm ctb in ColumnSelection.Columns) {
                if(ctb.AssetTypes.IncludesAncestorOrDescendantOf(args.Asset.AssetType)) {
                    return ctb.GetExportValue(args);
                }
            }

            return base.GetExportValue(args);
        }

        public override Type GetExportValueType(CellArguments args) {
            foreach(ColumnTerm ctb in ColumnSelection.Columns) {
                if(ctb.AssetTypes.IncludesAncestorOrDescendantOf(args.Asset.AssetType)) {
                    return ctb.GetExportValueType(args);
                }
            }

            return base.GetExportValueType(args);
        }
    }
}
