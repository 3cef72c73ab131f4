/*
 * Switches, row by row, between attribute columns configured per asset type and goal style. The
 * constructor reads the AssetTypes children of the profile to set the column's asset types. For
 * the goal style current at that moment, it adds each child's configured attribute to the
 * selection. At render and export time, GetSetting reads AssetTypes/<asset type token>/<current
 * goal style> for the row's asset. It then builds a plain AttributeColumnTerm for that attribute,
 * or returns the Null setting when none is configured. Each cell method forwards to that term.
 */
using System.Linq;
using ElviRa;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web {
    public class GoalStyleSwitchColumn : CustomColumnTerm {
        private IGoalStyleSettingManager GoalStyleSettingManager {
            get { return Locator.Resolve<IGoalStyleSettingManager>(); }
        }

        private readonly AttributeSelection _needs = new AttributeSelection();

        public GoalStyleSwitchColumn(IProfile config) : base(config) {
            AddDefinitionsToSelection();
            Token = Name = "%" + Config.Name;
            Title = Token;
        }

        private void AddDefinitionsToSelection() {
            // The selection uses the goal style read here, while GetConfigForSetting reads the
            // current setting again on each call.
            GoalStyle key = GoalStyleSettingManager.GoalStyleSetting;
            var styles = Config["AssetTypes"];
            var children = new ChildEnumeratingProfile(styles);
            // Each child profile's name is used as an asset type token.
            AssetTypes = new AssetTypeSelection(children.Select(child => child.Name), Meta);

            foreach (var child in children) {
                AddDefinitionToSelection(child, key);
            }
        }

        private void AddDefinitionToSelection(IProfile config, GoalStyle key) {
            // Reads "<GoalStyle>/AttributeDefinition" under the child. A missing value, or a name
            // that Meta does not know, adds nothing.
            var name = config[key + "/AttributeDefinition"].Value;
            IAttributeDefinition def;
            if (name != null && Meta.TryGetAttributeDefinition(name, out def)) Selection.Add(def);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            var settings = GetSetting(args);

            // No attribute is configured for this asset type and goal style, so the cell renders
            // an empty container.
            if (settings.IsNull) {
                return new V1Container();
            }

            if (!settings.Editable) {
                // Sets ControlMode on the shared args object before delegating, so the attribute
                // column renders read-only.
                args.ControlMode = ControlMode.View;
            }
            
            return settings.ColumnTerm.GetCellContents(args);
        }

        private ColumnSetting GetSetting(CellArguments args) {
            IProfile config = GetConfigForSetting(args.Asset.AssetType.Token);

            string key = config["AttributeDefinition"].Value;

            if ( key == null ) {
                return ColumnSetting.Null;
            }

            // bool.Parse throws when Editable is absent or is not true/false (case-insensitive),
            // so every configured attribute needs an Editable entry.
            var editable = bool.Parse(config["Editable"].Value);

            // A new AttributeColumnTerm is built on every call; nothing is cached between rows.
            return new ColumnSetting(new AttributeColumnTerm(key), editable);
        }

        private IProfile GetConfigForSetting(string assetTypeToken) {
            string key = GoalStyleSettingManager.GoalStyleSetting.ToString();
            // Example: asset token "Epic" with setting text "A" reads AssetTypes/Epic/A.
            return Config["AssetTypes/" + assetTypeToken + "/" + key];
        }

        public override string GetStringValue(CellArguments args) {
            var setting = GetSetting(args);

            // A row without a configured attribute yields null here, as do raw text, export type
            // and export value.
            return setting.IsNull ? null : setting.ColumnTerm.GetStringValue(args);
        }

        public override string GetRawText(CellArguments args) {
            var setting = GetSetting(args);

            return setting.IsNull ? null : setting.ColumnTerm.GetRawText(args);
        }

        public override System.Type GetExportValueType(CellArguments args) {
            var setting = GetSetting(args);

            return setting.IsNull ? null : setting.ColumnTerm.GetExportValueType(args);
        }

        public override object GetExportValue(CellArguments args) {
            var setting = GetSetting(args);
            
            return setting.IsNull ? null : setting.ColumnTerm.GetExportValue(args);
        }

        private void AddAttributeToNeeds(IAttributeDefinition def) {
            _needs.Add(def);
        }

        public override AttributeSelection GetNeededAttributes(IControlManager controlManager) {
            // Starts from _needs, then adds what the control manager reports that each attribute
            // in Selection needs in order to render.
            return
                new AttributeSelection(_needs)
                {
                    Selection.SelectMany(
                        def => controlManager.GetNeededAttributes(def)
                    )
                };
        }

        public override AttributeSelection GetFilterSelection(IAssetType type) {
            IProfile config = GetConfigForSetting(type.Token);

            string key = config["AttributeDefinition"].Value;

            // Passes the configured name for the filtered asset type straight to
            // Helper.ToAttributeDefinition, without the null check that GetSetting makes.
            return new AttributeSelection {
                                              Helper.ToAttributeDefinition(key)
                                          };
        }

        /// <summary>
        /// Pairs the column term to forward to with whether it may be edited. The shared Null
        /// instance has no term and marks an unconfigured asset type; callers test for it through
        /// IsNull.
        /// </summary>
        private class ColumnSetting {
            private readonly ColumnTerm _ctb;
            private readonly bool _editable;

            public ColumnTerm ColumnTerm 
            {
                get { return _ctb; }
            }

            public bool Editable
            {
                get { return _editable; }
            }

            public ColumnSetting(ColumnTerm ctb, bool editable) {
                _ctb = ctb;
                _editable = editable;
            }

            private ColumnSetting() { }

            public bool IsNull {
                get { return _ctb == null; }
            }

            public readonly static ColumnSetting Null = new ColumnSetting();
        }
    }
}
