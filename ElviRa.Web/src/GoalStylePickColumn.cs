/*
 * Stands in for whichever existing custom column the profile maps to the current goal style
 * setting. It forwards rendering, sorting, filtering, editability and export to that column. The
 * choice is made once in the constructor, so a later change to the goal style setting does not
 * affect an instance that already exists.
 */
using ElviRa;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web {
    public class GoalStylePickColumn : CustomColumnTerm {
        private CustomColumnTerm column;
        
        private IGoalStyleSettingManager GoalStyleSettingManager {
            get { return Locator.Resolve<IGoalStyleSettingManager>(); }
        }

        public GoalStylePickColumn(IProfile config) : base(config) {
            // Runs during construction, so the profile must already hold an entry for the current
            // goal style with a Column value that names a custom column.
            AddDefinitionsToSelection();
            Token = Name = "%" + Config.Name;
            Title = Token;
        }

        private void AddDefinitionsToSelection() {
            // The setting's ToString text is the key used under this column's profile.
            var key = GoalStyleSettingManager.GoalStyleSetting.ToString();
            column = ColumnSelection.GetCustomColumn(Config[key]["Column"].Value);
            // Adopts the wrapped column's asset types and attribute selection, so the query loads
            // what that column needs.
            AssetTypes = column.AssetTypes;
            Selection.Add(column.Selection);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            // Every override below simply forwards to the wrapped column. Members not overridden
            // here, such as GetRawText and GetNeededAttributes, are not forwarded and keep
            // CustomColumnTerm's behavior.
            return column.GetCellContents(args);
        }

        public override Justification Justification {
            get {
                return column.Justification;
            }
        }

        public override bool IsEditable {
            get {
                return column.IsEditable;
            }
        }

        public override bool IsFilterable {
            get {
                return column.IsFilterable;
            }
        }

        public override bool IsSortable {
            get {
                return column.IsSortable;
            }
        }

        public override void ApplySort(Order dir, Settings.IQuerySettings qs) {
            column.ApplySort(dir, qs);
        }

        public override ColumnSelection.ColumnSort GetSort(IQuery2 query) {
            return column.GetSort(query);
        }

        public override bool IsExportable {
            get {
                return column.IsExportable;
            }
        }

        public override string GetStringValue(CellArguments args) {
            return column.GetStringValue(args);
        }

        public override object GetExportValue(CellArguments args) {
            return column.GetExportValue(args);
        }

        public override System.Type GetExportValueType(CellArguments args) {
            return column.GetExportValueType(args);
        }

        public override AttributeSelection GetFilterSelection(IAssetType type) {
            return column.GetFilterSelection(type);
        }
    }
}
