/*
 * Builds the detail table shared by detail gadgets from configured panes of columns, leaving the
 * asset, its type, mode, row key and table attributes to subclasses. InternalTopLevelElement
 * renders the first visible pane, then a pane of custom attributes, the remaining panes and an
 * optional change comment. Every pane renders cells against PendingAsset, a clone of the
 * subclass's Asset with stored pending updates for RowKey applied. When a ContextConvert parameter
 * is set, values from that source workitem are also copied in. A column already rendered in an
 * earlier pane is not repeated, and outside View mode configured attribute predicates add error
 * messages beside failing fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices.FieldOrder;
using ElviRa.Web.Models;
using ElviRa.Web.Predicates;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using System.Collections.Specialized;

namespace ElviRa.Web.Gadgets
{
    [Settings(typeof(DetailSettings))]
    public abstract class BaseDetailGadget : BaseGadget
    {

        private string _title;
        /// <summary>
        /// Owner gadget; it supplies the updater site and is the source gadget for pane visibility
        /// predicates.
        /// </summary>
        private readonly Gadget _owner;
        /// <summary>
        /// A bool cannot use null to mean "not yet read", so this flag marks whether _customattribs
        /// has been loaded.
        /// </summary>
        private bool _customattribsknown;
        private bool _customattribs;
        private IDetailPaneSettings[] _panes;
        /// <summary>
        /// The pending asset built by PendingAsset, and a clone taken during context conversion
        /// that is used only for the Status column.
        /// </summary>
        private Asset _pendingAsset;
        private Asset _newPendingAsset;
        protected abstract IAssetType AssetType { get; }

        protected new IDetailSettings Settings
        {
            get { return (IDetailSettings)base.Settings; }
        }

        protected abstract Asset AssetStub { get; }

        protected abstract Asset Asset { get; }

        protected abstract void InitializeTable(GridTable table);

        protected virtual string Title
        {
            get
            {
                if(_title == null)
                {
                    _title = Util.TitleBuilder.Resolve(Settings.TitleBuilder, Asset);
                }
                return _title;
            }
        }

        private IFieldOrderService FieldOrderService
        {
            get { return Locator.Resolve<IFieldOrderService>(); }
        }

        /// <summary>
        /// Resolved once, when the gadget is constructed.
        /// </summary>
        private readonly IUrlResolver UrlResolver = Locator.Resolve<IUrlResolver>();
        protected internal override IUpdaterSite UpdaterSite{ get { return _owner.UpdaterSite; } }

        protected BaseDetailGadget(Gadget owner)
        {
            _owner = owner;
        }

        protected bool ShowCustomAttributes
        {
            get
            {
                if(!_customattribsknown)
                {
                    _customattribsknown = true;
                    // True is passed as the default used when the setting gives no value.
                    _customattribs = Helper.ToBool(Settings.ShowCustomAttributes, true);
                }
                return _customattribs;
            }
        }

        protected IDetailPaneSettings[] Panes
        {
            get
            {
                if(_panes == null)
                {
                    ArrayList rv = new ArrayList();
                    foreach(IDetailPaneSettings dps in Settings.Panes)
                    {
                        // A pane with a Visible predicate is evaluated against AssetStub and the
                        // owner gadget, and it is dropped when the predicate is false.
                        if(dps.Visible != null)
                        {
                            PredicateArguments args = new PredicateArguments
                            {
                                Asset = AssetStub,
                                SourceGadget = _owner
                            };
                            if(!Predicate.EvaluateToken(dps.Visible, args))
                            {
                                continue;
                            }
                        }
                        IEnumerable<IColumnManagerColumn> grid = Global.ColumnManager.GetColumnList(dps.ColumnList);
                        // Panes whose column list the column manager does not return are dropped
                        // too. The result is cached, so the predicates run once per gadget.
                        if(grid != null)
                        {
                            rv.Add(dps);
                        }
                    }
                    _panes = (IDetailPaneSettings[])rv.ToArray(typeof(IDetailPaneSettings));
                }
                return _panes;
            }
        }

        internal override IRenderable InternalTopLevelElement
        {
            get
            {
                GridTable rv = new GridTable("detail");
                // The gadget ID goes on the table before the subclass adds its own attributes.
                rv.Attributes.Add("_v1_update_key", ID);

                InitializeTable(rv);

                // Order is first pane, custom attributes, remaining panes, then the change
                // comment. Because rendered columns are skipped later, an attribute in the first
                // pane does not appear again in the custom pane or later panes.
                if(Panes.Length > 0)
                {
                    RenderPane(Panes[0], rv);
                }
                if(ShowCustomAttributes)
                {
                    RenderCustomAttributesPane(rv);
                }
                for(int i = 1; i < Panes.Length; i++)
                {
                    RenderPane(Panes[i], rv);
                }
                if (ShouldShowChangeComment())
                {
                    AppendChangeComment(rv);
                }
                return rv;
            }
        }

        protected abstract ControlMode Mode { get; }

        protected abstract string RowKey { get; }


        private bool ShouldShowChangeComment()
        {
            IAttributeDefinition def;

            // If the asset's type defines ChangeComment it must be visible for the pending asset;
            // the comment also needs the URL resolver to support a detail page for the type.
            if (Asset.AssetType.TryGetAttributeDefinition("ChangeComment", out def))
            {
                Ambit ambit = new AssetAmbit(PendingAsset);

                if (!def.IsVisible(ambit))
                {
                    return false;
                }
            }
            return UrlResolver.SupportsDetail(AssetType.Token);
        }

        protected virtual void AppendChangeComment(GridTable table)
        {
            GridTable pane = new GridTable("pane");
            // The row and pane are added before the definition lookup, so a type without
            // ChangeComment leaves an empty pane in the table.
            GridRow row = table.NewRowInDefaultBody();
            GridCell rowcell = row.NewCell();
            rowcell.AddControl(pane);

            IAttributeDefinition def = null;
            try
            {
                def = AssetType.GetAttributeDefinition("ChangeComment");
            }
            catch
            {
                return;
            }

            V1Textarea text = new V1Textarea("textarea");
            text.Attributes.Add("cols", "32");
            text.Attributes.Add("rows", "4");
            // Registers the textarea with the owner's updater site under the ChangeComment token,
            // linking its input to that attribute.
            UpdaterSite.RegisterUpdater(text.ID, def.Token);

            GridRow paneRow = pane.NewRowInDefaultBody("detail");

            paneRow.NewCell("l").AddControl(new V1Div("AttributeLabel") { Global.Loc.Resolve("Label'Comment") + ":" });
            paneRow.NewCell("r").AddControl(text);

        }

        private void RenderPane(IDetailPaneSettings dps, GridTable table)
        {
            IEnumerable<IColumnManagerColumn> grid = Global.ColumnManager.GetColumnList(dps.ColumnList);
            // Columns in this list render in View mode whatever the gadget's Mode is.
            StringList viewonlycolumns = dps.ViewOnlyColumnList;

            RenderPaneCommon(table, grid, viewonlycolumns);
        }

        /// <summary>
        /// Column tokens already rendered by this gadget; shared across all panes so no column
        /// appears twice in one table.
        /// </summary>
        private readonly HashSet<string> _renderedcolumns = new HashSet<string>();

        private void RenderPaneCommon(GridTable table, IEnumerable<IColumnManagerColumn> columns, StringList viewonlycolumns)
        {
            GridTable pane = new GridTable("pane");
            GridRow row = table.NewRowInDefaultBody();
            GridCell rowcell = row.NewCell();
            rowcell.AddControl(pane);

            // Visibility is judged against the pending asset, so values from pending updates or
            // context conversion can show or hide fields.
            Ambit ambit = new AssetAmbit(PendingAsset);

            // Read once per pane, because ImportantFields runs a query on each access.
            HashSet<string> hash = new HashSet<string>(ImportantFields);

            foreach(IColumnManagerColumn coldef in columns)
            {
                ColumnTerm term = coldef[AssetType];

                if(term.IsVisible(ambit))
                {
                    CellArguments args = new CellArguments(PendingAsset)
                    {
                        Gadget = this,
                        RowKey = RowKey,
                        ControlMode = viewonlycolumns.Contains(coldef.Name) ? ControlMode.View : Mode
                    };
                    // During context conversion the Status column is built from the clone taken
                    // before the pending asset's oid was replaced.
                    if ((Parameters["ContextConvert"] != null) && (coldef.Name == "Status") && (_newPendingAsset != null))
                    {
                       args = new CellArguments(_newPendingAsset)
                                    {
                                        Gadget = this,
                                        RowKey = RowKey,
                                        ControlMode = viewonlycolumns.Contains(coldef.Name) ? ControlMode.View : Mode
                                    };
                    }

                    // Tracking switch columns appear only when editable; every other visible
                    // column appears.
                    if (!(term is TrackingSwitchColumn) || term.GetIsEditable(args))
                    {

                        if (!_renderedcolumns.Contains(term.Token))
                        {
                            _renderedcolumns.Add(term.Token);
                            GridRow detail = pane.NewRowInDefaultBody("detail");

                            string originalTitle = Global.Loc.Resolve(term.Title);
                            string text = HttpUtility.HtmlEncode(originalTitle) + ":";

                            V1Span nameSpan = new V1Span { text };

                            V1Div label = new V1Div("AttributeLabel");
                            label.AddControl(nameSpan);

                            IAttributeDefinition def;
                            Global.MetaModel.TryGetAttributeDefinition(term.GetToken(args), out def);

                            // A field is important only if its definition can be important and the
                            // scope's scheme lists its token. A required field gets the required
                            // mark and never the important one.
                            bool isImportant = def != null && Helper.CanBeImportant(def) && hash.Contains(def.Token);

                            if (def != null && def.IsRequired)
                            {
                                label.AddControl(new RequiredIndicator());
                            }
                            else if (isImportant)
                            {
                                label.AddControl(new ImportantIndicator());
                            }

                            string descText = Helper.GetDescriptionText(coldef);
                            if (!String.IsNullOrEmpty(descText))
                            {
                                // The tooltip is the encoded label followed by the column
                                // description on a new line.
                                label.Attributes.Add("title", text + "\n" + descText);
                            }

                            GridCell detailleft = detail.NewCell("l");
                            detailleft.AddControl(label);

                            GridCell detailright = detail.NewCell("r value");
                            V1ControlRenderer contents = term.GetCellContents(args);
                            detailright.AddControl(contents);

                            // Predicates run only for attribute columns outside View mode. Each
                            // configured predicate whose Value is this column's token is evaluated
                            // against the asset the cell's Oid points to, or null when empty, and
                            // each failing predicate adds its localized message under the cell.
                            if ((Mode != ControlMode.View) && (term is AttributeColumnTerm))
                            {
                                List<IAttributePredicateSettings> testsToRun = (
                                                                                   from p in Settings.AttributePredicates
                                                                                   where p.Value == term.Token && p.Predicate != null
                                                                                   select p).ToList();
                                if (testsToRun.Any())
                                {
                                    foreach (IAttributePredicateSettings att in testsToRun)
                                    {
                                        String predicateName = att.Predicate;
                                        Predicate predicate = Predicate.CreatePredicateByName(predicateName);
                                        Oid oid = ((Oid)term.GetValue(args));
                                        Asset asset = (oid == null || oid.IsNull) ? null : new StandardAsset(oid);
                                        PredicateArguments pArgs = new PredicateArguments
                                            {
                                                SourceGadget = this,
                                                Asset = asset
                                            };
                                        if (!predicate.Evaluate(pArgs))
                                        {
                                            detailright.AddControl(new V1Div("error") {Global.Loc.Resolve(att.Message)});
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }

        public bool IsValid
        {
            // True once the subclass can supply an asset.
            get { return Asset != null; }
        }

        protected Asset PendingAsset
        {
            get
            {
                if (_pendingAsset == null)
                {
                    // Pending values are applied to a clone so the subclass's Asset keeps its
                    // original values.
                    Asset asset = Asset.Clone();

                    if (PendingUpdates != null)
                    {
                        // The row maps attribute tokens to values; tokens with no known definition
                        // are ignored. Single values are set directly, and multi-value entries
                        // carry value, added and removed, with added checked first. Example: an
                        // entry with value X, added true and removed true adds X.
                        if (PendingUpdates[RowKey] != null)
                        {
                            foreach (DictionaryEntry d in (IDictionary)PendingUpdates[RowKey])
                            {
                                string attr = (string)d.Key;
                                object value = d.Value;

                                IAttributeDefinition def = Helper.TryAttributeDefinition(attr);
                                if (def != null)
                                {
                                    if (!def.IsMultivalue)
                                    {
                                        asset.SetAttributeValue(def, value);
                                    }
                                    else
                                    {
                                        // We have to deal with the possibility that the items in the collection wound up being IDictionary<object,object>,
                                        // the result of deserializing.
                                        foreach (IDictionary rel in value as IEnumerable)
                                        {
                                            string token = (string)rel["value"];
                                            if ((bool)rel["added"])
                                            {
                                                asset.AddAttributeValue(def, token);
                                            }
                                            else if ((bool)rel["removed"])
                                            {
                                                asset.RemoveAttributeValue(def, token);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Assigned before conversion, because ProcessConvertContextDetail and
                    // IsRelationOfInterest work on _pendingAsset directly.
                    _pendingAsset = asset;
                    Oid convertId = Helper.ToOid(Parameters["ContextConvert"]);
                    if (!convertId.IsNull)
                    {
                        // Attributes are copied using the PrimaryWorkitem definitions when the
                        // source is a PrimaryWorkitem, otherwise the Workitem ones.
                        ProcessConvertContextDetail(convertId, convertId.AssetType.Is(Helper.ToAssetType("PrimaryWorkitem"))? "PrimaryWorkitem" : "Workitem");
                    }
                } 
               return _pendingAsset;
            }
        }

        private bool IsRelationOfInterest(IAttributeDefinition sourceAttributeDef)
        {
            // Non-relation attributes always qualify. A relation qualifies only if its related
            // type Is the related type of the same-named attribute on the pending asset's type.
            if (sourceAttributeDef.AttributeType != AttributeType.Relation)
                return true;

            return sourceAttributeDef.RelatedAssetType.Is(
                _pendingAsset.AssetType.GetAttributeDefinition(sourceAttributeDef.Name).RelatedAssetType);

        }

        private void ProcessConvertContextDetail(Oid convertParametersoid, string sourceType)
        {
            // Loads the source asset momentless, with its basic attributes and its owners' name,
            // nickname, inactive and deleted values; any result other than exactly one asset
            // throws.
            Query2 sourceQuery = new Query2(convertParametersoid.Momentless);
            sourceQuery.Selection.Add(sourceQuery.AssetType.GetBasicAttributeDefinitions());
            sourceQuery.Selection.Add(sourceQuery.AssetType.GetAttributeDefinition("Owners.Name"));
            sourceQuery.Selection.Add(sourceQuery.AssetType.GetAttributeDefinition("Owners.Nickname"));
            sourceQuery.Selection.Add(sourceQuery.AssetType.GetAttributeDefinition("Owners.IsInactive"));
            sourceQuery.Selection.Add(sourceQuery.AssetType.GetAttributeDefinition("Owners.IsDeleted"));
            IDataRetriever retriever = Locator.Resolve<IDataRetriever>();
            QueryResult result = retriever.Retrieve(sourceQuery);
            if (result.Assets.Count != 1)
                throw new Exception("ContextAsset does not contain one asset. \n" + sourceQuery.Token);
            IAssetType primaryWIAssetType = Global.MetaModel.GetAssetType(sourceType);

            ICollection<IAttributeDefinition> defs =
                primaryWIAssetType.
                    GetBasicAttributeDefinitions();
            // Only writable basic attributes are copied: multi-value ones are added to, and
            // single-value ones are overwritten.
            IEnumerable<IAttributeDefinition> notReadOnly = defs.Where(definition => !definition.IsReadOnly);
            List<IAttributeDefinition> multValues = notReadOnly.Where(definition => definition.IsMultivalue).ToList();
            List<IAttributeDefinition> notMultivalues = notReadOnly.Where(definition => !definition.IsMultivalue)
                .ToList();
            Asset sourceAsset = result.Assets[0];
            IAssetType secondaryAssetType = _pendingAsset.AssetType;
            // Team and Scope are saved before the copy and put back after it, so any non-null
            // value already on the new asset outlasts the source's.
            object team;
            _pendingAsset.TryGetAttributeValue(secondaryAssetType.GetAttributeDefinition("Team"), out team);
            object scope;
            _pendingAsset.TryGetAttributeValue(secondaryAssetType.GetAttributeDefinition("Scope"), out scope);
            multValues.Where(IsRelationOfInterest).ForEach(d => 
                _pendingAsset.AddAttributeValues(d,sourceAsset.GetAttributeValues(d)));
            
            notMultivalues.Where(IsRelationOfInterest).ForEach(d =>
                _pendingAsset.SetAttributeValue(d, sourceAsset.GetAttributeValue(d)));
            if (team != null)
                _pendingAsset.SetAttributeValue(secondaryAssetType.GetAttributeDefinition("Team"), team);
            if (scope != null)
                _pendingAsset.SetAttributeValue(secondaryAssetType.GetAttributeDefinition("Scope"), scope);
            // The four Owners lists are paired by position, one LoadAttribute call per list for
            // each owner. When the source has no owners, neither the clone nor the oid replacement
            // below happens.
            int owners = sourceAsset.GetAttributeValues("Owners.Name").Count;
                if (owners > 0)
                {
                    for (int i = 0; i < owners; i++)
                    {
                        _pendingAsset.LoadAttribute(secondaryAssetType.GetAttributeDefinition("Owners.Name"),
                            sourceAsset.GetAttributeValues("Owners.Name")[i]);
                        _pendingAsset.LoadAttribute(secondaryAssetType.GetAttributeDefinition("Owners.Nickname"),
                            sourceAsset.GetAttributeValues("Owners.Nickname")[i]);
                        _pendingAsset.LoadAttribute(secondaryAssetType.GetAttributeDefinition("Owners.IsInactive"),
                            sourceAsset.GetAttributeValues("Owners.IsInactive")[i]);
                        _pendingAsset.LoadAttribute(secondaryAssetType.GetAttributeDefinition("Owners.IsDeleted"),
                            sourceAsset.GetAttributeValues("Owners.IsDeleted")[i]);
                    }
                    // The clone is taken only while the pending asset has no oid, before its oid
                    // is replaced by a new Oid of its type with ID 0.
                    if (_pendingAsset.Oid.IsNull)
                    {
                        _newPendingAsset = _pendingAsset.Clone();
                    }
                    _pendingAsset.Oid = new Oid(secondaryAssetType, 0);
                }
        }
        /// <summary>
        /// The important fields named by the scheme of the pending asset's scope.
        /// </summary>
        public IEnumerable<string> ImportantFields
        {
            get
            {
                // A type without a scope relation, or an empty scope, gives no important fields;
                // otherwise the scope's Scheme.ImportantFields is queried on every access.
                if (PendingAsset.AssetType.ScopeRelation == null)
                {
                    return Enumerable.Empty<string>();
                }
                Oid oid = (Oid)PendingAsset.GetAttributeValue(PendingAsset.AssetType.ScopeRelation);

                if (oid.IsNull)
                {
                    return Enumerable.Empty<string>();
                }
                Query2 query = new Query2(oid);
                IAttributeDefinition importantFields = oid.AssetType.GetAttributeDefinition("Scheme.ImportantFields");

                query.Select(importantFields);
                QueryResult result = Global.Services.Retrieve(query);
                Asset asset = result.GetOnlyAsset();

                return asset.GetAttributeValues(importantFields).Cast<string>();
            }
        }


        private void RenderCustomAttributesPane(GridTable table)
        {
            List<IColumnManagerColumn> customColumns = new List<IColumnManagerColumn>();
            IList<IColumnManagerColumn> colMgrCols = Global.ColumnManager.GetAnyColumn(AssetType);

            foreach (IColumnManagerColumn col in colMgrCols)
            {
                // Candidates are custom columns not marked never-editable whose term for this type
                // is an attribute term with a non-empty selection.
                if (col.IsCustom && !col.IsNeverEditable)
                {
                    ColumnTerm term = col[AssetType];
                    if (term is AttributeColumnTerm && term.Selection.Count > 0)
                    {
                        customColumns.Add(col);
                    }
                }
            }

            if (customColumns.Count == 0) return;

            // Sorted by the field order service using each column's first attribute name, then
            // rendered with no view-only columns, so every cell follows the gadget's Mode.
            var columns = FieldOrderService.Sort(Asset.AssetType.Token, customColumns, column => column.Attributes[0].Name).ToList();
            RenderPaneCommon(table, columns, new StringList(null));
        }

        internal override void ModifyTitleBar(TitleBar titlebar)
        {
            // The title is resolved once from the TitleBuilder setting and the asset, then cached.
            titlebar.Title = Title;
        }

        //for base detail, not to display 'Edit' link on details page should be overridden
        public virtual bool DisplayEditLink()
        {
            return true;
        }
    }
}
