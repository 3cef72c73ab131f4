/*
 * Grid column that delegates each row's cell to another column term chosen for that row. For each
 * asset type under the profile's AssetTypes node, a node value of "switch" means the first child
 * whose predicate evaluates true supplies the column and its editability. Otherwise, the child
 * named after the type's tracking level from IEffortTrackingSettingManager supplies them. The
 * constructor selects the attributes those candidates need and collects predicate inputs into
 * _needs. Rendering, sorting and export call GetSetting per row and forward to the chosen term,
 * falling back to the base class or to null when nothing matches.
 */
using System;
using System.Linq;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Filters;
using ElviRa.Web.Predicates;
using ElviRa.Web.Util;

namespace ElviRa.Web {

    public class TrackingSwitchColumn : CustomColumnTerm {
        /// <summary>
        /// GetNodeType parses the node value case-insensitively. A missing value means Default, and
        /// any text other than the two names makes Enum.Parse throw ArgumentException.
        /// </summary>
        private enum NodeType { Default, Switch }


        /// <summary>
        /// Holds the attributes that switch predicates read. They are returned by
        /// GetNeededAttributes but are not added to Selection.
        /// </summary>
        private readonly AttributeSelection _needs = new AttributeSelection();

        public TrackingSwitchColumn(IProfile config) : base(config) {
            AddDefinitionsToSelection();
            // Token, Name and Title all become "%" followed by the profile node name.
            Token = Name = "%" + Config.Name;
            Title = Token;
        }

        private void AddDefinitionsToSelection() {
            var assetTypes = Config["AssetTypes"];
            var enumerable = new ChildEnumeratingProfile(assetTypes);
            // The child node names under AssetTypes are the asset type tokens.
            AssetTypes = new AssetTypeSelection(enumerable.Select(child => child.Name), Meta);
            foreach (var assetType in enumerable) {
                AddPredicateToSelection(assetType);
                // Each call returns unless its key matches the type's current tracking level, so
                // at most one of the three level attributes is selected per default node.
                AddDefinitionToSelection(assetType, "On");
                AddDefinitionToSelection(assetType, "Off");
                AddDefinitionToSelection(assetType, "Mix");
            }
        }

        private void AddPredicateToSelection(IProfile config) {
            if (GetNodeType(config) != NodeType.Switch) {
                return;
            }
            var switchSettings = new ChildEnumeratingProfile(config);
            foreach (var switchValue in switchSettings) {
                // The attributes the predicate reads go to _needs, while the linked column's
                // attributes go to Selection.
                var predicate = Predicate.CreatePredicate(switchValue.Value);
                foreach (var def in predicate.NeededAttributes) {
                    AddAttributeToNeeds(def);
                }

                // Only the first term parsed from the child's AttributeDefinition is used,
                // matching GetSettingFromPredicate.
                var linkedProperty = new ColumnSelection(switchValue["AttributeDefinition"].Value)[0];
                foreach (var def in linkedProperty.Selection) {
                    AddAttributeToSelection(def);
                }
            }
        }

        private static IEffortTrackingSettingManager TrackingInfo {
            // The manager is resolved from the locator on every access.
            get { return Locator.Resolve<IEffortTrackingSettingManager>(); }
        }

        private void AddDefinitionToSelection(IProfile config, string key) {
            if (GetNodeType(config) == NodeType.Switch) {
                return;
            }
            if (TrackingInfo.GetTrackingLevel(config.Name) !=
                (TrackingLevel)Enum.Parse(typeof(TrackingLevel), key, true)) {
                return;
            }
            var name = config[key + "/AttributeDefinition"].Value;

            IAttributeDefinition def;
            // TryGetAttributeDefinition lets a missing or unknown name be skipped without an
            // error.
            if (Meta.TryGetAttributeDefinition(name, out def)) {
                AddAttributeToSelection(def);
            }
        }

        private static NodeType GetNodeType(IProfile config) {
            var value = (config.Value ?? "default");
            return (NodeType)Enum.Parse(typeof(NodeType), value, true);
        }

        private void AddAttributeToSelection(IAttributeDefinition def) {
            Selection.Add(def);
        }

        public override Controls.V1ControlRenderer GetCellContents(CellArguments args) {
            var setting = GetSetting(args);
            if (setting.IsNull) {
                return new V1Container();
            }
            if (!setting.Editable) {
                // ControlMode is changed on the args object itself, so the caller sees View after
                // this call.
                args.ControlMode = ControlMode.View;
            }
            return setting.ColumnTerm.GetCellContents(args);
        }

        private ColumnSetting GetSetting(CellArguments args) {
            // The node path is "AssetTypes/" followed by the row's asset type token.
            var assetTypeConfig = Config["AssetTypes/"+args.Asset.AssetType.Token];
            var nodeType = GetNodeType(assetTypeConfig);
            switch (nodeType) {
            case NodeType.Default:
                return GetSettingFromDefault(args);
            case NodeType.Switch:
                return GetSettingFromPredicate(args);
            default:
                return ColumnSetting.Null;
            }

        }

        private ColumnSetting GetSettingFromDefault(CellArguments args) {
            var assetType = args.Asset.AssetType.Token;
            var trackingLevel = TrackingInfo.GetTrackingLevel(assetType).ToString();
            // The child is named by the tracking level's ToString, read again for each row.
            var setting = Config["AssetTypes/" +assetType+ "/" + trackingLevel];
            var column = setting["AttributeDefinition"].Value;
            // Boolean.Parse throws when Editable is missing or is not "true" or "false" in any
            // letter case.
            var editable = Boolean.Parse(setting["Editable"].Value);
            return new ColumnSetting(new AttributeColumnTerm(column), editable);
        }


        private ColumnSetting GetSettingFromPredicate(CellArguments args) {
            var predicateArgs = CreatePredicateArguments(args);
            var profile = Config["AssetTypes/" + args.Asset.AssetType.Token];
            var switchSettings = new ChildEnumeratingProfile(profile);
            // Children are tried in profile order and the first predicate that evaluates true
            // wins, so later matches are ignored.
            foreach (var switchTrue in switchSettings) {
                var switchValue = switchTrue.Value;
                if (!Predicate.EvaluateToken(switchValue, predicateArgs)) {
                    continue;
                }
                var columnName = switchTrue["AttributeDefinition"].Value;
                var editable = Boolean.Parse(switchTrue["Editable"].Value);
                return new ColumnSetting(new ColumnSelection(columnName)[0], editable);

            }
            return ColumnSetting.Null;
        }

        private class ColumnSetting {
            /// <summary>
            /// Shared sentinel for "no match". The private constructor leaves _ctb null, which is
            /// what IsNull tests.
            /// </summary>
            public static readonly ColumnSetting Null = new ColumnSetting();

            private readonly ColumnTerm _ctb;
            private readonly bool _editable;

            public ColumnTerm ColumnTerm { get { return _ctb; } }
            public bool Editable { get { return _editable; } }

            public ColumnSetting(ColumnTerm ctb, bool editable) {
                _ctb = ctb;
                _editable = editable;
            }

            private ColumnSetting() { }

            public bool IsNull { get { return _ctb == null; } }
        }

        public override Justification Justification {
            get { return Justification.Center; }
        }

        public override bool IsEditable {
            get { return true; }
        }

        public override bool IsSortable {
            get { return true; }
        }

        public override IAttribute GetAttribute(CellArguments args, Asset a) {
            // A null args goes straight to the base class, because GetSetting would dereference
            // args.
            if (args == null) {
                return base.GetAttribute(null, a);
            }
            var setting = GetSetting(args);
            if (!setting.IsNull) {
                return setting.ColumnTerm.GetAttribute(args, a);
            }

            return base.GetAttribute(args, a);
        }

        public override string GetDataType(CellArguments args) {
            var setting = GetSetting(args);
            if (!setting.IsNull) {
                return setting.ColumnTerm.GetDataType(args);
            }

            return base.GetDataType(args);
        }

        public override string GetToken(CellArguments args) {
            var setting = GetSetting(args);
            if (!setting.IsNull) {
                return setting.ColumnTerm.GetToken(args);
            }

            return base.GetToken(args);
        }

        public override bool GetIsEditable(CellArguments args) {
            var setting = GetSetting(args);
            if (!setting.IsNull) {
                return setting.Editable;
            }

            return base.GetIsEditable(args);
        }

        private static void ApplySort(Order dir, IAttributeDefinition def, IQuery2 q) {
            if (q.OrderBy.Count == 4) {
                q.OrderBy = new OrderBy(new[] {q.OrderBy[1], q.OrderBy[2]});
            }
            q.OrderBy = q.OrderBy.MajorSort(def, dir);
        }

        public override void ApplySort(Order dir, Settings.IQuerySettings qs) {
            // Each sort attribute is passed to the base class in turn with the same direction.
            foreach (var def in SortAttributes) {
                base.ApplySort(def, dir, qs);
            }
        }

        private AttributeSelection SortAttributes {
            get {
                // SortByAttributeDefinition replaces the sort attributes when set. Otherwise a
                // clone of Selection is returned, so callers cannot change Selection through it.
                var sortAttributeDefinition = Config["SortByAttributeDefinition"].Value;
                return sortAttributeDefinition != null
                    ? new AttributeSelection(sortAttributeDefinition, Global.MetaModel)
                    : Selection.Clone();
            }
        }

        public override ColumnSelection.ColumnSort GetSort(IQuery2 query) {
            IQuery2 q = query;
            IAttributeDefinition ordering = Selection[0];
            // The same profile override as SortAttributes is applied here, so the reported sort
            // direction matches the attribute that was sorted.
            if (Config["SortByAttributeDefinition"].Value != null) {
                ordering = Meta.GetAttributeDefinition(Config["SortByAttributeDefinition"].Value);
            }
            while (q != null) {
                if (q.OrderBy[ordering] != null) {
                    return ColumnSelection.GetColumnSort(q.OrderBy[ordering].Direction);
                }
                q = q.SubQuery;
            }
            return base.GetSort(query);
        }

        public override bool IsExportable {
            get { return true; }
        }

        public override string GetStringValue(CellArguments args) {
            var setting = GetSetting(args);
            // When no setting matches the row, the string, export value, raw text and export type
            // are all null.
            return !setting.IsNull ? setting.ColumnTerm.GetStringValue(args) : null;
        }

        public override object GetExportValue(CellArguments args) {
            var setting = GetSetting(args);
            return !setting.IsNull ? setting.ColumnTerm.GetExportValue(args) : null;
        }

        public override string GetRawText(CellArguments args) {
            var setting = GetSetting(args);
            return !setting.IsNull ? setting.ColumnTerm.GetRawText(args) : null;
        }

        public override Type GetExportValueType(CellArguments args) {
            var setting = GetSetting(args);
            return !setting.IsNull ? setting.ColumnTerm.GetExportValueType(args) : null;
        }

        private void AddAttributeToNeeds(IAttributeDefinition def) {
            _needs.Add(def);
        }

        public override AttributeSelection GetNeededAttributes(IControlManager controlManager) {
            // The collection initializer adds the needs of every selected attribute, as reported
            // by the control manager, to a copy of _needs.
            return new AttributeSelection(_needs)
                   {
                       Selection.SelectMany(def => controlManager.GetNeededAttributes(def))
                   };
        }
    }
}
