/*
 * Builds a two-level, read-only grid of notification event definitions that can be subscribed to.
 * The top-level rows are asset types that have at least one non-hidden event definition and that
 * the visibility manager accepts. Expanding a type row passes its Oid token to GetChildren, which
 * queries that type's non-hidden event definitions and returns them as leaf rows, each with an
 * add-subscription menu. The gadget is its own IGridInfo: it has three fixed columns, puts every
 * row on one page, ignores sorting and hides the apply, reset, export and refresh controls.
 * MetaModel and VisibilityManager must be set before Rows or GetChildren is read, since building
 * rows uses both.
 */
using System;
using System.Collections.Generic;

using ElviRa.Meta;
using ElviRa.Web.Controls;
using ElviRa.Web.Injection;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Settings;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Gadgets {
    [Settings(typeof(GridSettings))]
    public class EventDefinitionsGridGadget : GenericGridGadget, IGridInfo, INeedMetaModel, INeedVisibilityManager {
        /// <summary>
        /// Built on the first read of Columns and reused after that.
        /// </summary>
        private IColumn[] _columns;
        /// <summary>
        /// Filled on the first read of Rows, so one instance never queries the top-level types
        /// again.
        /// </summary>
        private IRow[] _rows;
        private IMetaModel _meta;

        /// <summary>
        /// Each read registers and announces the settings sync channel before the base class builds
        /// the element.
        /// </summary>
        protected override ICompositeRenderable TopLevelElement {
            get {
                RegisterSync(Settings.SyncChannel);
                AnnounceSync(Settings.SyncChannel);
                return base.TopLevelElement;
            }
        }

        /// <summary>
        /// The column order is Title, Description, ActionLinks. Each row's Content method picks
        /// what to show by the runtime type of the column, not by its position.
        /// </summary>
        public IColumn[] Columns {
            get {
                if(_columns == null) {
                    var cols = new List<IColumn>();
                    cols.Add(new TitleColumn());
                    cols.Add(new DescriptionColumn());
                    cols.Add(new ActionLinksColumn());
                    _columns = cols.ToArray();
                }
                return _columns;
            }
        }

        /// <summary>
        /// TotalAvailable also reads this property, so whichever is read first runs the asset-type
        /// query.
        /// </summary>
        public IRow[] Rows { get { return _rows ?? (_rows = GetTopLevelRows()); } }

        /// <summary>
        /// expandedRowID is a TypeRow's UniqueID, which is the asset type's Oid token.
        /// </summary>
        public IRow[] GetChildren(string expandedRowID) { return GetChildRows(expandedRowID); }
        
        /// <summary>
        /// Queries AssetType assets for their Name only, maps each name back to the meta asset
        /// type, and drops any type the visibility manager rejects.
        /// </summary>
        private TypeRow[] GetTopLevelRows() {
            var rows = new List<TypeRow>();
            
            IAssetType assetType = _meta.GetAssetType("AssetType");

            var query = new Query2(assetType);
            IAttributeDefinition typeNameAttr = assetType.GetAttributeDefinition("Name");
            
            query.Selection.Add(typeNameAttr);
            // The bracketed filter on the EventDefinitions path keeps only asset types with at
            // least one event definition whose IsHidden is false.
            query.Filter.Exists(assetType.GetAttributeDefinition("EventDefinitions[IsHidden='false']"));
            
            var results = DataRetriever.Retrieve(query);

            foreach(var assetTypeAsset in results.Assets) {
                string typeName = (string)assetTypeAsset.GetAttribute(typeNameAttr).Value;
                IAssetType type = _meta.GetAssetType(typeName);
                if(VisibilityManager.IsVisible(type)) {
                    rows.Add(new TypeRow(type, assetTypeAsset.Oid));
                }
            }

            // The ordinal comparison of localized titles sorts by character code, so "Zeta" comes
            // before "alpha".
            rows.Sort(AssetTypeCompare);

            return rows.ToArray();
        }
        
        /// <summary>
        /// Turns the token back into the asset type's Oid. It then selects that type's event
        /// definitions, minus hidden ones, with their own Name and the owning type's name.
        /// </summary>
        private IRow[] GetChildRows(string rowOidToken) {
            var rows = new List<EventDefinitionRow>();

            Oid assetTypeOid = Oid.FromToken(rowOidToken, _meta);

            IAssetType assetType = _meta.GetAssetType("EventDefinition");

            var query = new Query2(assetType);

            query.Filter.Include(assetType.GetAttributeDefinition("Asset"), assetTypeOid);
            query.Filter.Exclude(assetType.GetAttributeDefinition("IsHidden"), true);
            query.Selection.Add(assetType.NameAttribute);

            // Asset.Name reads the owning asset type's name through the Asset relation.
            IAttributeDefinition eventDescriptor = assetType.GetAttributeDefinition("Asset.Name");
            query.Selection.Add(eventDescriptor);

            var results = DataRetriever.Retrieve(query);

            foreach(var assetEventNames in results.Assets) {
                // Joins the two names with a dot: type "Story" and event "Created" give
                // "Story.Created". The meta model is then asked for the event definition under
                // that key.
                var descriptor =
                    assetEventNames.GetAttribute(eventDescriptor).Value +
                    "." +
                    assetEventNames.GetAttribute(assetType.NameAttribute).Value;

                var eventDef = _meta.GetEventDefinition(descriptor);
                // The row keeps the event definition asset's Oid for its UniqueID and for the
                // subscription action.
                rows.Add(new EventDefinitionRow(assetEventNames.Oid, eventDef, ScriptSite));
            }

            rows.Sort(EventDefintionCompare);

            return rows.ToArray();
        }
        
        /// <summary>
        /// Both comparers order rows by localized TitleText using an ordinal, case-sensitive
        /// comparison.
        /// </summary>
        private int AssetTypeCompare(TypeRow x, TypeRow y) { return string.CompareOrdinal(x.TitleText, y.TitleText); }
        
        private int EventDefintionCompare(EventDefinitionRow x, EventDefinitionRow y) { return string.CompareOrdinal(x.TitleText, y.TitleText); }

        /// <summary>
        /// The gadget answers its own grid-info queries.
        /// </summary>
        protected override IGridInfo Info { get { return this; } }

        public int TotalAvailable { get { return Rows.Length; } }

        /// <summary>
        /// Start 0 with Size int.MaxValue describes one page that holds every top-level row.
        /// </summary>
        public int Start { get { return 0; } }

        public int Size { get { return int.MaxValue; } }

        protected override bool ShowingApplyButton { get { return false; } }

        protected override bool ShowingResetButton { get { return false; } }

        protected override bool ShowExportLink { get { return false; } }

        protected override bool ShowRefreshLink { get { return false; } }

        /// <summary>
        /// Null means no rank ordering is applied.
        /// </summary>
        public override OrderBase.OrderTerm RankOrder { get { return null; } }

        /// <summary>
        /// Sort requests are ignored; every column also reports IsSortable as false.
        /// </summary>
        public void Sort(string columnname, Order order) { }

        /// <summary>
        /// Write-only; set before any rows are built, because both queries read it.
        /// </summary>
        public IMetaModel MetaModel { set { _meta = value; } }

        public IVisibilityManager VisibilityManager { private get; set; }

        /// <summary>
        /// A top-level row for one asset type. HasChildren is always true, so the grid offers
        /// expansion even before the child query runs.
        /// </summary>
        public class TypeRow : IRow {
            IAssetType _type;
            Oid _assetTypeOid;
            private string _titleText;

            public TypeRow(IAssetType assetType, Oid assetTypeOid) {
                _type = assetType;
                _assetTypeOid = assetTypeOid;
            }

            /// <summary>
            /// Only the Title column shows text; other columns get a non-breaking space so their
            /// cells are not empty.
            /// </summary>
            public IRenderable Content(IColumn column) {
                var row = new V1Container();
                if(column is TitleColumn) {
                    row.AddControl(TitleText);
                } else {
                    row.AddControl("&nbsp;");
                }
                return row;
            }

            /// <summary>
            /// Localizes the key made from the type's DisplayName plus "'NotificationCategory", and
            /// caches the result after the first resolution.
            /// </summary>
            public string TitleText { get { return _titleText ?? (_titleText = Global.Loc.Resolve(_type.DisplayName + "'NotificationCategory")); } }
            public bool IsClosed { get { return false; } }
            public bool IsDragable { get { return false; } }
            /// <summary>
            /// This token comes back as the expandedRowID in GetChildren.
            /// </summary>
            public string UniqueID { get { return _assetTypeOid.Token; } }
            public string Type { get { return "Type"; } }
            public string RowClass { get { return null; } }
            public bool HasChildren { get { return true; } }
        }

        /// <summary>
        /// A leaf row for one event definition. It carries the script site so its action menu can
        /// emit client script.
        /// </summary>
        public class EventDefinitionRow : IRow {
            private readonly Oid _eventDefinitionOid;
            private readonly IEventDefinition _eventDefinition;
            private readonly IScriptSite _scriptSite;
            private string _titleText, _descriptionText;

            public EventDefinitionRow(Oid eventDefinitionOid, IEventDefinition eventDefinition, IScriptSite scriptSite) {
                _eventDefinitionOid = eventDefinitionOid;
                _eventDefinition = eventDefinition;
                _scriptSite = scriptSite;
            }

            /// <summary>
            /// An unrecognized column type gets an empty container.
            /// </summary>
            public IRenderable Content(IColumn column) {
                var row = new V1Container();

                if(column is TitleColumn) {
                    row.AddControl(TitleText);
                } else if (column is DescriptionColumn) {
                    row.AddControl(DescriptionText);
                } else if (column is ActionLinksColumn) {
                    // The menu holds a single action that adds a subscription to this event
                    // definition.
                    var menu = new FluffyActionMenu(_scriptSite) {MenuButtonType = ButtonClass.ButtonType.gridrow};

                    menu.AddAction(SubscriptionMenuItemBuilder.CreateAddSubscriptionMenuAction(
                        _eventDefinition, _eventDefinitionOid, _scriptSite, false));
                    row.AddControl(menu);
                }
                return row;
            }

            public string TitleText { get { return _titleText ?? (_titleText = Global.Loc.Resolve(_eventDefinition.DisplayName)); } }
            /// <summary>
            /// The description comes from the localization key "Description'" followed by the
            /// DisplayName, and is cached like the title.
            /// </summary>
            public string DescriptionText { get { return _descriptionText ?? (_descriptionText = Global.Loc.Resolve("Description'" + _eventDefinition.DisplayName)); } }
            public bool IsClosed { get { return false; } }
            public bool IsDragable { get { return false; } }
            public string UniqueID { get { return _eventDefinitionOid.Token; } }
            public string Type { get { return "EventDefinitionType"; } }
            public string RowClass { get { return null; } }
            public bool HasChildren { get { return false; } }
        }

        public class TitleColumn : IColumn {
            public string Name { get { return "NotificationTypesTitle"; } }
            public string Heading { get { return Global.Loc.Resolve("Title"); } }
            public bool IsValid { get { return true; } }
            public bool IsSortable { get { return false; } }
            public ColumnSelection.ColumnSort SortOrder { get { return ColumnSelection.ColumnSort.None; } }
            public Justification Justify { get { return Justification.Left; } }
            public bool IsHoverable { get { return false; } }
            public string HoverUrl { get { return null; } }
            public string CssClass { get { return null; } }
        }

        public class DescriptionColumn : IColumn {
            public string Name { get { return "NotificationTypesDescription"; } }
            public string Heading { get { return Global.Loc.Resolve("Description"); } }
            public bool IsValid { get { return true; } }
            public bool IsSortable { get { return false; } }
            public ColumnSelection.ColumnSort SortOrder { get { return ColumnSelection.ColumnSort.None; } }
            public Justification Justify { get { return Justification.Left; } }
            public bool IsHoverable { get { return false; } }
            public string HoverUrl { get { return null; } }
            public string CssClass { get { return null; } }
        }

        /// <summary>
        /// This column has an empty heading and is right-justified so the action menu sits at the
        /// row's end.
        /// </summary>
        public class ActionLinksColumn : IColumn {
            public string Name { get { return "NotificationTypesActionLinks"; } }
            public string Heading { get { return string.Empty; } }
            public bool IsValid { get { return true; } }
            public bool IsSortable { get { return false; } }
            public ColumnSelection.ColumnSort SortOrder { get { return ColumnSelection.ColumnSort.None; } }
            public Justification Justify { get { return Justification.Right; } }
            public bool IsHoverable { get { return false; } }
            public string HoverUrl { get { return null; } }
            public string CssClass { get { return null; } }
        }
    }
}
