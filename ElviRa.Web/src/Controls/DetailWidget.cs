/*
 * Renders one asset as a detail form and handles the postbacks raised by its buttons. The mode
 * (view, add, inlineadd, edit, quickedit, delete, operation, diff, move or inactivate) comes from
 * profile config, then the query string, and otherwise defaults to view. Asset loads the asset
 * lazily through one of four initializers, chosen by mode and by whether a context asset exists. A
 * bubble table of context oids, built from the ContextBubble config, supplies new-asset defaults
 * and cell arguments. On prerender the control builds its wrapper tables, seeds scope, team and
 * context values as pending updates, then rebuilds the panes. Edits travel through a
 * PendingUpdatesController keyed by GridToken and GridAssetToken, which the postback handlers
 * clear or keep depending on page errors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ElviRa.Localization;
using ElviRa.Model;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomainServices.FieldOrder;
using ElviRa.Web.Extensions;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models;
using ElviRa.Web.Models.ImportantFields;
using ElviRa.Web.Predicates;
using ElviRa.Web.Visibility;
using static ElviRa.Extensions;

namespace ElviRa.Web.Controls
{
    /// <summary>
    /// RaisePostBackEvent receives the argument strings that AddHeaderButtons and AddUndeleteLink
    /// pass to GetPostBackEventReference, so each case label there must match a string used here.
    /// </summary>
    public class DetailWidget : Widget, IPostBackEventHandler
    {
        /// <summary>
        /// Outer wrapper table built by SetupTable and written by RenderChildren; it stays null
        /// until prerender runs, and RenderChildren then writes nothing but a blank line.
        /// </summary>
        private GridTable _mainTable;
        private Asset _asset;
        /// <summary>
        /// Set only in diff mode, when the historical query returns a second asset;
        /// AddPaneAttributes compares its attributes with _asset column by column.
        /// </summary>
        private Asset _priorasset;
        /// <summary>
        /// Set by the scopechange postback; SetAssetScope writes it as a pending update, and the
        /// important-fields lookup prefers it over the asset's own scope relation.
        /// </summary>
        public Oid _scope;
        public Oid _team;
        /// <summary>
        /// Lazily built map from an asset type token to an ArrayList of context oids; each oid is
        /// filed under its own type and under every base type.
        /// </summary>
        private Hashtable _bubble;
        /// <summary>
        /// Cached flattened, duplicate-free list of every oid in the bubble table, built on first
        /// read of Bubble.
        /// </summary>
        private List<Oid> _bubblecontext;
        /// <summary>
        /// Cached mode string; the EditMode and QuickEditMode setters overwrite it, and null makes
        /// the next Mode read resolve it again.
        /// </summary>
        private string _mode;
        private string _newContextType;
        private DetailTitleBuilder _titleBuilder;
        private string _postsaveops;
        /// <summary>
        /// Guards the lazy read of ShowCustomAttributes, so the profile is consulted only once per
        /// instance.
        /// </summary>
        private bool _showcustomattribsknown;
        private bool _showcustomatttibs;
        /// <summary>
        /// Comma-split PostbackTypes config; entry 0 is read as the scope attribute token and entry
        /// 1 as the team attribute token.
        /// </summary>
        private ArrayList _postbacktypes;

        private readonly IUrlResolver _urlResolver = ServiceLocator.Locator.Resolve<IUrlResolver>();

        // The only post-save script DefaultPage runs. "{0}" is where the new oid goes.
        internal const string PostSaveScript = "window.location.href = 'assetdetail.v1?RefreshOpener=true&oid={0}';";

        /// <summary>
        /// When UseTypeFromContextAsset is set, the key follows the context asset's actual type
        /// token instead of the configured type, so subtype-specific settings apply.
        /// </summary>
        public override string AssetTypeKey
        {
            get
            {
                if (UseTypeFromContextAsset)
                {
                    return ContextAsset.AssetType.Token;
                }
                else
                {
                    return base.AssetTypeKey;
                }
            }
        }

        /// <summary>
        /// Adds o to the list stored under token only if it is absent, and creates the list on
        /// first use. Removing the token and adding it again stores a newly created list in the
        /// table; an existing list is simply stored again. Every list left in the table therefore
        /// holds at least one oid.
        /// </summary>
        private void BubbleMuddle(Oid o, Hashtable hash, string token)
        {
            ArrayList list = (ArrayList)hash[token];
            if (list == null)
            {
                list = new ArrayList();
            }

            if (!list.Contains(o))
            {
                list.Add(o);
            }

            if (list.Count > 0)
            {
                hash.Remove(token);
                hash.Add(token, list);
            }
        }

        /// <summary>
        /// Files o under its own type token and then under each base type up the chain until Base
        /// is null. For example, an oid of type T whose Base is B, whose Base is null, is listed
        /// under both T and B.
        /// </summary>
        private void MuddleBubble(Oid o, Hashtable hash)
        {
            IAssetType type = o.AssetType;
            BubbleMuddle(o, hash, type.Token);
            type = type.Base;
            while (type != null)
            {
                BubbleMuddle(o, hash, type.Token);
                type = type.Base;
            }
        }

        /// <summary>
        /// Returns the first oid filed under the type's token, or Oid.Null when nothing is filed
        /// there. When several oids share a type or a common base type, the one registered earliest
        /// wins.
        /// </summary>
        private Oid GetBubbleContextOid(IAssetType type)
        {
            var typeListing = (ArrayList)BubbleTable[type.Token];

            if (typeListing == null)
            {
                return Oid.Null;
            }

            // The lists are never stored empty (BubbleMuddle always adds, and scopechange and
            // teamchange add right after clearing), so index 0 exists whenever the list does.
            var result = typeListing[0] as Oid;

            return result ?? Oid.Null;
        }

        /// <summary>
        /// Built once from the ContextBubble config. A missing config yields an empty table, and
        /// null oids in the resolved collection are skipped, so lookups for them return Oid.Null.
        /// </summary>
        private Hashtable BubbleTable
        {
            get
            {
                if (_bubble == null)
                {
                    _bubble = new Hashtable();
                    string context = Config["ContextBubble"].Value;
                    if (context != null)
                    {
                        OidCollection cx = Helper.ResolveContextOidCollection(context);
                        foreach (Oid o in cx)
                        {
                            if (!o.IsNull)
                            {
                                MuddleBubble(o, _bubble);
                            }
                        }
                    }
                }

                return _bubble;
            }
        }

        /// <summary>
        /// Flattens every list in the bubble table into one list with duplicates removed. An oid
        /// filed under both its type and its base type appears once. The cache is not rebuilt when
        /// scopechange or teamchange edits _bubble later in the same request.
        /// </summary>
        private List<Oid> Bubble
        {
            get
            {
                if (_bubblecontext == null)
                {
                    _bubblecontext = new List<Oid>();
                    foreach (IList arr in BubbleTable.Values)
                    {
                        foreach (Oid o in arr)
                        {
                            if (!_bubblecontext.Contains(o))
                            {
                                _bubblecontext.Add(o);
                            }
                        }
                    }
                }

                return _bubblecontext;
            }
        }

        /// <summary>
        /// Copies the context manager's non-generic filter dictionary into string keys and values
        /// through ToString. A null source yields the shared empty dictionary, and a fresh
        /// dictionary is built on every read.
        /// </summary>
        private IDictionary<string, string> FilterAttributeValues
        {
            get
            {
                var filterAttributeValues = Global.ContextManager.FilterAttributeValues;

                if (filterAttributeValues == null)
                {
                    return EmptyDictionary<string, string>.Default;
                }

                var filterTable = new Dictionary<string, string>();

                foreach (DictionaryEntry entry in filterAttributeValues)
                {
                    filterTable[entry.Key.ToString()] = entry.Value.ToString();
                }

                return filterTable;
            }

        }

        private GridTable InnerTable { get; set; }

        /// <summary>
        /// Derived from ClientID, so it is unique per control instance; it keys the pending-updates
        /// controller and every client updater script.
        /// </summary>
        protected override string GridToken { get { return ClientID + "_gridtoken"; } }

        /// <summary>
        /// Resolution order is widget config, then the Mode query-string value, then "view".
        /// Because the setters store null when given false, EditMode = false falls back to whatever
        /// the config or query string says, which is not necessarily view.
        /// </summary>
        private string Mode
        {
            get
            {
                if (_mode == null)
                {
                    _mode = Config["Mode"].Value;
                }

                if (_mode == null)
                {
                    _mode = Page.Request.QueryString["Mode"];
                }

                if (_mode == null)
                {
                    _mode = "view";
                }

                return _mode;
            }
        }

        /// <summary>
        /// A RefreshOpener query-string value overrides the base property. bool.Parse accepts only
        /// true or false, in any case, and throws FormatException on anything else. The setter
        /// writes only the base value, which the getter ignores while the query value is present.
        /// </summary>
        public override bool RefreshOpener
        {
            get
            {
                var refreshOpenerQuery = Page.Request.QueryString["RefreshOpener"];

                if (refreshOpenerQuery == null)
                {
                    return base.RefreshOpener;
                }

                return bool.Parse(refreshOpenerQuery);
            }
            set { base.RefreshOpener = value; }
        }

        private string _singleMode;

        /// <summary>
        /// Read from the query string on every access. A missing value means false, and any value
        /// other than true or false makes bool.Parse throw.
        /// </summary>
        private bool SingleMode
        {
            get
            {
                _singleMode = Page.Request.QueryString["SingleMode"];
                if (_singleMode == null)
                {
                    return false;
                }

                return bool.Parse(_singleMode);
            }
        }

        private bool ViewMode { get { return Mode == "view"; } }

        private bool AddMode
        {
            // Both add and inlineadd count as add, so every AddMode branch, such as the add-mode
            // asset initializer and the header buttons, serves both.
            get { return Mode == "add" || Mode == "inlineadd"; }
        }

        private bool EditMode
        {
            // Quick edit counts as edit, so every branch that tests EditMode first also catches
            // quick edit; AddHeaderButtons therefore tests QuickEditMode before EditMode.
            get { return QuickEditMode || Mode == "edit"; }
            // Setting false stores null, not "view", so the next Mode read resolves from config
            // and query string again.
            set { _mode = value ? "edit" : null; }
        }

        private bool QuickEditMode
        {
            get { return Mode == "quickedit"; }
            set { _mode = value ? "quickedit" : null; }
        }

        private bool DeleteMode { get { return Mode == "delete"; } }

        private bool OperationMode { get { return Mode == "operation"; } }

        private bool DiffMode { get { return Mode == "diff"; } }

        private bool MoveMode { get { return Mode == "move"; } }

        /// <summary>
        /// A valid boolean DisplayAddAndView config wins. Otherwise the Save and View button
        /// appears when the widget's asset type is, or derives from, the BaseAsset type.
        /// </summary>
        private bool DisplayAddAndView
        {
            get
            {
                string configured = Config["DisplayAddAndView"].Value;

                bool displayAddAndView;
                if (!string.IsNullOrEmpty(configured) && bool.TryParse(configured, out displayAddAndView))
                {
                    return displayAddAndView;
                }

                return AssetType.Is(Global.Services.Meta.GetAssetType("BaseAsset"));
            }
        }

        private bool InactivateMode
        {
            get { return Mode == "inactivate"; }
        }

        /// <summary>
        /// Produces "&lt;oid token&gt;-&lt;type token&gt;". In add mode the null oid's token is
        /// used, so the key does not depend on the new asset and stays the same across the
        /// postbacks of one add form.
        /// </summary>
        private string GridAssetToken
        {
            get
            {
                if (AddMode)
                {
                    Oid dummyOid = Oid.Null;
                    return dummyOid.Token + "-" + AssetType.Token;
                }

                return Asset.Oid.Token + "-" + AssetType.Token;
            }
        }

        /// <summary>
        /// A missing config is cached as the empty string, so NewAssetContextOid can test for "no
        /// context type" without a null check.
        /// </summary>
        private string NewContextType
        {
            get
            {
                if (_newContextType == null)
                {
                    _newContextType = Config["NewContextType"].Value ?? string.Empty;
                }

                return _newContextType;
            }
        }

        /// <summary>
        /// Recomputed on each read. An empty context type gives Oid.Null. Otherwise the bubble oid
        /// for that type is used, and the default scope when none exists and the type is Scope. A
        /// non-empty NewContextOid query value overrides all of these.
        /// </summary>
        private Oid NewAssetContextOid
        {
            get
            {
                if (NewContextType == string.Empty)
                {
                    return Oid.Null;
                }

                var type = Services.Meta.GetAssetType(NewContextType);

                var oid = GetBubbleContextOid(type);

                if ((oid.IsNull) && (type == Global.MetaModel.GetAssetType("Scope")))
                {
                    oid = Global.ContextManager.DefaultScope;
                }

                if (Page.Request.QueryString["NewContextOid"].HasValue())
                {
                    oid = Oid.FromToken(Page.Request.QueryString["NewContextOid"], Global.MetaModel);
                }

                return oid;
            }
        }

        /// <summary>
        /// The first read triggers InitializeAsset. scopechange, teamchange and undelete reset
        /// _asset to null so that the next read reloads it.
        /// </summary>
        private Asset Asset
        {
            get
            {
                if (_asset == null)
                {
                    InitializeAsset();
                }

                return _asset;
            }
        }

        /// <summary>
        /// Creates the unsaved asset and records its starting values as pending updates keyed by
        /// GridAssetToken. Values already pending, from an earlier postback of the same form, are
        /// never overwritten.
        /// </summary>
        private void InitializeAssetForAddMode()
        {
            _asset = Services.GetNewAsset(AssetType, NewAssetContextOid);

            ForceDefaultScopeIfNeeded(_asset);
            SetPendingValuesFromFilterTable(_asset);

            // Values the new asset already carries as changes (from GetNewAsset, ForceDefaultScope
            // or the filter table) become pending updates, so they are submitted with the form.
            // Read-only and multivalue attributes are excluded.
            foreach (IAttribute newAttr in _asset.Attributes)
            {
                if (!newAttr.Definition.IsReadOnly && !newAttr.Definition.IsMultivalue && newAttr.HasChanged
                    && GetPendingUpdate(newAttr.Definition) == null)
                {
                    SetPendingUpdate(newAttr.Definition, newAttr.NewValue);
                }
            }

            // For each bubble oid, the primary relation from this type to the oid's type is
            // prefilled. For a single-valued relation the first oid of a type fills it, and later
            // oids of that type find a pending value and are skipped.
            string context = Config["ContextBubble"].Value;
            var forceContexts = ForceContextItems;

            if (context != null)
            {
                OidCollection cx = Helper.ResolveContextOidCollection(context);
                foreach (Oid o in cx)
                {
                    if (o != null && !o.IsNull)
                    {
                        IAttributeDefinition def = AssetType.PrimaryRelation(o.AssetType);
                        if (def != null && GetPendingUpdate(def) == null)
                        {
                            bool forced = false;
                            // An oid counts as forced when it equals the bubble oid of any
                            // ForceContext term's type. Forced oids bypass the
                            // IsValidAttributeValue check below.
                            foreach (DynamicContextTerm dct in forceContexts)
                            {
                                Oid force = GetBubbleContextOid(dct.AssetType);
                                if (force != null && force.Equals(o))
                                {
                                    forced = true;
                                }
                            }

                            if (forced || Helper.IsValidAttributeValue(this._asset, def, o, null))
                            {
                                // A multivalue relation gets a one-entry pending multi-update
                                // marking the oid token as added and selected.
                                if (def.IsMultivalue)
                                { 
                                    SetPendingMultiUpdate(def, new List<IDictionary<string, object>>{
                                        new Dictionary<string, object>{
                                            { "value", o.Token },
                                            { "added", true},
                                            { "removed", false},
                                            { "selected", true}
                                        }
                                    });
                                }
                                else
                                {
                                    // A single-valued relation that is read-only and already has a
                                    // value keeps it; in every other case the oid becomes the
                                    // pending value.
                                    object dummyValue;
                                    if (_asset.TryGetAttributeValue(def, out dummyValue) && def.IsReadOnly)
                                    {
                                        // Don't allow change relation to read-only parent definition
                                    }
                                    else
                                    {
                                        SetPendingUpdate(def, o);
                                    }
                                        
                                }
                            }
                        }
                    }
                }
            }

            PopulateImportantFieldsOnCandidateAsset();
        }

        /// <summary>
        /// Loads the scheme's important-field tokens onto the unsaved asset. The scope comes from a
        /// scopechange (_scope) or from the asset's scope relation. With no scope, or no tokens,
        /// the attribute is loaded with a single null, the same null-first call MergeAssets makes
        /// before loading multivalue values.
        /// </summary>
        private void PopulateImportantFieldsOnCandidateAsset()
        {

            //Populate the ImportantFields (represented as tokens) on the candidate asset
            if (Helper.ImportantFieldsAttribute(_asset.AssetType) == null)
            {
               return;
            }

            IEnumerable<string> tokens = new List<string>();
            var scope = this._scope ?? _asset.GetAttributeValueOrDefault(_asset.AssetType.ScopeRelation, Oid.Null);
            if (!scope.IsNull)
            {
                var q = new Query2(scope);
                q.Select("Scheme.ImportantFields");
                tokens = ServiceLocator.Locator.Resolve<IDataRetriever>().Retrieve(q).GetOnlyAsset().GetAttributeValues("Scheme.ImportantFields").Cast<string>();
            }
            if (tokens.Count() == 0)
            {
                _asset.LoadAttribute(Helper.ImportantFieldsAttribute(_asset.AssetType), null);
            }

            tokens.ForEach(token => _asset.LoadAttribute(Helper.ImportantFieldsAttribute(_asset.AssetType), token));
        }

        /// <summary>
        /// Loads the context asset historically, including deleted versions, filtered to the oid's
        /// own moment and to ContextPrior when that differs from DB.Null. Results are sorted by
        /// Moment ascending, so the first row becomes _asset and the second, when returned, becomes
        /// _priorasset.
        /// </summary>
        private void InitializeContextAssetForDiffMode()
        {
            var q = new Query2(ContextAsset.Oid) { IsHistorical = true };
            var termdef = ContextAsset.Oid.AssetType.GetAttributeDefinition("Moment");

            if (ContextAsset.Oid.HasMoment)
            {
                q.Filter.Include(termdef, ContextAsset.Oid.Moment);
            }

            if (ContextPrior != DB.Null)
            {
                q.Filter.Include(termdef, ContextPrior);
            }

            q.OrderBy = q.OrderBy.MajorSort(termdef, Order.Ascending);
            q.ConsiderDeleted = true;
            var result = QueryInChunks(q);

            _asset = result.Item1;
            if (result.Item2 != null)
            {
                _priorasset = result.Item2;
            }
        }

        /// <summary>
        /// Splits the selection into two queries: standard attributes, and custom ones. A
        /// definition counts as custom when it is custom itself or when a custom definition is
        /// reachable through its RelatedAttribute or LeftDefinition chain. Two chunks are always
        /// returned, even when one is empty.
        /// </summary>
        private IEnumerable<AttributeSelection> AttributeChunks()
        {
            var customAttributes = Selection.Where(attr => attr.IsCustom || IsJoinedOnCustom(attr) || IsJoinedToCustom(attr));
            var standardAttributes = Selection.Where(attr => !attr.IsCustom && !IsJoinedOnCustom(attr) && !IsJoinedToCustom(attr));
            return new AttributeSelection[]
            {
                new AttributeSelection(standardAttributes),
                new AttributeSelection(customAttributes)
            };
        }

        /// <summary>
        /// Walks the RelatedAttribute chain from the given definition, testing each linked
        /// definition but not the starting one, which callers test through IsCustom. It stops at
        /// the first null link.
        /// </summary>
        private bool IsJoinedToCustom(IAttributeDefinition attr)
        {
            while (attr.RelatedAttribute != null)
            {
                attr = attr.RelatedAttribute;

                if (attr.IsCustom)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same walk as IsJoinedToCustom, along LeftDefinition instead of RelatedAttribute.
        /// </summary>
        private bool IsJoinedOnCustom(IAttributeDefinition attr)
        {
            while (attr.LeftDefinition != null)
            {
                attr = attr.LeftDefinition;

                if (attr.IsCustom)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs q once per chunk, replacing q.Selection each time, so q ends holding the last
        /// chunk's selection. The first chunk's asset becomes the base and later chunks' attributes
        /// are loaded into it; the same holds for the second row as the prior asset. Outside diff
        /// mode, a chunk that does not return exactly one asset throws.
        /// </summary>
        private Tuple<Asset, Asset> QueryInChunks(Query2 q)
        {
            var chunks = AttributeChunks();

            Asset asset = null;
            Asset priorAsset = null;

            foreach (var chunk in chunks)
            {
                q.Selection = chunk;

                var result = Global.ServicesFrontEnd.Retrieve(q, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys | ServicesFrontEnd.RetrieveOptions.IgnoreQueryCache);
                if (result.Assets.Count != 1 && !DiffMode)
                {
                    throw new Exception(Config.Path + "ContextAsset does not contain one asset. \n" + q.Token);
                }

                asset = MergeAssets(result.Assets[0], asset);

                if (result.Assets.Count > 1)
                {
                    priorAsset = MergeAssets(result.Assets[1], priorAsset);
                }
            }


            return new Tuple<Asset, Asset>(asset, priorAsset);
        }

        /// <summary>
        /// A null destination returns source itself, so the first chunk's asset object becomes the
        /// merged result.
        /// </summary>
        private static Asset MergeAssets(Asset source, Asset destination)
        {
            if (destination == null)
            {
                return source;
            }

            foreach (var attribute in source.Attributes)
            {
                LoadAttribute(destination, attribute);
            }

            return destination;
        }

        /// <summary>
        /// A multivalue attribute is loaded as a null followed by each value in turn; a
        /// single-valued one is loaded with its one value.
        /// </summary>
        private static void LoadAttribute(Asset asset, IAttribute attribute)
        {
            if (attribute.Definition.IsMultivalue)
            {
                asset.LoadAttribute(attribute.Definition, null);
                foreach (var value in attribute.Values)
                {
                    asset.LoadAttribute(attribute.Definition, value);
                }
            }
            else
            {
                asset.LoadAttribute(attribute.Definition, attribute.Value);
            }
        }

        private void InitializeAssetFromContext()
        {
            var q = new Query2(ContextAsset.Oid);
            // Argument order matters. Selection is computed first;
            // GetImportantFieldsAttributeSelection then narrows q.Selection and runs its own
            // retrieve; this assignment finally replaces q.Selection with the merged selection.
            q.Selection = AttributeSelection.Merge(Selection, GetImportantFieldsAttributeSelection(q));
            q.ConsiderDeleted = true;
            var result = Global.ServicesFrontEnd.Retrieve(q, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys | ServicesFrontEnd.RetrieveOptions.IgnoreQueryCache);
            // Deleted assets count because ConsiderDeleted is set; outside diff mode any count
            // other than one throws, with the config path and query token in the message.
            if (result.Assets.Count != 1 && !DiffMode)
            {
                throw new Exception(Config.Path + "ContextAsset does not contain one asset. \n" + q.Token);
            }

            _asset = result.Assets[0];
        }

        /// <summary>
        /// Builds the query from the Query profile and BubbleList. Unlike the context path it
        /// neither considers deleted assets nor bypasses the query cache, and it throws unless
        /// exactly one asset comes back, even in diff mode.
        /// </summary>
        private void InitializeAssetFromConfig()
        {
            var queryBuilder = new Query2Builder(Config["Query"], Meta, BubbleList);
            var q = queryBuilder.Query();
            q.Selection = AttributeSelection.Merge(Selection, GetImportantFieldsAttributeSelection(q));

            var result = Global.ServicesFrontEnd.Retrieve(q, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys);
            if (result.Assets.Count != 1)
            {
                throw new Exception("DetailWidget Retrieve did not return one asset.");
            }

            _asset = result.Assets[0];
        }

        /// <summary>
        /// Returns only the extra attributes the important fields need, not the merged selection.
        /// It retrieves the asset's important-field list with q.Selection narrowed to that one
        /// attribute and leaves q in that state; both callers overwrite q.Selection afterwards.
        /// </summary>
        private AttributeSelection GetImportantFieldsAttributeSelection(IQuery2 q)
        {
            var selection = new AttributeSelection();
            // No important fields to process. Attribute selection is what entered method with. 
            if(Helper.ImportantFieldsAttribute(q.AssetType) == null)
            {
                return selection;
            }

            // The scheme relation and required-at-close attribute are selected as well, so later
            // important-field and close-time logic can read them without another query.
            selection.Add(Helper.SchemeRelation(q.AssetType));
            
            selection.Add(Helper.ImportantFieldsAttribute(q.AssetType));
            selection.Add(Helper.RequiredAtCloseAttribute(q.AssetType));

            q.Selection = new AttributeSelection(new List<IAttributeDefinition> { Helper.ImportantFieldsAttribute(q.AssetType) });
            var tokens = ServiceLocator.Locator.Resolve<IDataRetriever>().Retrieve(q).GetOnlyAsset();

            GetImportantFieldsFrom(tokens).ForEach(attrDef => {
                selection.Add(attrDef);

                // Relation fields also need the attributes their related values
                // require.
                if (attrDef.AttributeType == AttributeType.Relation)
                {
                    selection = AttributeSelection.Merge(Helper.GetRelatedValuesNeededAttributes(attrDef), selection);
                }

                // The column is indexed by the widget's AssetType, not q.AssetType; a field with
                // no column for that type adds only its definition and related-value attributes.
                var col = Global.ColumnManager.GetAttributeColumn(attrDef)?[AssetType];
                if (col != null)
                {
                    selection.Add(col.Selection);
                    selection = AttributeSelection.Merge(col.GetNeededAttributes(ControlManager), selection);
                }
            });
            return selection;
        }

        /// <summary>
        /// Precedence: add mode first. Diff mode applies only with a context asset; otherwise any
        /// context asset is loaded normally. With no context asset, even diff mode falls through to
        /// the Query config.
        /// </summary>
        private void InitializeAsset()
        {
            if (AddMode)
            {
                InitializeAssetForAddMode();
            }
            else if (DiffMode && ContextAsset != null)
            {
                InitializeContextAssetForDiffMode();
            }
            else if (ContextAsset != null)
            {
                InitializeAssetFromContext();
            }
            else
            {
                InitializeAssetFromConfig();
            }
        }

        /// <summary>
        /// ForceDefaultScope names an attribute of the asset's type; it is set directly on the
        /// asset, and the add-mode initializer later copies it into pending updates as a changed
        /// value.
        /// </summary>
        private void ForceDefaultScopeIfNeeded(Asset asset)
        {
            string scopedef = Config["ForceDefaultScope"].Value;
            if (scopedef != null)
            {
                IAttributeDefinition ad = asset.AssetType.GetAttributeDefinition(scopedef);
                asset.SetAttributeValue(ad, Global.ContextManager.DefaultScope);
            }
        }

        /// <summary>
        /// Seeds the new asset from the context manager's filter values. A value is skipped when
        /// its type does not cover the asset's concrete type, when the attribute already has a
        /// pending update, or when IsValidAttributeValue rejects it.
        /// </summary>
        private void SetPendingValuesFromFilterTable(Asset asset)
        {
            IList<InitialAttributeValue> filterValues = FilterBubbleContext.GetInitialAttributeValues(FilterAttributeValues);

            foreach (var fv in filterValues)
            {
                IAttributeDefinition def = fv.AttributeDefinition;

                if (!def.AssetType.ConcreteAssetTypes.Contains(asset.AssetType))
                {
                    continue;
                }

                IAttributeDefinition attr = asset.AssetType.GetAttributeDefinition(def.Name);
                string val = PendingUpdatesController.GetPendingUpdate(this.GridAssetToken, attr.Token);

                if (val != null)
                {
                    continue;
                }

                object value = fv.Value;

                if (!Helper.IsValidAttributeValue(asset, attr, value, null))
                {
                    continue;
                }

                // A lone Oid is turned into its token string before the collection check; a string
                // is not an ICollection, so the second branch does not add it again.
                if (def.IsMultivalue)
                {
                    List<IDictionary<string, object>> setTokens = new List<IDictionary<string, object>>();
                    List<object> addValues = new List<object>();

                    if (value is Oid)
                    {
                        addValues.Add(value);
                        value = ((Oid)value).Token;

                        setTokens.Add(new Dictionary<string, object> {
                                            { "value", value },
                                            { "added",true},
                                            { "removed",false},
                                            { "selected",true}
                                        });
                    }

                    // Collection items become tokens, using the token for oids and ToString for
                    // anything else; each is marked added and selected.
                    if (value is ICollection)
                    {
                        ICollection coll = (ICollection)value;
                        foreach (object item in coll)
                        {
                            string token = null;
                            addValues.Add(item);

                            if (item is Oid)
                            {
                                token = ((Oid)item).Token;
                            }
                            else
                            {
                                token = item.ToString();
                            }

                            setTokens.Add(new Dictionary<string, object> {
                                            { "value", token },
                                            { "added",true},
                                            { "removed",false},
                                            { "selected",true}
                                        });
                        }

                    }

                    // Values go onto the asset and into the pending multi-update only when at
                    // least one token was produced.
                    if (!setTokens.IsEmpty())
                    {
                        asset.AddAttributeValues(attr, addValues);
                        SetPendingMultiUpdate(attr, setTokens);
                    }

                }
                else
                {
                    // The single-valued filter value is applied only when _asset has no value yet;
                    // on the add path asset and _asset are the same object.
                    object assetAttrVal;
                    if (!_asset.TryGetAttributeValue(attr, out assetAttrVal))
                    {
                        asset.SetAttributeValue(attr, value);
                        SetPendingUpdate(attr, value);
                    }
                }
            }
        }

        /// <summary>
        /// The Request indexer searches the query string, form, cookies and server variables in
        /// turn, so ContextPrior may arrive from any of them.
        /// </summary>
        private object ContextPrior
        {
            get
            {
                DB.Int px = new DB.Int(Page.Request["ContextPrior"]);
                return px.Value;
            }
        }

        /// <summary>
        /// Falls back from the title builder's title to the asset type's display name, then to the
        /// base title; AddHeaderButtons also uses it as the inactivate label default.
        /// </summary>
        public override string TitleTag
        {
            get
            {
                var title = this.TitleBuilder.Title;

                if (title != null)
                {
                    return title;
                }
                else if (this.AssetType != null)
                {
                    return AssetType.DisplayName;
                }

                return base.TitleTag;
            }
        }

        /// <summary>
        /// Created once per instance, from a custom type when TitleBuilder is configured and
        /// otherwise as the basic builder.
        /// </summary>
        private DetailTitleBuilder TitleBuilder
        {
            get
            {
                if (_titleBuilder == null)
                {
                    _titleBuilder = InitializeTitleBuilder();
                }

                return _titleBuilder;
            }
        }

        private DetailTitleBuilder InitializeTitleBuilder()
        {
            var titleBuilderConfig = Config["TitleBuilder"];
            
            if (titleBuilderConfig.Value != null)
            {
                return ConfigureCustomTitleBuilder(titleBuilderConfig);
            }

            return ConfigureBasicTitleBuilder(Config);
        }

        /// <summary>
        /// The profile value is treated as a type name for Type.GetType. A name that cannot be
        /// resolved throws NullReferenceException with the name in the message. The type needs a
        /// parameterless constructor and must derive from DetailTitleBuilder, or the cast throws.
        /// It is initialized with the TitleBuilder sub-profile only.
        /// </summary>
        private DetailTitleBuilder ConfigureCustomTitleBuilder(IProfile builderConfig)
        {
            Type titleType = Type.GetType(builderConfig.Value);

            if (titleType == null)
            {
                throw new NullReferenceException("'" + builderConfig.Value + "' is an invalid type.");
            }

            DetailTitleBuilder titleBuilder = (DetailTitleBuilder)Activator.CreateInstance(titleType);
            titleBuilder.Initialize(builderConfig);
            return titleBuilder;
        }

        /// <summary>
        /// The basic builder receives the whole widget config, unlike a custom builder, which sees
        /// only its own sub-profile.
        /// </summary>
        private DetailTitleBuilder ConfigureBasicTitleBuilder(IProfile config)
        {
            DetailTitleBuilder titleBuilder = new BasicDetailTitleBuilder();
            titleBuilder.Initialize(config);
            return titleBuilder;
        }

        /// <summary>
        /// Used when a scope change is pending: SetAssetScope has already written the new scope
        /// onto the asset. The scheme's important-field tokens are read from that scope and
        /// resolved against the meta model. Unknown tokens, definitions that cannot be important,
        /// and definitions of types the asset is not are dropped. Diff mode and types without
        /// important fields yield an empty list.
        /// </summary>
        private IEnumerable<IAttributeDefinition> GetImportantFieldsFromUpdatedScope(Asset asset)
        {
            if (DiffMode || asset == null || Helper.ImportantFieldsAttribute(asset.AssetType) == null)
            {
                return new List<IAttributeDefinition>();
            }
            var scope = (Oid)asset.GetAttributeValue(asset.AssetType.ScopeRelation);
            //use Query2 to force a rebuild of the Query rather than using query cache
            var q = new Query2(scope);
            var fieldName = scope.AssetType.GetAttributeDefinition("Scheme.ImportantFields");
            q.Select(fieldName);
            var result = Global.Services.Retrieve(q);

            return result.GetOnlyAsset().GetAttributeValues(fieldName).Cast<string>().Select(
                (token) =>
                {
                    IAttributeDefinition dummydef;
                    Global.MetaModel.TryGetAttributeDefinition(token, out dummydef);
                    return dummydef;
                }).Where(def => def != null && Helper.CanBeImportant(def) && asset.AssetType.Is(def?.AssetType));
        }

        /// <summary>
        /// The asset's own stored important fields, with the same empty result for diff mode and
        /// for types without important fields.
        /// </summary>
        private IEnumerable<IAttributeDefinition> GetImportantFieldsFrom(Asset asset)
        {
            if (DiffMode || asset == null || Helper.ImportantFieldsAttribute(asset.AssetType) == null)
            {
                return new List<IAttributeDefinition>();
            }

            return Helper.ImportantFieldsAttributeDefinitions(asset);
        }

        /// <summary>
        /// Rebuilt on every read. It takes the attributes of every configured pane, plus
        /// housekeeping attributes of the context asset's type (or the widget type), the visible
        /// custom attributes and the attributes valid-value lookups need.
        /// </summary>
        private AttributeSelection Selection
        {
            get
            {
                AttributeSelection selection = new AttributeSelection();

                IProfile paneList = Config["Panes"];
                foreach (IProfile pane in new ChildEnumeratingProfile(paneList))
                {
                    selection = AttributeSelection.Merge(selection, PaneSelection(pane));
                }

                IAssetType selectionType = ContextAsset != null ? ContextAsset.Oid.AssetType : AssetType;
                selection.Add(selectionType.DeletableAttribute);
                selection.Add(selectionType.ReadOnlyAttribute);
                selection.Add(selectionType.ScopeRelation);
                try
                {
                    // GetAttributeDefinition throws for a name the type lacks, so each optional
                    // attribute is probed in its own try block, and one missing attribute does not
                    // skip the rest.
                    selection.Add(selectionType.GetAttributeDefinition("AssetState"));
                }
                catch
                {
                    // not all entities have assetstate attribute
                }
                try
                {
                    selection.Add(selectionType.GetAttributeDefinition("FakeAssetState"));
                }
                catch
                {
                    // not all entities have FakeAssetState attribute
                }
                try
                {
                    selection.Add(selectionType.GetAttributeDefinition("IsInactive"));
                }
                catch
                {
                    // not all entities have IsInactive attribute
                }
                try
                {
                    selection.Add(selectionType.GetAttributeDefinition("IsDeleted"));
                }
                catch
                {
                    // not all entities have IsDeleted attribute
                }
                IOperation undeleteOp;
                // The Undelete operation's validator attribute is fetched so that the view-mode
                // header can call Asset.Can("Undelete") without another query.
                if (selectionType.TryGetOperation("Undelete", out undeleteOp))
                {
                    selection.Add(undeleteOp.ValidatorAttribute);
                }
                if (ContextAsset != null)
                {
                    selection = AttributeSelection.Merge(selection, GetVisibleCustomSelection(ContextAsset));
                }

                // Each selected definition may need extra attributes to compute its valid values,
                // such as drop-down choices, so those are merged in too.
                foreach (IAttributeDefinition def in selection)
                {
                    AttributeSelection vals = ValidValuesHelper.GetValidValuesNeededAttributes(def);
                    selection = AttributeSelection.Merge(selection, vals);
                }

                return selection;
            }
        }

        /// <summary>
        /// The scope attribute token is the first PostbackTypes entry. A scope chosen by
        /// scopechange is first written as a pending update, and then whatever pending scope exists
        /// is applied to the asset, so panes and important fields render against the chosen scope.
        /// </summary>
        private void SetAssetScope()
        {
            var tokenScopeAttribute = ScopeAttributeToken;
            if (tokenScopeAttribute != null)
            {
                var scopeAttribute = this.Services.Meta.GetAttributeDefinition(tokenScopeAttribute);
                if (this._scope != null)
                {
                    SetPendingUpdate(scopeAttribute, this._scope);
                }

                string tokenScope = GetPendingUpdate(scopeAttribute);
                if (tokenScope != null)
                {
                    this.Asset.SetAttributeValue(scopeAttribute, tokenScope);
                }
            }
        }

        /// <summary>
        /// Same flow as SetAssetScope for the team attribute named by the second PostbackTypes
        /// entry, using _team from the teamchange postback.
        /// </summary>
        private void SetAssetTeam()
        {
            var tokenTeamAttribute = TeamAttributeToken;
            if (tokenTeamAttribute != null)
            {
                var teamAttribute = this.Services.Meta.GetAttributeDefinition(tokenTeamAttribute);
                if (this._team != null)
                {
                    SetPendingUpdate(teamAttribute, this._team);
                }

                var tokenTeam = GetPendingUpdate(teamAttribute);
                if (tokenTeam != null)
                {
                    this.Asset.SetAttributeValue(teamAttribute, tokenTeam);
                }
            }
        }

        /// <summary>
        /// Text for the bracketed state after the title. If FakeAssetState is missing, the lookup
        /// throws and the exception is swallowed; the text is then "Deleted" for deleted assets and
        /// empty otherwise. Outside view mode only Template is shown. A historical oid shows
        /// "Historical" and Active shows nothing, so a viewed Template asset resolves
        /// "AssetState'Template'&lt;type token&gt;".
        /// </summary>
        private string AssetStateTitle()
        {
            IAttribute attrib = null;
            try
            {
                attrib = Asset.GetAttribute(Asset.AssetType.GetAttributeDefinition("FakeAssetState"));
            }
            catch
            {
                // no fake asset state attribute found
            }

            if (attrib == null)
            {
                if (AssetIsDeleted(Asset))
                {
                    return Global.Loc.Resolve("Deleted'" + Asset.AssetType.Token);
                }
                else
                {
                    return string.Empty;
                }
            }

            if (!ViewMode && (AssetState)attrib.Value != AssetState.Template)
            {
                return string.Empty;
            }

            string stateName = ((AssetState)attrib.Value).ToString();
            if (Asset.Oid.HasMoment)
            {
                stateName = "Historical";
            }

            switch (stateName)
            {
                case nameof(AssetState.Active):
                    return string.Empty;
                default:
                    return Global.Loc.Resolve("AssetState'" + stateName + "'" + attrib.Asset.AssetType.Token);
            }
        }

        /// <summary>
        /// CSS class matching AssetStateTitle, with the same early exits. States ordered after
        /// Active are red, and this check comes before the moment check, so a historical asset in
        /// such a state is still red.
        /// </summary>
        private string AssetStateClass()
        {
            IAttribute attrib = null;
            try
            {
                attrib = Asset.GetAttribute(Asset.AssetType.GetAttributeDefinition("FakeAssetState"));
            }
            catch
            {
                // no fake asset state attribute found
            }

            if (attrib == null)
            {
                if (AssetIsDeleted(Asset))
                {
                    return "AssetStateTitleRed";
                }
                else
                {
                    return string.Empty;
                }
            }

            if (!ViewMode && (AssetState)attrib.Value != AssetState.Template)
            {
                return string.Empty;
            }

            if ((AssetState)attrib.Value > AssetState.Active)
            {
                return "AssetStateTitleRed";
            }

            if (Asset.Oid.HasMoment)
            {
                return "AssetStateHistorical";
            }

            return "AssetStateTitle";
        }

        /// <summary>
        /// A pane's SelectionToken is used as given. Without one, the columns are every
        /// single-valued, writable attribute of the widget type, joined into one selection token.
        /// </summary>
        private ColumnSelection PaneColumns(IProfile pane)
        {
            var selectionToken = pane["SelectionToken"].Value;
            if (selectionToken != null)
            {
                return new ColumnSelection(selectionToken);
            }
            else
            {
                AttributeSelection atts = new AttributeSelection();
                foreach (IAttributeDefinition def in AssetType.GetAllAttributeDefinitions())
                {
                    if (!def.IsMultivalue && !def.IsReadOnly)
                    {
                        atts.Add(def);
                    }
                }

                return new ColumnSelection(atts.Token);
            }
        }

        /// <summary>
        /// Without a SelectionToken every attribute definition is selected, including multivalue
        /// and read-only ones, which is wider than the columns PaneColumns would show. With a
        /// token, each flattened column contributes its selection and the attributes it needs to
        /// render.
        /// </summary>
        private AttributeSelection PaneSelection(IProfile pane)
        {
            AttributeSelection attributeselection;

            if (pane["SelectionToken"].Value == null)
            {
                attributeselection = new AttributeSelection(AssetType.GetAllAttributeDefinitions());
            }
            else
            {
                attributeselection = new AttributeSelection();

                var columnselection = PaneColumns(pane).Flatten();
                foreach (var column in columnselection)
                {
                    attributeselection.Add(column.Selection);
                    attributeselection.Add(column.GetNeededAttributes(ControlManager));
                }
            }

            return attributeselection;
        }

        /// <summary>
        /// Builds the wrapper: a first row holding the title and header buttons, and a content row
        /// holding InnerTable, which RebuildTable later fills. It registers client scripts per
        /// mode, with each # filled by the trailing arguments. The _v1_update_key and _v1_asset
        /// attributes tie the client updater to GridToken and GridAssetToken.
        /// </summary>
        private void SetupTable()
        {
            InnerTable = new GridTable();
            _mainTable = new GridTable("DetailPageWrapper");
            _mainTable.Attributes.Add("gref", this.UniqueID);

            //create gutter
            _mainTable.NewRowInDefaultBody().NewCell().AddControl(GetTitle());



            //main cell
            var mainrow = _mainTable.NewRowInDefaultBody("DetailContent");
            var maincell = mainrow.NewCell("c");

            maincell.AddControl(InnerTable);

            ScriptSite.Uses("V1.Html.Validate");
            // The beforeunload hook is added in edit and quick edit, since EditMode covers both.
            if (EditMode)
            {
                ScriptSite.Uses("V1.Html.Event");
                ScriptSite.RegisterScript("V1.Html.Event.Hook(window,'beforeunload',V1.Widgets.WindowBeforeUnload)");
            }

            if (EditMode || QuickEditMode || AddMode)
            {
                ScriptSite.Uses("V1.Html");
                ScriptSite.RegisterScript("V1.Queue([V1.Html.FocusFirstSelectOrInput,null,#])", this.ID);

                ScriptSite.Uses("V1.Html.RichText");
                ScriptSite.RegisterScript("V1.Html.RichText.Register({mentionSearchUrl: #, mentionThreadedBaseAssetUrl: #});", 
                    _urlResolver.MvcAction("Search", "Mention"),
                    _urlResolver.MvcAction("ThreadedBaseAsset", "Mention"));

                ScriptSite.RegisterScript("V1.Html.RichText.PreventNavigationFromDragAndDrop()");
            }

            InnerTable.Attributes.Add("_v1_update_key", this.GridToken);
            InnerTable.Attributes.Add("id", this.UniqueID);
            InnerTable.Attributes.Add("_v1_asset", this.GridAssetToken);
            InnerTable.AddClass("DetailPageSection");

            string addcss = Config["CssClass"].Value;
            if (!string.IsNullOrEmpty(addcss))
            {
                InnerTable.AddClass(addcss);
            }
        }

        /// <summary>
        /// Clearing Controls also drops the header buttons added during SetupTable from the control
        /// tree, but they still render because RenderChildren writes _mainTable, which holds them.
        /// </summary>
        private void RebuildTable()
        {
            InnerTable.Clear();
            this.Controls.Clear();
            PopulateTable();
        }

        /// <summary>
        /// The state suffix appears only when AssetStateTitle is non-empty. The title block is
        /// prepended to the links holder, so it renders before the buttons.
        /// </summary>
        private IRenderable GetTitle()
        {
            var title = new V1Div("title");
            var h1 = new V1Element(HtmlTextWriterTag.H1) { Title };
            title.AddControl(h1);
            var s = AssetStateTitle();
            var cssClass = AssetStateClass();

            if (s != string.Empty)
            {
                title.AddControl("&nbsp;");
                var span = new V1Span();
                span.AddControl("(");
                span.AddControl(s);
                span.AddControl(")");
                span.AddClass(cssClass);
                title.AddControl(span);
            }

            var popupLinksHolder = CreateLinks();
            popupLinksHolder.PrependControl(title);

            return popupLinksHolder;
        }

        private V1Div CreateLinks()
        {
            V1Div div = new V1Div("links");
            AddHeaderButtons(div);

            V1Div links = new V1Div("t");
            links.AddControl(div);

            return links;
        }

        /// <summary>
        /// Important fields become detail items flagged important. They are ordered first by where
        /// their column first appears among the configured panes, then by first selected attribute
        /// name or term token, and rendered as the "Important" pane.
        /// </summary>
        private void PopulateTableWithImportantFields(IEnumerable<IAttributeDefinition> importantFields)
        {
            Func<ColumnDetailItem, int> columnOrder = ProfileDataColumnOrder();
            var orderedFields = GetImportantColumnTerms(importantFields)
                .Select((ColumnTerm columnTerm) => ToDetailItem(columnTerm, importantFields, true))
                .OrderBy(columnOrder)
                .ThenBy((ColumnDetailItem item) => item.Term.Selection.Any() ? item.Term.Selection[0].Name : item.Term.Token);
            PopulatePane("Important", null, "ImportantPaneName", orderedFields, null);
        }

        /// <summary>
        /// Numbers every column name of every pane from 1, in pane order, keeping the first
        /// occurrence of each. For example, panes listing Name, Owner, Name give Name=1 and
        /// Owner=2. A field in no pane gets int.MaxValue and sorts after all configured ones.
        /// </summary>
        private Func<ColumnDetailItem, int> ProfileDataColumnOrder()
        {
            IProfile panelist = Config["Panes"];
            List<IProfile> panes = new ChildEnumeratingProfile(panelist).ToList();
            int index = 0;
            List<string> columnNames = new List<string>();

            foreach (IProfile pane in panes)
            {
                ColumnSelection columns = PaneColumns(pane);
                columnNames.AddRange(columns.Flatten().Select((ColumnTerm item) => item.Selection.Any() ? item.Selection[0].Name : item.Token));
            }

            // Distinct guarantees unique keys for ToDictionary, and ToDictionary runs the ++index
            // selector immediately, in list order, so the numbers follow first appearance.
            Dictionary<string, int> columnIndex = columnNames.Distinct().ToDictionary((string columnName) => columnName, (string value) => ++index);

            return (ColumnDetailItem item) =>
            {
                string name = item.Term.Selection.Any() ? item.Term.Selection[0].Name : item.Term.Token;
                if (!columnIndex.ContainsKey(name))
                {
                    return int.MaxValue;
                }

                return columnIndex[name];
            };
        }

        /// <summary>
        /// Rendering order matters because AddPaneAttributes skips a base token already rendered.
        /// The pane whose Value is "Alert" comes first, then the first remaining pane, then custom
        /// attributes, then important fields, then the other panes. An important field listed in
        /// the first pane therefore appears there, not in the Important pane.
        /// </summary>
        private void PopulateTable()
        {
            IProfile panelist = Config["Panes"];
            List<IProfile> panes = new ChildEnumeratingProfile(panelist).ToList();
            
            // A pending scope change means the asset's stored important fields may belong to the
            // old scheme, so they are looked up again from the new scope.
            bool scopeUpdated = Asset.AssetType.ScopeRelation != null && !string.IsNullOrEmpty(GetPendingUpdate(Asset.AssetType.ScopeRelation));
            IEnumerable<IAttributeDefinition> importantFields = scopeUpdated ? GetImportantFieldsFromUpdatedScope(Asset) : GetImportantFieldsFrom(Asset);

            var alertIndex = panes.IndexOf(pane => pane.Value == "Alert");
            if (alertIndex > -1)
            {
                PopulateProfilePane(panes[alertIndex], importantFields);
                panes.RemoveAt(alertIndex);
            }
            foreach (IProfile firstPane in panes.Take(1))
            {
                PopulateProfilePane(firstPane, importantFields);
            }

            PopulateCustomPane(importantFields);

            PopulateTableWithImportantFields(importantFields);

            foreach (IProfile firstPane in panes.Skip(1))
            {
                PopulateProfilePane(firstPane, importantFields);
            }

            // Post-save operations and the change comment row come after every pane, so they sit
            // at the bottom of the form.
            AddPostSaveOperations();

            if (ShouldShowChangeComment())
            {
                AddChangeCommentRow();
            }
        }

        /// <summary>
        /// The pane's Value is its title and a null Value skips the pane; the pane's Name becomes
        /// part of its section id.
        /// </summary>
        private void PopulateProfilePane(IProfile pane, IEnumerable<IAttributeDefinition> importantFields)
        {
            if (pane.Value == null)
            {
                return;
            }

            var colSelection = PaneColumns(pane);
            ColumnSelection colselection = colSelection.Flatten();

            var paneItems = colselection.Select((ColumnTerm columnTerm) => ToDetailItem(columnTerm, importantFields, false));

            PopulatePane(pane.Value, pane["Message"].Value, pane.Name, paneItems, pane);
        }

        /// <summary>
        /// Returns null for an unknown token instead of throwing.
        /// </summary>
        private IAttributeDefinition GetAttributeDefinition(string token)
        {
            IAttributeDefinition attribute;
            Meta.TryGetAttributeDefinition(token, out attribute);
            return attribute;
        }

        /// <summary>
        /// Resolves the term's cell token to a definition and checks it against the important
        /// fields; an unknown token resolves to null.
        /// </summary>
        private bool IsImportantField(ColumnTerm term, IEnumerable<IAttributeDefinition> importantFields)
        {
            var fieldName = GetBaseToken(term);
            var attributeDefinition = GetAttributeDefinition(fieldName);

            return importantFields.Contains(attributeDefinition);
        }

        /// <summary>
        /// An explicit SuppressChangeComment of true hides the row. A ChangeComment attribute that
        /// is not visible for this asset also hides it; types without one skip that check.
        /// Otherwise the row needs detail-URL support, a type that is not Attachment, and edit,
        /// quick edit, add or move mode.
        /// </summary>
        private bool ShouldShowChangeComment()
        {
            bool suppress;
            if (bool.TryParse(Config["SuppressChangeComment"].Value, out suppress) && suppress)
            {
                return false;
            }

            IAttributeDefinition changeComment;
            if (Asset.AssetType.TryGetAttributeDefinition("ChangeComment", out changeComment))
            {
                var assetAmbit = new AssetAmbit(Asset);
                if (!changeComment.IsVisible(assetAmbit))
                {
                    return false;
                }
            }

            return _urlResolver.SupportsDetail(Asset.Oid) && !Asset.AssetType.Is(Services.Meta.GetAssetType("Attachment")) && (EditMode || QuickEditMode || AddMode || MoveMode);
        }

        /// <summary>
        /// The comment box is bound to the updater key "$SaveComment", so it is sent with the other
        /// pending updates. It is added to Controls to give it a place in the control tree, while
        /// valueCell places it in the rendered table.
        /// </summary>
        private void AddChangeCommentRow()
        {
            GridRow gridRow = InnerTable.NewRowInDefaultBody();

            GridCell headerRowCell = gridRow.NewCell("content");
            headerRowCell.Attributes.Add("colspan", "3");
            GridTable pane = new GridTable("Pane");
            pane.Attributes.Add("width", "100%");

            headerRowCell.AddControl(pane);

            GridRow row = pane.NewRowInDefaultBody("item");
            GridCell labelCell = row.NewCell("right");
            labelCell.Attributes.Add("style", "width: 160px;");
            labelCell.AddClass("right");

            V1Div div = new V1Div("AttributeLabel");
            var label = Global.Loc.Resolve("Label'Comment") + ":";

            div.AddControl(new V1Span { label });
            labelCell.AddControl(div);

            GridCell valueCell = new GridCell("value");
            row.AddCell(valueCell);

            TextBox tb = new TextBox();
            tb.EnableViewState = false;
            tb.TextMode = TextBoxMode.MultiLine;
            tb.Attributes.Add("class", "textarea");
            tb.Attributes.Add("cols", "32");
            tb.Attributes.Add("rows", "4");
            tb.Attributes.Add("tabindex", "50");
            RegisterUpdater(tb, "$SaveComment");

            this.Controls.Add(tb);

            valueCell.AddControl(tb);
        }

        /// <summary>
        /// Cached after the first read; a missing config becomes the empty string.
        /// </summary>
        private string PostSaveOperations
        {
            get
            {
                if (_postsaveops == null)
                {
                    _postsaveops = Helper.ProfileString(Config, "PostSaveOperations", string.Empty);
                }
                return _postsaveops;
            }
        }

        /// <summary>
        /// Nothing is registered when the configured operations are blank. The one-time key
        /// includes Config.Name, so several detail widgets on one page register separately.
        /// </summary>
        private void AddPostSaveOperations()
        {
            if (PostSaveOperations.IsBlank())
            {
                return;
            }

            ScriptSite.RegisterOneTimeScript(Config.Name + "_PostSaveOps", "V1.Widgets.Updater_ForceValue(#,#,'$PostSaveOperations',#)",
                GridToken, GridAssetToken, PostSaveOperations);
        }

        /// <summary>
        /// Exactly one branch runs, in the order tested, so QuickEditMode must stay ahead of
        /// EditMode (which is also true in quick edit). Most confirming buttons validate the gadget
        /// on the client and submit this grid's updates before posting back. Cancels discard
        /// updates, except the delete and inactivate cancels, which only post back.
        /// </summary>
        private void AddHeaderButtons(ICompositeRenderable c)
        {
            if (AddMode)
            {
                // The hidden field starts empty; only Save and View fills it before posting back.
                this.Page.ClientScript.RegisterHiddenField("__V1_POST_SAVE_SCRIPT", string.Empty);

                var saveButton = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Save") };
                saveButton.Attributes.Add("type", "button");
                saveButton.Attributes.Add("class", ButtonClass.ButtonType.confirm.ClassName);
                HookEvent(saveButton, "click", "if (V1.Html.Validate.ValidateGadget('" + this.UniqueID + "')) { V1.Widgets.SubmitUpdates('" + GridToken + "');" + Page.ClientScript.GetPostBackEventReference(this, "add") + "; }; return false;");
                this.Controls.Add(saveButton);
                c.AddControl(saveButton);

                var saveAndNewButton = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Save and New") };
                saveAndNewButton.Attributes.Add("type", "button");
                saveAndNewButton.Attributes.Add("class", ButtonClass.ButtonType.confirm.ClassName);
                HookEvent(saveAndNewButton, "click", "if (V1.Html.Validate.ValidateGadget('" + this.UniqueID + "')) { V1.Widgets.SubmitUpdates('" + GridToken + "');" + Page.ClientScript.GetPostBackEventReference(this, "new") + "; }; return false;");
                this.Controls.Add(saveAndNewButton);
                c.AddControl(saveAndNewButton);

                ((IBasePage)Page).RegisterDefaultEnter(saveAndNewButton);

                // AddOperation is both the localized label key and the switch for the button; the
                // operation actually run comes from AddOperation/Operation in RaisePostBackEvent.
                var opChoice = Config["AddOperation"].Value;
                if (opChoice != null)
                {
                    var addWithOperation = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'" + opChoice) };
                    addWithOperation.Attributes.Add("type", "button");
                    addWithOperation.Attributes.Add("class", ButtonClass.ButtonType.confirm.ClassName);
                    HookEvent(addWithOperation, "click", "if (V1.Html.Validate.ValidateGadget('" + this.UniqueID + "')) { V1.Widgets.SubmitUpdates('" + GridToken + "');" + Page.ClientScript.GetPostBackEventReference(this, "addwithoperation") + "; }; return false;");
                    this.Controls.Add(addWithOperation);
                    c.AddControl(addWithOperation);
                }

                if (DisplayAddAndView)
                {
                    var saveandview = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Save and View") };
                    saveandview.Attributes.Add("type", "button");
                    saveandview.Attributes.Add("class", ButtonClass.ButtonType.confirm.ClassName);
                    // PostSaveScript contains only single quotes, so it can sit inside this
                    // double-quoted script literal without escaping; its {0} is left for the
                    // server to fill with the new oid.
                    HookEvent(saveandview, "click", "if (V1.Html.Validate.ValidateGadget('" + this.UniqueID + "')) { document.forms[0].__V1_POST_SAVE_SCRIPT.value = \"" + PostSaveScript + "\"; V1.Widgets.SubmitUpdates('" + GridToken + "');" + Page.ClientScript.GetPostBackEventReference(this, "addandview") + "; }; return false;");
                    this.Controls.Add(saveandview);
                    c.AddControl(saveandview);
                }

                var cancelButton = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Cancel") };
                cancelButton.Attributes.Add("type", "button");
                cancelButton.Attributes.Add("class", ButtonClass.ButtonType.cancel.ClassName);
                HookEvent(cancelButton, "click", "V1.Widgets.CancelUpdates('" + GridToken + "');" + Page.ClientScript.GetPostBackEventReference(this, "canceladd") + "; return false;");
                this.Controls.Add(cancelButton);
                c.AddControl(cancelButton);

                ((IBasePage)Page).RegisterDefaultEscape(cancelButton);
            }
            else if (DeleteMode)
            {
                var deleteButton = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Delete") };
                deleteButton.Attributes.Add("type", "button");
                deleteButton.Attributes.Add("class", ButtonClass.ButtonType.confirm.ClassName);
                HookEvent(deleteButton, "click", Page.ClientScript.GetPostBackEventReference(this, "delete") + "; return false;");
                this.Controls.Add(deleteButton);
                c.AddControl(deleteButton);
                ((IBasePage)Page).RegisterDefaultEnter(deleteButton);

                var cancelButton = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Cancel") };
                cancelButton.Attributes.Add("type", "button");
                cancelButton.Attributes.Add("class", ButtonClass.ButtonType.cancel.ClassName);
                HookEvent(cancelButton, "click", Page.ClientScript.GetPostBackEventReference(this, "canceldelete") + "; return false;");
                this.Controls.Add(cancelButton);
                c.AddControl(cancelButton);
                ((IBasePage)Page).RegisterDefaultEscape(cancelButton);
            }
            else if (OperationMode)
            {
                // The migrate button's label is keyed by asset type. Its cancel posts
                // cancelquickedit, which closes the window like the other cancels. Neither button
                // gets a button class.
                var migrateButton = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Migrate'" + AssetType.Token) };
                migrateButton.Attributes.Add("type", "button");
                HookEvent(migrateButton, "click", "if (V1.Html.Validate.ValidateGadget('" + this.UniqueID + "')) { V1.Widgets.SubmitUpdates('" + GridToken + "');" + Page.ClientScript.GetPostBackEventReference(this, "operation") + "}; return false;");
                this.Controls.Add(migrateButton);
                c.AddControl(migrateButton);
                ((IBasePage)Page).RegisterDefaultEnter(migrateButton);

                migrateButton = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Cancel") };
                migrateButton.Attributes.Add("type", "button");
                HookEvent(migrateButton, "click", "V1.Widgets.CancelUpdates('" + GridToken + "');" + Page.ClientScript.GetPostBackEventReference(this, "cancelquickedit") + "; return false;");
                this.Controls.Add(migrateButton);
                c.AddControl(migrateButton);
                ((IBasePage)Page).RegisterDefaultEscape(migrateButton);
            }
            else if (QuickEditMode)
            {
                var saveLink = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Save") };
                saveLink.Attributes.Add("type", "button");
                saveLink.Attributes.Add("class", ButtonClass.ButtonType.confirm.ClassName);
                HookEvent(saveLink, "click", "if (V1.Html.Validate.ValidateGadget('" + this.UniqueID + "')) { V1.Widgets.SubmitUpdates('" + GridToken + "');" + Page.ClientScript.GetPostBackEventReference(this, "quickedit") + "; };  return false;");
                this.Controls.Add(saveLink);
                c.AddControl(saveLink);
                ((IBasePage)Page).RegisterDefaultEnter(saveLink);

                var cancelButton = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Cancel") };
                cancelButton.Attributes.Add("type", "button");
                cancelButton.Attributes.Add("class", ButtonClass.ButtonType.cancel.ClassName);
                HookEvent(cancelButton, "click", "V1.Widgets.CancelUpdates('" + GridToken + "');" + Page.ClientScript.GetPostBackEventReference(this, "cancelquickedit") + "; return false;");
                this.Controls.Add(cancelButton);
                c.AddControl(cancelButton);
                ((IBasePage)Page).RegisterDefaultEscape(cancelButton);
            }
            else if (EditMode)
            {
                var saveLink = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Save") };
                saveLink.Attributes.Add("type", "button");
                saveLink.Attributes.Add("class", ButtonClass.ButtonType.confirm.ClassName);
                // In single mode Save posts closerefresh, closing the window instead of returning
                // to view mode, and no Cancel button is offered.
                if(!SingleMode)
                {
                    HookEvent(saveLink, "click", "if (V1.Html.Validate.ValidateGadget('" + this.UniqueID + "')) { V1.Widgets.SubmitUpdates('" + GridToken + "');" + Page.ClientScript.GetPostBackEventReference(this, "save") + "; }; return false;");
                }
                else
                {
                    HookEvent(saveLink, "click", "if (V1.Html.Validate.ValidateGadget('" + this.UniqueID + "')) { V1.Widgets.SubmitUpdates('" + GridToken + "');" + Page.ClientScript.GetPostBackEventReference(this, "closerefresh") + "; }; return false;");                    
                }
                this.Controls.Add(saveLink);
                c.AddControl(saveLink);
                ((IBasePage)Page).RegisterDefaultEnter(saveLink);

                if (!SingleMode)
                {
                    var cancelButton = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Cancel") };
                    cancelButton.Attributes.Add("type", "button");
                    cancelButton.Attributes.Add("class", ButtonClass.ButtonType.cancel.ClassName);
                    HookEvent(cancelButton, "click", "V1.Widgets.CancelUpdates('" + GridToken + "');" + Page.ClientScript.GetPostBackEventReference(this, "viewmode") + "; return false;");
                    this.Controls.Add(cancelButton);
                    c.AddControl(cancelButton);
                    ((IBasePage)Page).RegisterDefaultEscape(cancelButton);
                }
            }
            else if (MoveMode)
            {
                var moveLink = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Move") };
                moveLink.Attributes.Add("type", "button");
                moveLink.Attributes.Add("class", ButtonClass.ButtonType.confirm.ClassName);
                HookEvent(moveLink, "click", "if (V1.Html.Validate.ValidateGadget('" + this.UniqueID + "')) { V1.Widgets.SubmitUpdates('" + GridToken + "');" + Page.ClientScript.GetPostBackEventReference(this, "move") + "; }; return false;");
                this.Controls.Add(moveLink);
                c.AddControl(moveLink);
                ((IBasePage)Page).RegisterDefaultEnter(moveLink);

                var cancelButton = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Cancel") };
                cancelButton.Attributes.Add("type", "button");
                cancelButton.Attributes.Add("class", ButtonClass.ButtonType.cancel.ClassName);
                HookEvent(cancelButton, "click", "V1.Widgets.CancelUpdates('" + GridToken + "');" + Page.ClientScript.GetPostBackEventReference(this, "cancelmove") + "; return false;");
                this.Controls.Add(cancelButton);
                c.AddControl(cancelButton);

                ((IBasePage)Page).RegisterDefaultEscape(cancelButton);
            }
            else if (InactivateMode)
            {
                // The required-at-close script is included only when that feature is enabled for
                // the asset. The label comes from ButtonLabel, falling back to TitleTag and then
                // to the type token.
                IncludeRequiredAtCloseScript();
                var label = Global.Loc.Resolve(Helper.ProfileString(Config, "ButtonLabel", TitleTag ?? AssetType.Token));
                var inactivateLink = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Inactivate'" + label) };
                inactivateLink.Attributes.Add("type", "button");
                inactivateLink.Attributes.Add("class", ButtonClass.ButtonType.confirm.ClassName);
                HookEvent(inactivateLink, "click", "if (V1.Html.Validate.ValidateGadget('" + this.UniqueID + "')) { V1.Widgets.SubmitUpdates('" + GridToken + "');" + Page.ClientScript.GetPostBackEventReference(this, "inactivate") + "; }; return false;");
                this.Controls.Add(inactivateLink);
                c.AddControl(inactivateLink);
                ((IBasePage)Page).RegisterDefaultEnter(inactivateLink);

                inactivateLink = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Cancel") };
                inactivateLink.Attributes.Add("type", "button");
                inactivateLink.Attributes.Add("class", ButtonClass.ButtonType.cancel.ClassName);
                // Cancel closes with or without refreshing the opener depending on
                // GetClosePostBackReferenceText.
                HookEvent(inactivateLink, "click", Page.ClientScript.GetPostBackEventReference(this, GetClosePostBackReferenceText()));
                this.Controls.Add(inactivateLink);
                c.AddControl(inactivateLink);
                ((IBasePage)Page).RegisterDefaultEscape(inactivateLink);
            }
            else if (DiffMode)
            {
                // Diff mode offers only a checked "display differences only" toggle, which matches
                // rows rendered with the diff-equal hide class.
                var diffDiv = new V1Div("checkbox");
                var checkbox = new V1CheckBox(ScriptSite);
                checkbox.Checked = true;
                checkbox.ClickHandler = "V1.Widgets.ToggleDiffDisplay()";
                var txt = new V1Span { Global.Loc.Resolve("Checkbox'History'DisplayDifferencesOnly") };
                diffDiv.AddControl(checkbox, "&nbsp;", txt);
                c.AddControl(new VallaDorControlAdapter(diffDiv));
            }
            else
            {
                // View mode offers Undelete for deleted assets that allow it, and Edit for assets
                // that are neither read-only nor deleted; a read-only asset gets no button.
                if (AssetIsDeleted(Asset) && Asset.Can("Undelete"))
                {
                    AddUndeleteLink(c);
                }
                else if (!AssetIsReadOnly(Asset) && !AssetIsDeleted(Asset))
                {
                    var editLink = new HtmlButton() { InnerText = Global.Loc.Resolve("Link'Edit") };
                    editLink.Attributes.Add("type", "button");
                    editLink.Attributes.Add("class", ButtonClass.ButtonType.edit.ClassName);

                    HookEvent(editLink, "click", Page.ClientScript.GetPostBackEventReference(this, "editmode") + "; return false;");
                    this.Controls.Add(editLink);

                    c.AddControl(editLink);
                    ((IBasePage)Page).RegisterDefaultEnter(editLink);
                }
            }
        }

        /// <summary>
        /// The undelete link is registered as the page's default escape action.
        /// </summary>
        private void AddUndeleteLink(ICompositeRenderable c)
        {
            HyperLink flashmodeLink = new HyperLink();
            HookEvent(flashmodeLink, "click", Page.ClientScript.GetPostBackEventReference(this, "undelete"));
            flashmodeLink.Text = Global.Loc.Resolve("Link'Undelete");
            this.Controls.Add(flashmodeLink);
            c.AddControl(flashmodeLink);
            ((IBasePage)Page).RegisterDefaultEscape(flashmodeLink);
        }

        /// <summary>
        /// Any datahaschanged request value, whatever its content, turns close into closerefresh so
        /// that the opener reloads.
        /// </summary>
        private string GetClosePostBackReferenceText()
        {
            string result = "close";
            if (System.Web.HttpContext.Current.Request["datahaschanged"] != null)
            {
                result = "closerefresh";
            }
            return result;
        }

        /// <summary>
        /// A configured ActiveIf predicate is evaluated against the loaded asset, and a false
        /// result drops the whole pane. The wrapper row is added only when the pane produced at
        /// least one attribute row or embedded control. The |= always calls AddPaneControls, even
        /// when attributes were already added.
        /// </summary>
        private void PopulatePane(string title, string description, string panename, IEnumerable<IDetailItem> detailItems, IProfile pane)
        {
            if (pane != null && pane["ActiveIf"] != null && !string.IsNullOrEmpty(pane["ActiveIf"].Value))
            {

                Predicate p = Predicate.CreatePredicateByName(pane["ActiveIf"].Value);
                PredicateArguments pa = new PredicateArguments();
                pa.Asset = _asset;

                if (!p.Evaluate(pa))
                {
                    return;
                }
            }

            GridRow innerRow = new GridRow();
            innerRow.Attributes.Add("_v1_colrow", UniqueID);
            GridCell headerRowCell = new GridCell("content");
            innerRow.AddCell(headerRowCell);

            GridTable innerTable = new GridTable();
            headerRowCell.AddControl(innerTable);
            innerTable.AddClass("Pane");
            innerTable.Attributes.Add("width", "100%");

            var sectionkey = UniqueID + "_" + panename;
            innerTable.Attributes.Add("id", sectionkey);

            AddPaneDescription(description, innerTable);

            bool includePane = AddPaneAttributes(detailItems, sectionkey, innerTable, innerRow);

            if (pane != null)
            {
                includePane |= AddPaneControls(pane, innerTable);
            }

            if (includePane)
            {
                InnerTable.AddRowToDefaultBody(innerRow);
            }
        }

        /// <summary>
        /// Defaults to true when ShowCustomAttributes is not configured; the value is cached after
        /// the first read.
        /// </summary>
        private bool ShowCustomAttributes
        {
            get
            {
                if (!_showcustomattribsknown)
                {
                    _showcustomattribsknown = true;
                    _showcustomatttibs = Helper.ProfileBool(Config, "ShowCustomAttributes", true);
                }

                return _showcustomatttibs;
            }
        }

        /// <summary>
        /// True only when the type has an important-fields attribute with a name and the loaded
        /// asset carries that attribute; otherwise fields in profile panes are never marked
        /// important.
        /// </summary>
        private bool CanConsiderImportance => Helper.ImportantFieldsAttribute(Asset.AssetType)?.Name is string importantFieldName && Asset.TryGetAttribute(importantFieldName, out IAttribute attribute);

        /// <summary>
        /// Keeps custom columns that are sometimes editable and are plain attribute columns with at
        /// least one selected definition, taking each column's term for the given type.
        /// </summary>
        private IEnumerable<ColumnTerm> GetCustomColumnTerms(IAssetType assetType)
        {
            return Global.ColumnManager.GetAnyColumn(Asset.AssetType)
                .Where((IColumnManagerColumn column) => column.IsCustom)
                .Where((IColumnManagerColumn column) => !column.IsNeverEditable)
                .Select((IColumnManagerColumn customColumn) => customColumn[assetType])
                .Where((ColumnTerm customColumn) => customColumn is AttributeColumnTerm)
                .Where((ColumnTerm customColumn) => customColumn.Selection.Count > 0);
        }

        /// <summary>
        /// For diff mode, a single-valued relation column is swapped for a term on the
        /// "&lt;name&gt;#" definition, matching the definitions GetVisibleCustomSelection queries
        /// in diff mode.
        /// </summary>
        private IEnumerable<ColumnTerm> GetCustomColumnNowTerms(IAssetType assetType)
        {
            return GetCustomColumnTerms(assetType)
            .Select((ColumnTerm ctb) => {
                IAttributeDefinition attrDef = ctb.Selection.First();
                if (attrDef.AttributeType == AttributeType.Relation && !attrDef.IsMultivalue)
                {
                    attrDef = attrDef.AssetType.GetAttributeDefinition(attrDef.Name + "#");
                    ctb = new AttributeColumnTerm(attrDef.Token);
                }

                return ctb;
            });
        }

        /// <summary>
        /// Maps each important field to a column term. The attribute column is preferred, but a
        /// tracking-switch column replaces it when the switch covers the attribute's first
        /// definition. Otherwise the column is looked up by token, then by name, and fields with no
        /// column are dropped.
        /// </summary>
        private IEnumerable<ColumnTerm> GetImportantColumnTerms(IEnumerable<IAttributeDefinition> importantFields)
        {
            return importantFields
                .Select((IAttributeDefinition attributeDefinition) =>
                {
                    ColumnTerm attributeTerm = Global.ColumnManager.GetAttributeColumn(attributeDefinition)?[attributeDefinition.AssetType];
                    ColumnTerm trackingSwitchTerm = Global.ColumnManager.GetTrackingSwitchColumn(attributeDefinition)?[attributeDefinition.AssetType];
                    
                    if (trackingSwitchTerm != null && attributeTerm != null && trackingSwitchTerm.Selection.Contains(attributeTerm.Selection.First()))
                    {
                        attributeTerm = trackingSwitchTerm;
                    }
                    // iterate through the important fields and look up the column that maps to them from the default profile

                    return attributeTerm ?? Global.ColumnManager.GetColumn(attributeDefinition.Token)?[attributeDefinition.AssetType] ?? Global.ColumnManager.GetColumn(attributeDefinition.Name)?[attributeDefinition.AssetType];
                })
                .Where((ColumnTerm columnTerm) => columnTerm != null);
        }

        /// <summary>
        /// Ordering is delegated to the field order service for the asset type, keyed by each
        /// item's first selected attribute name or, failing that, its term token.
        /// </summary>
        private IEnumerable<ColumnDetailItem> OrderFields(IEnumerable<ColumnDetailItem> items)
        {
            Func<ColumnDetailItem, string> getName = (ColumnDetailItem item) => {
                return item.Term.Selection.Any() ? item.Term.Selection[0].Name : item.Term.Token;
            };
            return FieldOrderService.Sort<ColumnDetailItem>(Asset.AssetType.Token, items, getName);
        }

        /// <summary>
        /// The token the term resolves to for this asset; it is the de-duplication key in
        /// _renderedcolumns and the lookup key for importance.
        /// </summary>
        private string GetBaseToken(ColumnTerm term) => term.GetToken(new CellArguments(Asset));

        /// <summary>
        /// Pairs a column term with its title, base token and importance flag; only BaseToken is
        /// settable after construction.
        /// </summary>
        private class ColumnDetailItem : IDetailItem
        {
            private readonly string _title;
            private readonly ColumnTerm _ctb;

            public ColumnDetailItem(string title, ColumnTerm ctb, string baseToken, bool isImportant = false)
            {
                _title = title;
                _ctb = ctb;
                IsImportant = isImportant;
                BaseToken = baseToken;
            }

            public bool IsImportant { get; private set; }

            public bool ShowTitle => _ctb.ShowTitle;

            public string Title => _title;

            public ColumnTerm Term => _ctb;

            public string BaseToken { get; set; }
        }

        public interface IDetailItem
        {
            bool ShowTitle { get; }

            bool IsImportant { get; }

            string Title { get; }

            ColumnTerm Term { get; }

            string BaseToken { get; }
        }

        /// <summary>
        /// Items from the Important pane are always flagged. Others are flagged when importance can
        /// be considered and their resolved definition is among the important fields.
        /// </summary>
        private ColumnDetailItem ToDetailItem(ColumnTerm columnTerm, IEnumerable<IAttributeDefinition> importantFields, bool IsExplictlyImportant = false) =>
            new ColumnDetailItem(columnTerm.Title, columnTerm, GetBaseToken(columnTerm),
            IsExplictlyImportant ||
            (CanConsiderImportance && IsImportantField(columnTerm, importantFields)));

        /// <summary>
        /// The pane is skipped when ShowCustomAttributes is false. ToArray materializes the ordered
        /// items once, so AddPaneAttributes' Any and foreach do not each rerun the column queries
        /// and sort.
        /// </summary>
        private void PopulateCustomPane(IEnumerable<IAttributeDefinition> importantFields)
        {
            if (!ShowCustomAttributes)
            {
                return;
            }

            var items = (DiffMode ? GetCustomColumnNowTerms(Asset.AssetType) : GetCustomColumnTerms(Asset.AssetType))
                .Select((ColumnTerm columnTerm) => ToDetailItem(columnTerm, importantFields));

            PopulatePane("Title'Custom Attributes", null, Gadget.UniqueID(), OrderFields(items).ToArray(), null);
        }
        
        private IFieldOrderService FieldOrderService => Locator.Resolve<IFieldOrderService>();

        /// <summary>
        /// In diff mode each single-valued custom relation is selected through its "&lt;name&gt;#"
        /// definition, matching GetCustomColumnNowTerms; in other modes the visible custom
        /// attributes are used as returned.
        /// </summary>
        private AttributeSelection GetVisibleCustomSelection(Asset asset)
        {
            var selection = new AttributeSelection();
            var customselection = Helper.GetVisibleCustomAttributes(asset);
            if (DiffMode)
            {
                foreach (IAttributeDefinition def in customselection)
                {
                    if (def.AttributeType == AttributeType.Relation && !def.IsMultivalue)
                    {
                        selection.Add(def.AssetType.GetAttributeDefinition(def.Name + "#"));
                    }
                    else
                    {
                        selection.Add(def);
                    }
                }
            }
            else
            {
                selection = customselection;
            }

            return selection;
        }

        /// <summary>
        /// A non-null message is localized into one cell spanning the pane's three columns.
        /// </summary>
        private void AddPaneDescription(string message, GridTable innerTable)
        {
            if (message != null)
            {
                GridRow descriptionRow = innerTable.NewRowInDefaultBody();
                GridCell descriptionCell = descriptionRow.NewCell();
                descriptionCell.Attributes.Add("colspan", "3");
                descriptionCell.AddClass("message");
                descriptionCell.Text = Global.Loc.Resolve(message);
            }
        }

        /// <summary>
        /// Renders one row per visible, not-yet-rendered item. It returns true if any row was
        /// added, and in diff mode marks unchanged rows and panes hidden. Message entries are keyed
        /// by their Value; a repeated Value makes Hashtable.Add throw.
        /// </summary>
        private bool AddPaneAttributes(IEnumerable<IDetailItem> detailItems, string sectionkey, GridTable innerTable, GridRow paneWrapper)
        {
            if (!detailItems.Any())
            {
                return false;
            }

            Hashtable messages = new Hashtable();
            ChildEnumeratingProfile er = new ChildEnumeratingProfile(Config["Messages"]);
            foreach (IProfile message in er)
            {
                messages.Add(message.Value, message["Message"].Value);
            }

            ArrayList exclude = new ArrayList();
            var excludelist = Config["Messages/Exclude"].Value;
            if (excludelist != null)
            {
                string[] excludes = excludelist.Split(new char[] { ',' });
                foreach (string exc in excludes)
                {
                    exclude.Add(exc);
                }
            }

            bool includePane = false;

            var visibleAmbit = new AssetAmbit(Asset);
            bool allColumnsEqual = true;

            foreach (var item in detailItems)
            {
                var columnTerm = item.Term;
                if (!columnTerm.IsVisible(visibleAmbit))
                {
                    continue;
                }

                // Each cell's context is the bubble oids plus the coordinate contexts
                // BubbleContext adds, with duplicates removed.
                var coordinateContexts = new List<Oid>();
                BubbleContext(coordinateContexts);

                var args = new CellArguments(Asset)
                {
                    RowKey = GridAssetToken,
                    Context = Bubble.Concat(coordinateContexts).Distinct().ToList(),
                    Control = this,
                    Page = (IBasePage)Page
                };

                // Tracking-switch columns that are not editable for this asset are left out
                // entirely rather than shown read-only.
                if (columnTerm is TrackingSwitchColumn && !columnTerm.GetIsEditable(args))
                {
                    continue;
                }

                // A base token renders once per widget across all panes, so the first pane in
                // PopulateTable's order that lists a column keeps it.
                if (_renderedcolumns.Contains(item.BaseToken))
                {
                    continue;
                }

                _renderedcolumns.Add(item.BaseToken);

                includePane = true;

                var sectionWrapperID = sectionkey + "_" + Helper.CleanStringToAsciiAlphNum(columnTerm.Name);

                IAttribute currentAttr = null;

                // The unsaved asset in add mode has no stored attribute to read, so currentAttr
                // stays null.
                if (!AddMode)
                {
                    currentAttr = columnTerm.GetAttribute(null, Asset);
                }

                IAttribute priorAttr = null;
                bool columnIsEqual = true;

                // The prior version's attribute is looked up by the current attribute's
                // definition, and any difference marks the pane as not entirely equal.
                if (DiffMode && _priorasset != null)
                {
                    priorAttr = _priorasset.GetAttribute(currentAttr.Definition);

                    columnIsEqual = CompareAttributes(priorAttr, currentAttr);

                    if (!columnIsEqual)
                    {
                        allColumnsEqual = false;
                    }
                }

                // Control mode by widget mode: add; view for delete and operation; edit for edit,
                // quick edit and move; close for inactivate; view otherwise.
                if (AddMode)
                {
                    args.ControlMode = ControlMode.Add;
                }
                else if (DeleteMode || OperationMode)
                {
                    args.ControlMode = ControlMode.View;
                }
                else if (QuickEditMode || EditMode || MoveMode)
                {
                    args.ControlMode = ControlMode.Edit;
                }
                else if (InactivateMode)
                {
                    args.ControlMode = ControlMode.Close;
                }
                else
                {
                    args.ControlMode = ControlMode.View;
                }

                // A column disabled by DisableEdit or ForceContext is shown read-only even in add
                // or edit mode.
                if (args.ControlMode == ControlMode.Add || args.ControlMode == ControlMode.Edit)
                {
                    if (IsDisabledColumn(columnTerm))
                    {
                        args.ControlMode = ControlMode.View;
                    }
                }

                // DisableEditForMove is parsed as an attribute selection, and a column whose first
                // definition it contains stays read-only while moving.
                if (MoveMode)
                {
                    string move = Config["DisableEditForMove"].Value;
                    if (move != null)
                    {
                        var moveTerm = new AttributeSelection(move, Global.MetaModel);
                        if (moveTerm.Contains(columnTerm.Selection[0]))
                        {
                            args.ControlMode = ControlMode.View;
                        }
                    }
                }


                // Rows start collapsed; in diff mode unchanged rows also get the diff-equal hide
                // classes that the diff toggle shows and hides.
                GridRow innerRow = new GridRow("item collapsed") { ID = sectionWrapperID };

                if (DiffMode && columnIsEqual)
                {
                    innerRow.AddClass("diff-equal hide");
                }

                innerTable.AddRowToDefaultBody(innerRow);

                innerRow.Attributes.Add("_v1_colrow", sectionkey);

                GridCell labelCell = innerRow.NewCell("right");
                labelCell.Attributes.Add("width", "160px");

                if (item.ShowTitle)
                {
                    string innerTitle = Global.Loc.Resolve(item.Title) + ":";
                    V1Div div = new V1Div("AttributeLabel");
                    div.AddControl(innerTitle);

                    IAttributeDefinition def;
                    Global.MetaModel.TryGetAttributeDefinition(columnTerm.GetToken(args), out def);

                    // The required marker wins over the important marker, and blob attributes
                    // never show the required marker.
                    if (def != null && def.AttributeType != AttributeType.Blob && def.IsRequired)
                    {
                        div.AddControl(new RequiredIndicator());
                    }
                    else if (item.IsImportant)
                    {
                        div.AddControl(new ImportantIndicator());
                    }

                    // When the column has description text, the label's tooltip shows the title
                    // and that text on separate lines.
                    if (def != null)
                    {
                        var col = Global.ColumnManager.GetAttributeColumn(def);
                        var helpText = Helper.GetDescriptionText(col);
                        if (!string.IsNullOrEmpty(helpText))
                        {
                            div.Attributes.Add("title", innerTitle + "\n" + helpText);
                        }
                    }

                    labelCell.AddControl(div);
                }

                GridCell valueCell = innerRow.NewCell("value");

                // Changed rows in diff mode get a plus/minus image that toggles the hidden
                // prior-value row below them.
                if (DiffMode && !columnIsEqual)
                {
                    V1Image graphic = new V1Image(Skin.ResolveImage("treeplus.gif"));
                    graphic.Attributes.Add("_v1_img_plus", Skin.ResolveImage("treeplus.gif"));
                    graphic.Attributes.Add("_v1_img_minus", Skin.ResolveImage("treeminus.gif"));
                    graphic.Attributes.Add("_v1_img_state", "1");
                    graphic.Attributes.Add("_v1_colimg", sectionWrapperID);

                    V1Link link = new V1Link { graphic };
                    Widget.HookEvent(link, "click", ElviRa.Web.ScriptSite.FormatScript("V1.Widgets.ShowHideGrid(0,#,#,event)", sectionkey, sectionWrapperID));
                    valueCell.AddControl(link);
                }

                // A failing cell is replaced by an exception widget, so one bad column does not
                // break the whole form.
                try
                {
                    PopulatePaneCell(valueCell, columnTerm, args);
                }
                catch (Exception e)
                {
                    valueCell.ClearControls();
                    valueCell.AddControl(CreateExceptionWidget(e));
                }

                // A configured message for the column token is appended after the value.
                if (messages.ContainsKey(columnTerm.Token))
                {
                    valueCell.AddControl("&nbsp;" + Global.Loc.Resolve((string)messages[columnTerm.Token]));
                }

                // The prior value is rendered from _priorasset in a hidden row linked to this
                // row's wrapper id; the row is still added, with an empty cell, when no prior
                // attribute exists.
                if (DiffMode && !columnIsEqual)
                {
                    GridRow diffrow = innerTable.NewRowInDefaultBody("item old");
                    diffrow.Attributes.Add("_v1_colrow", sectionkey);
                    diffrow.Attributes.Add("_v1_colrow_0", sectionWrapperID);
                    diffrow.Attributes.Add("style", "display: none;");

                    GridCell oldlabel = diffrow.NewCell("right");
                    oldlabel.Attributes.Add("width", "160px");
                    oldlabel.AddControl("&nbsp;");

                    oldlabel = diffrow.NewCell("value");

                    if (priorAttr != null)
                    {
                        var contexts = new List<Oid>();
                        BubbleContext(contexts);

                        var oldargs = new CellArguments(_priorasset)
                        {
                            Page = (IBasePage)Page,
                            Control = this,
                            Context = contexts
                        };

                        V1ControlRenderer cell = columnTerm.GetCellContents(oldargs, priorAttr.Definition);
                        oldlabel.AddControl(new V1Span("DiffText") { cell });
                    }
                }
            }

            // A diff pane whose columns all match gets the hide classes on its wrapper row.
            if (DiffMode && allColumnsEqual)
            {
                paneWrapper.AddClass("diff-equal hide");
            }

            return includePane;
        }

        /// <summary>
        /// Renders the cell and, for PostbackTypes columns, attaches the scope-changed client
        /// handler. Outside view mode, attribute columns are also checked against
        /// AttributePredicates entries whose Value equals the column token; each failing predicate
        /// adds its localized message below the value.
        /// </summary>
        private void PopulatePaneCell(GridCell valueCell, ColumnTerm columnTerm, CellArguments cellArguments)
        {
            V1ControlRenderer cell = columnTerm.GetCellContents(cellArguments);

            if (PostbackTypes.Contains(columnTerm.Token))
            {
                cell.Attributes.Add("changehandler", ElviRa.Web.ScriptSite.FormatScript("V1.Widgets.DetailPage_ScopeChanged(event,#)", ClientID));
            }

            valueCell.AddControl(cell);

            if (ViewMode)
            {
                return;
            }

            if (!(columnTerm is AttributeColumnTerm))
            {
                return;
            }

            var predicates = new ChildEnumeratingProfile(Config["AttributePredicates"]);

            var definesPred = predicates.Where((IProfile p) => p.Value == columnTerm.Token && p["Predicate"].Value != null).ToList();

            if (!definesPred.Any())
            {
                return;
            }

            foreach (IProfile p in definesPred)
            {
                string predName = p["Predicate"].Value;

                Predicate pred = Predicate.CreatePredicateByName(predName);

                // The column value is treated as an Oid; a null value or a null oid gives the
                // predicate a null asset.
                var tempAsset = columnTerm.GetValue(cellArguments);
                var a = tempAsset == null || ((Oid)tempAsset).IsNull ? null : new StandardAsset((Oid)tempAsset);

                PredicateArguments predargs = new PredicateArguments();
                predargs.Source = this;
                predargs.Asset = a;

                if (!pred.Evaluate(predargs))
                {
                    valueCell.AddControl(new V1Div("error") { Global.Loc.Resolve(p["Message"].Value) });
                }
            }
        }

        /// <summary>
        /// Only attribute columns can be disabled. A configured DisableEdit names the one disabled
        /// attribute, and when it is set ForceContext terms are not consulted; otherwise any
        /// ForceContext term's attribute is disabled.
        /// </summary>
        private bool IsDisabledColumn(ColumnTerm columnTerm)
        {
            if (!(columnTerm is AttributeColumnTerm))
            {
                return false;
            }

            IAttributeDefinition astBeingEdited = columnTerm.Selection[0];

            string disableAttid = Config["DisableEdit"].Value;
            if (disableAttid != null)
            {
                return Global.MetaModel.GetAttributeDefinition(disableAttid) == astBeingEdited;
            }

            foreach (DynamicContextTerm dct in ForceContextItems)
            {
                if (dct.AttributeDefinition == astBeingEdited)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Split on commas without trimming, so "A,B" gives A as the scope token and B as the team
        /// token, while "A, B" keeps the leading space on the second.
        /// </summary>
        private ArrayList PostbackTypes
        {
            get
            {
                if (_postbacktypes == null)
                {
                    var postbackconfig = Config["PostbackTypes"].Value;
                    if (postbackconfig != null)
                    {
                        _postbacktypes = new ArrayList(postbackconfig.Split(','));
                    }
                    else
                    {
                        _postbacktypes = new ArrayList();
                    }
                }

                return _postbacktypes;
            }
        }

        /// <summary>
        /// Null when PostbackTypes is empty, which makes SetAssetScope do nothing.
        /// </summary>
        private string ScopeAttributeToken
        {
            get
            {
                if (PostbackTypes.Count > 0)
                {
                    return (string)PostbackTypes[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Null unless at least two PostbackTypes entries exist.
        /// </summary>
        private string TeamAttributeToken
        {
            get
            {
                if (PostbackTypes.Count > 1)
                {
                    return (string)PostbackTypes[1];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Each Control child profile becomes an embedded widget row; true means the pane has
        /// content even without attribute rows.
        /// </summary>
        private bool AddPaneControls(IProfile pane, GridTable innerTable)
        {
            var profiles = new EnumeratedProfile(pane["Controls"], "Control");
            if (!profiles.Any())
            {
                return false;
            }

            foreach (IProfile p in profiles)
            {
                CreateWidget(p, innerTable);
            }

            return true;
        }

        /// <summary>
        /// The child widget is placed in a full-width row and also added to Controls, so it takes
        /// part in the page lifecycle.
        /// </summary>
        private void CreateWidget(IProfile pane, GridTable innerTable)
        {
            Widget w = CreateWidget(pane, this, ContextAsset);

            GridRow innerRow = innerTable.NewRowInDefaultBody();
            GridCell widgetcell = innerRow.NewCell();
            widgetcell.Attributes.Add("colspan", "3");
            widgetcell.AddControl(w);

            Controls.Add(w);
        }

        /// <summary>
        /// Rebuilt from the ForceContext config on each read; a missing config is treated as the
        /// empty string.
        /// </summary>
        private DynamicContext ForceContextItems
        {
            get
            {
                string forceConfig = Config["ForceContext"].Value ?? string.Empty;
                return new DynamicContext(forceConfig, Services);
            }
        }

        /// <summary>
        /// Shared by all panes of a render, which is what keeps each base token to one row.
        /// </summary>
        private readonly ArrayList _renderedcolumns = new ArrayList();

        /// <summary>
        /// Order matters. SetupTable builds the wrapper and header. Scope and team pending values
        /// are then applied to the asset, and apply-context values are seeded as pending updates,
        /// all before RebuildTable, so the panes render with them.
        /// </summary>
        protected override void InternalOnPreRender(EventArgs e)
        {
            SetupTable();

            var newContext = NewAssetContextOid;
            if (!newContext.IsNull)
            {
                ScriptSite.RegisterOneTimeScript(Config.Name + "_GridContext", "V1.Widgets.SetGridContext(#,#,#)", GridToken, GridAssetToken, newContext.Token);
            }

            SetAssetScope();
            SetAssetTeam();

            string forceBubbleConfig = Config["ForceContext"].Value;
            string applyContext = Config["ApplyContext"].Value;

            // ApplyContext fills each term's attribute with its bubble oid only when nothing is
            // pending yet. ForceContext instead registers a client script per term that has a
            // bubble oid.
            if (forceBubbleConfig != null || applyContext != null)
            {
                if (applyContext != null)
                {
                    DynamicContext applyBubble = new DynamicContext(applyContext, Services);
                    foreach (DynamicContextTerm term in applyBubble)
                    {
                        Oid v = GetBubbleContextOid(term.AssetType);

                        if (!v.IsNull && GetPendingUpdate(term.AttributeDefinition) == null)
                        {
                            SetPendingUpdate(term.AttributeDefinition, v);
                        }
                    }
                }

                if (forceBubbleConfig != null)
                {
                    foreach (DynamicContextTerm forceTerm in ForceContextItems)
                    {
                        Oid v = GetBubbleContextOid(forceTerm.AssetType);
                        if (!v.IsNull)
                        {
                            ScriptSite.RegisterScript("V1.Widgets.ForceBubbleContext(#,#,#)", GridToken, v.Token, forceTerm.AttributeDefinition.Token);
                        }
                    }
                }
            }

            RebuildTable();

            base.InternalOnPreRender(e);
        }

        /// <summary>
        /// Only the wrapper table is written, so child controls appear only where the tables place
        /// them.
        /// </summary>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            writer.WriteLine(string.Empty);

            if (this._mainTable != null)
            {
                this._mainTable.Render(writer);
            }
        }

        /// <summary>
        /// Arguments may carry a payload after a semicolon, as in "scopechange;&lt;token&gt;"; that
        /// split applies only when there are exactly two parts. Anything after the first space is
        /// then dropped. An unknown argument does nothing.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            IBasePage thepage = this.Page as IBasePage;

            string[] s = eventArgument.Split(';');
            string scopeToken = string.Empty;
            if (s.Length == 2)
            {
                eventArgument = s[0];
                scopeToken = s[1];
            }

            string[] s2 = eventArgument.Split(' ');
            if (s2.Length > 1)
            {
                eventArgument = s2[0];
            }

            switch (eventArgument)
            {
                // Save and New clears the pending values so the form starts fresh, and sets the
                // opener to refresh; the window stays open.
                case "new":
                    if (thepage.HasErrors)
                    {
                        break;
                    }

                    ClearPendingUpdates();
                    RefreshOpener = true;
                    break;
                case "add":
                    if (thepage.HasErrors)
                    {
                        break;
                    }

                    CloseWindowAndRefreshOpener();
                    break;
                // The configured operation runs against the new-asset context oid. A DataException
                // is logged and the window stays open; other exceptions propagate.
                case "addwithoperation":
                    if (thepage.HasErrors)
                    {
                        break;
                    }

                    string opName = Config["AddOperation/Operation"].Value;
                    IOperation op = Services.Meta.GetOperation(opName);
                    try
                    {
                        op.Execute(NewAssetContextOid, Services, null);
                        CloseWindowAndRefreshOpener();
                    }
                    catch (DataException e)
                    {
                        thepage.LogError(e.Message);
                    }

                    break;
                // After a successful quick edit the window closes, refreshing the opener when the
                // page reports that data was saved.
                case "quickedit":
                    if (thepage.HasErrors)
                    {
                        break;
                    }

                    if (thepage.DataSaved)
                    {
                        RefreshOpener = true;
                    }

                    this.BasePage.CloseWindow(RefreshOpener);
                    break;
                // Closes without checking page errors.
                case "closerefresh":
                    CloseWindowAndRefreshOpener();
                    break;
                // The DeleteOperation config names the operation run on the asset; a failure is
                // logged and the window stays open.
                case "delete":
                    if (thepage.HasErrors)
                    {
                        break;
                    }

                    string deleteOpName = Config["DeleteOperation"].Value;
                    IOperation deleteOp = Services.Meta.GetOperation(deleteOpName);
                    try
                    {
                        deleteOp.Execute(Asset.Oid, Services, null);
                        CloseWindowAndRefreshOpener();
                    }
                    catch (DataException e)
                    {
                        thepage.LogError(e.Message);
                    }
                    break;
                // Builds a filter context from FilterContext children, skipping any whose resolver
                // loads "-", then runs the configured Operation on the asset.
                case "operation":
                    if (thepage.HasErrors)
                    {
                        break;
                    }

                    try
                    {
                        FilterContext fc = new FilterContext();
                        foreach (IProfile currentFilterContext in new ChildEnumeratingProfile(Config["FilterContext"]))
                        {
                            string termToken = currentFilterContext.Value;
                            string fcResolverToken = Global.FilterMeta.GetResolver(currentFilterContext["Resolver"].Value).LoadValue();

                            if (fcResolverToken != "-")
                            {
                                fc[termToken] = Oid.FromToken(fcResolverToken, Meta);
                            }                                
                        }

                        Services.Execute(Services.Meta.GetOperation(Config["Operation"].Value), Asset.Oid, fc);
                        CloseWindowAndRefreshOpener();
                    }
                    catch (DataException e)
                    {
                        thepage.LogError(e.Message);
                    }
                    break;
                case "canceldelete":
                case "cancelmove":
                case "cancelquickedit":
                case "close":
                case "canceladd":
                    this.BasePage.CloseWindow(RefreshOpener);
                    break;
                // Switching modes discards pending values, so an abandoned edit does not carry
                // over.
                case "editmode":
                    ClearPendingUpdates();
                    EditMode = true;
                    break;
                case "viewmode":
                    ClearPendingUpdates();
                    EditMode = false;
                    break;
                // On errors the widget stays in edit mode and the pending values are kept, so the
                // user's input survives; on success they are cleared and the mode resolves again.
                case "save":
                    if (thepage.HasErrors)
                    {
                        EditMode = true;
                    }
                    else
                    {
                        ClearPendingUpdates();
                        EditMode = false;

                        if (thepage.DataSaved)
                        {
                            RefreshOpener = true;
                        }
                    }
                    break;
                // A successful move switches the widget to quick edit and marks the opener for
                // refresh.
                case "move":
                    if (thepage.HasErrors)
                    {
                        break;
                    }

                    ClearPendingUpdates();
                    QuickEditMode = true;
                    RefreshOpener = true;

                    break;
                case "inactivate":
                    if (thepage.HasErrors)
                    {
                        break;
                    }

                    // The operation is looked up on the widget's asset type by the OperationName
                    // config.
                    var opnametoinactivate = Config["OperationName"].Value;
                    IOperation optoinactivate = AssetType.GetOperation(opnametoinactivate);
                    try
                    {
                        optoinactivate.Execute(Asset.Oid, Services, null);
                        CloseWindowAndRefreshOpener();
                    }
                    catch (DataException e)
                    {
                        thepage.LogError(e.Message);
                    }

                    break;
                // Edit or quick edit is kept (add stays add). Resetting _asset makes the next read
                // reload it. The "Scope" bubble entry is replaced only if the table is already
                // built; an unbuilt table is later built from config alone.
                case "scopechange":
                    if (!AddMode && !QuickEditMode)
                    {
                        EditMode = true;
                    }

                    this._scope = Oid.FromToken(scopeToken, this.Meta);
                    this._asset = null;
                    if (this._bubble != null)
                    {
                        if (this._bubble.ContainsKey("Scope"))
                        {
                            var bubble = this._bubble["Scope"] as ArrayList;
                            bubble.Clear();
                            bubble.Add(this._scope);
                        }
                        else
                        {
                            var bubble = new ArrayList {this._scope};
                            this._bubble.Add("Scope", bubble);
                        }
                    }
                    break;
                // The team token arrives in the same second segment that scopechange uses.
                case "teamchange":
                    if (!AddMode && !QuickEditMode)
                    {
                        EditMode = true;
                    }

                    this._team = Oid.FromToken(scopeToken, this.Meta);
                    this._asset = null;
                    if (this._bubble != null)
                    {
                        if (this._bubble.ContainsKey("Team"))
                        {
                            var bubble = this._bubble["Team"] as ArrayList;
                            bubble.Clear();
                            bubble.Add(this._team);
                        }
                        else
                        {
                            var bubble = new ArrayList {this._team};
                            this._bubble.Add("Team", bubble);
                        }
                    }
                    break;
                // The browser window reloads after the undelete attempt, whether or not it
                // succeeded.
                case "undelete":
                    UndeleteAsset(thepage);
                    this.ScriptSite.Uses("V1.Html.Window");
                    this.ScriptSite.RegisterScript("V1.Html.Window.Refresh()");
                    break;
            }
        }

        /// <summary>
        /// A DataException is logged; on success _asset is reset so the next read reloads the
        /// undeleted asset.
        /// </summary>
        private void UndeleteAsset(IBasePage thepage)
        {
            try
            {
                IOperation op = Asset.AssetType.GetOperation("Undelete");
                op.Execute(Asset.Oid, Services, "Undelete");
                _asset = null;
            }
            catch (DataException e)
            {
                thepage.LogError(e.Message);
            }
        }

        /// <summary>
        /// CloseWindow receives the RefreshOpener getter's value, which a RefreshOpener
        /// query-string value still overrides.
        /// </summary>
        private void CloseWindowAndRefreshOpener()
        {
            RefreshOpener = true;
            BasePage.CloseWindow(RefreshOpener);
        }

        /// <summary>
        /// Does nothing unless required-at-close is enabled for the asset. Otherwise it registers
        /// one client entry point carrying the asset's scheme grouping, two action URLs, the type,
        /// the fields to check, and this widget's id with the asset token.
        /// </summary>
        private void IncludeRequiredAtCloseScript()
        {
            if (!Helper.IsRequiredAtCloseEnabled(this._asset))
            {
                return;
            }

            IUrlResolver urlResolver = ServiceLocator.Locator.Resolve<IUrlResolver>();

            var escapedUrls = new Dictionary<string, string> {
                { "isResolvedByOidToken", urlResolver.MvcAction("IsResolvedByOidToken", "ImportantEnforcement")},
                { "groupAssetsByScheme", urlResolver.MvcAction("GroupAssetsByScheme", "ImportantEnforcement")}
            };
            ScriptSite.Uses("V1.Tmpl");
            ScriptSite.RegisterOneTimeScript("ImportantFieldsEnforceRequiredAtClose", "V1Next.entryPoints.EnforceRequiredAtClose(#)",
                new
                {
                    schemes = Helper.AssetsByScheme(Asset, _scope),
                    resources = escapedUrls,
                    assetType = Asset.AssetType.Token,
                    checkFields = Helper.CheckRequiredFieldsForChildAsset(_asset.AssetType),
                    save = true,
                    widget = new { parentID = UniqueID, childToken = _asset.Oid.Token }
                });
        }

        public override IDictionary PendingUpdates
        {
            get
            {
                return this.PendingUpdatesController.PendingUpdates;
            }
        }

        private PendingUpdatesController _pendingUpdatesController;

        /// <summary>
        /// Created on first use over the page's shared pending-updates store, scoped by GridToken.
        /// </summary>
        private PendingUpdatesController PendingUpdatesController
        {
            get
            {
                if (_pendingUpdatesController == null)
                {
                    _pendingUpdatesController = new PendingUpdatesController(GridToken, BasePage.PendingUpdates);
                }

                return _pendingUpdatesController;
            }
        }

        private void SetPendingUpdate(IAttributeDefinition def, object value)
        {
            // An unsaved asset's null oid is replaced by new Oid(Asset.AssetType, -1), so the
            // controller always receives a typed oid.
            PendingUpdatesController.SetPendingUpdate(GridAssetToken, Asset.Oid.IsNull ? new Oid(Asset.AssetType, -1) : Asset.Oid, def.Token, value);
        }

        private void SetPendingMultiUpdate(IAttributeDefinition def, IEnumerable<IDictionary<string, object>> value)
        {
            PendingUpdatesController.SetPendingMultiUpdate(GridAssetToken, Asset.Oid.IsNull ? new Oid(Asset.AssetType, -1) : Asset.Oid, def.Token, value);
        }

        /// <summary>
        /// Returns the pending string for this grid asset, or null when none is recorded.
        /// </summary>
        private string GetPendingUpdate(IAttributeDefinition def)
        {
            return PendingUpdatesController.GetPendingUpdate(GridAssetToken, def.Token);
        }

        /// <summary>
        /// Clears only this grid asset's entries, leaving other widgets' pending values intact.
        /// </summary>
        private void ClearPendingUpdates()
        {
            PendingUpdatesController.ClearPendingUpdates(GridAssetToken);
        }
    }
}
