/*
 * Builds the asset behind an add-new detail form and seeds the form's pending updates from it. The
 * Asset getter creates the asset, duplicated from the context or made new, then fills relations
 * from the context oids and copies values pre-entered through filters. It then records each
 * changed writable attribute as a pending update keyed by context token, row key and attribute
 * token, and an optional resolver value is added last. Request Parameters for the context oid,
 * context bubble, filter values and new type are parsed lazily and cached in fields.
 * PendingUpdates reads back the stored updates for the new row so the base class can layer them
 * over the asset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web.UI;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Predicates;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    /// <summary>
    /// Add-mode detail gadget: it gives the base class the type to create, a fresh stub for
    /// predicate checks and a new asset whose pending state lives under the "_new" entry of the
    /// context's updates.
    /// </summary>
    internal class AddDetailGadget : BaseDetailGadget
    {
        /// <summary>
        /// Caches for the lazily computed properties below; most are filled on first read and then
        /// reused for the life of the gadget.
        /// </summary>
        private Oid _contextoid;
        private OidCollection _contextBubble;
        private IDictionary<string,string> _filterAttributeValues; 
        private IAssetType _newtype;
        private PendingUpdatesController _pendingUpdatesController;
        private Asset _asset;

        public AddDetailGadget(Gadget owner) : base(owner) {}

        private Oid ContextOid
        {
            get
            {
                if(_contextoid == null)
                {
                    _contextoid = Helper.ToOid(Parameters["ContextOid"]);
                    // The parsed parameter is tested with IsNull, so the SourceContext fallback
                    // runs only when the parameter gives a null oid and a source context is
                    // configured.
                    if(_contextoid.IsNull && !string.IsNullOrEmpty(Settings.SourceContext))
                    {
                        _contextoid = Helper.ResolveContextOid(Settings.SourceContext);
                        // Storing the resolved token back means later reads of
                        // Parameters["ContextOid"] see the resolved context instead of repeating
                        // the resolution.
                        Parameters["ContextOid"] = _contextoid.Token;
                    }
                }
                return _contextoid;
            }
        }

        private OidCollection ContextBubble
        {
            get
            {
                if(_contextBubble == null)
                {
                    _contextBubble = new OidCollection();
                    // The context oid is added first, and the optional comma-separated
                    // ContextBubble parameter appends more. Example: "a,,b" splits into "a", ""
                    // and "b", and the empty piece between the commas is skipped.
                    _contextBubble.Add(ContextOid);

                    var bubbleParam = (string)Parameters["ContextBubble"];

                    if (bubbleParam != null)
                    {
                        foreach (var item in bubbleParam.Split(','))
                        {
                            if (!item.IsEmpty())
                                _contextBubble.Add(Helper.ToOid(item));
                        }
                    }
                }

                return _contextBubble;
            }
        }

        private IDictionary<string, string> FilterAttributeValues
        {
            get
            {
                if (_filterAttributeValues == null)
                {
                    // Keys and values of the HybridDictionary parameter are converted with
                    // ToString. When the parameter is absent the shared empty dictionary is
                    // returned without being cached, so the parameter is read again on the next
                    // access.
                    var hybridDictionary = (HybridDictionary)Parameters["FilterAttributeValues"];
                    if (hybridDictionary != null)
                    {
                        _filterAttributeValues = new Dictionary<string, string>();
                        foreach (DictionaryEntry pair in hybridDictionary)
                        {
                            _filterAttributeValues[pair.Key.ToString()] = pair.Value.ToString();
                        }
                    }
                    else
                    {
                        return EmptyDictionary<string, string>.Default;
                    }
                }
                return _filterAttributeValues;
            }
        }

        private IAssetType NewType
        {
            get
            {
                if(_newtype == null)
                {
                    // The NewType parameter overrides the configured AssetTypeToken. If both are
                    // null the property stays null and the lookup is retried on every read.
                    string __newtype = (string)Parameters["NewType"] ?? Settings.AssetTypeToken;
                    if(__newtype != null)
                    {
                        _newtype = Global.MetaModel.GetAssetType(__newtype);
                    }
                }
                return _newtype;
            }
        }

        private bool CreateFrom
        {
            get
            {
                // A missing or non-bool parameter counts as false.
                return (Parameters["CreateFrom"] as bool?).GetValueOrDefault();
            }
        }

        private string GeneratorOperation
        {
            get
            {
                // A request parameter overrides the configured operation; the value is passed with
                // every pending update this gadget writes.
                return ((string)Parameters["GeneratorOperation"]) ?? Settings.GeneratorOperation;
            }
        }

        private PendingUpdatesController PendingUpdatesController
        {
            get
            {
                if(_pendingUpdatesController == null)
                {
                    // Built once from the gadget's Parameters and reused by every pending-update
                    // check and write below.
                    _pendingUpdatesController = new PendingUpdatesController(Parameters);
                }
                return _pendingUpdatesController;
            }
        }

        protected override ControlMode Mode
        {
            get
            {
                return ControlMode.Add;
            }
        }

        protected override IAssetType AssetType
        {
            get
            {
                return NewType;
            }
        }

        protected override Asset AssetStub
        {
            get
            {
                // A new asset of the type on each read; the base class uses it when evaluating
                // pane visibility predicates.
                return new StandardAsset(NewType);
            }
        }

        internal override IDictionary PendingUpdates
        {
            get
            {
                // Pending updates are nested: first by context token, then under "_new" for the
                // new asset's rows, which the base class indexes by RowKey. Any missing level
                // yields null, meaning nothing is pending.
                IDictionary rv = base.PendingUpdates;
                if(rv != null)
                {
                    IDictionary contextdict = (IDictionary)rv[ContextOid.Token];
                    if(contextdict != null)
                    {
                        return (IDictionary)contextdict["_new"];
                    }
                }
                return null;
            }
        }

        protected override string RowKey
        {
            get
            {
                // The name of the current user's profile node at Settings.ProfilePath, reduced to
                // ASCII letters and digits; it keys the pending-update row and is placed on the
                // table as _v1_updater_new_key.
                return Helper.CleanStringToAsciiAlphNum(Global.CurrentUserProfile[Settings.ProfilePath].Name);
            }
        }

        protected override Asset Asset
        {
            get
            {
                if(_asset == null)
                {
                    // When CreateFrom is set the context asset is duplicated; otherwise a new
                    // asset is made from the single context oid or from the whole bubble. _asset
                    // must be assigned before the steps below, because ApplyPendingUpdate and
                    // ApplyPendingMultiUpdate read _asset.AssetType.
                    _asset = CreateFrom ? Global.Services.GetDuplicateAsset(NewType, ContextOid) : (ContextBubble.IsEmpty() ? Global.Services.GetNewAsset(NewType, ContextOid) : Global.Services.GetNewAssetFromContextList(NewType, ContextBubble));
                    
                    // Context relations are set first, so filter values later fill only those
                    // single-value attributes that are still empty.
                    ApplyAttributesFromContextList(_asset, ContextBubble);

                    SetPendingValuesFromFilterTable(_asset);

                    // Apply the new asset's values as pending:
                    foreach(IAttribute attr in _asset.Attributes)
                    {
                        // Only writable attributes changed by the steps above are recorded.
                        // Multi-value ones become lists of added-and-selected entries, the shape
                        // the base class reads back when it builds the pending asset.
                        if(!attr.Definition.IsReadOnly && attr.HasChanged)
                        {
                            if(attr.Definition.IsMultivalue)
                            {
                                List<Dictionary<string,object>> relations = new List<Dictionary<string,object>>();
                                foreach(object val in attr.AddedValues)
                                {
                                    relations.Add(
                                        new Dictionary<string,object>
                                        {
                                            {"value", val.ToString()},
                                            {"added", true},
                                            {"removed", false},
                                            {"selected", true},
                                        }
                                    );
                                }
                                ApplyPendingMultiUpdate(attr.Definition.Token, relations);
                            }
                            else
                            {
                                ApplyPendingUpdate(attr.Definition.Token, attr.NewValue);
                            }
                        }
                    }

                    // The setting is split on commas: the first part names the attribute and the
                    // second the filter resolver. The resolver's current value is written unless
                    // it is "-".
                    if(!string.IsNullOrEmpty(Settings.ApplyResolverContext))
                    {
                        string[] parts = Settings.ApplyResolverContext.Split(',');
                        string name = Global.FilterMeta.GetResolver(parts[1]).LoadCurrentValue();
                        if("-" != name)
                        {
                            ApplyPendingUpdate(parts[0], name);
                        }
                    }
                }
                return _asset;
            }
        }

        private void SetPendingValuesFromFilterTable(Asset asset)
        {
            // Each initial value is applied only when its definition's type lists the new asset's
            // type among its concrete types; the same-named definition on the new type is used for
            // the pending-update check.
            IList<InitialAttributeValue> preEnteredAttributes = FilterBubbleContext.GetInitialAttributeValues(FilterAttributeValues);

            foreach (InitialAttributeValue set in preEnteredAttributes)
            {
                IAttributeDefinition def = set.AttributeDefinition;
                if (def.AssetType.ConcreteAssetTypes.Contains(asset.AssetType))
                {
                    IAttributeDefinition newDef = asset.AssetType.GetAttributeDefinition(def.Name);
                    // An existing pending update for this attribute takes precedence, and the
                    // filter value is skipped.
                    if (PendingUpdatesController.HasPendingUpdate(ContextOid.Token, RowKey, newDef.Token))
                    {
                        continue;
                    }
                    object value = set.Value;

                    if (Helper.IsValidAttributeValue(asset, def, value, null))
                    {
                        if (def.IsMultivalue)
                        {
                            //For some reason, the FilterValue has the wrong type of key in the hybrid dictionary  it's an
                            //Oid, instead of a string.  The result is that we have to just discard that check.
                            var newDictList = new List<Dictionary<string, object>>();
                            // A single Oid becomes one entry holding its token, and a collection
                            // becomes one entry per element, Oids by token and other values by
                            // ToString. Any other value adds nothing, and an empty list writes no
                            // update.
                            if (value is Oid)
                            {

                                value = ((Oid)value).Token;
                                newDictList.Add(new Dictionary<string, object>
                                {
                                    {"value",value },
                                    {"added", true },
                                    {"removed", false },
                                    {"selected", true },
                                }
                                    );
                            }
                            if (value is ICollection)
                            {
                                ICollection valCollection = (ICollection) value;
                                foreach (var onevalue in valCollection)
                                {
                                    string stringVal = null;
                                    if (onevalue is Oid)
                                    {
                                        stringVal = ((Oid)onevalue).Token;
                                    }
                                    else
                                    {
                                        stringVal = onevalue.ToString();
                                    }
                                    newDictList.Add(new Dictionary<string, object>
                                    {
                                        {"value",stringVal },
                                        {"added", true },
                                        {"removed", false },
                                        {"selected", true },
                                    }
                                    );
                                }
                            }
                            if (!newDictList.IsEmpty())
                            {
                                ApplyPendingMultiUpdate(def.Token, newDictList);
                            }

                        }
                        else
                        {
                            object newValue;
                            // Single values are set only when the asset has none yet, so relations
                            // already set from the context list are kept; the value is then also
                            // written as a pending update.
                            if (!_asset.TryGetAttributeValue(def, out newValue))
                            {
                                asset.SetAttributeValue(def, value);
                                ApplyPendingUpdate(def.Token, value);
                            }
                        }
                    }

                }
            }
        }

        private void ApplyPendingUpdate(string def, object value)
        {
            // Nothing is written when the attribute already has a pending update for this context
            // and row, so earlier entries win. Nothing is written either while the ContextConvert
            // parameter parses to a non-null oid.
            if(!PendingUpdatesController.HasPendingUpdate(ContextOid.Token, RowKey, def))
            {
                if (Helper.ToOid(Parameters["ContextConvert"]).IsNull)
                    PendingUpdatesController.SetPendingUpdate(ContextOid.Token, ContextOid, RowKey, _asset.AssetType.Token, GeneratorOperation, def, value);
            }
        }

        private void ApplyPendingMultiUpdate(string def, IEnumerable<Dictionary<string,object>> values)
        {
            // Same precedence rule as ApplyPendingUpdate, but without the ContextConvert check.
            if(!PendingUpdatesController.HasPendingUpdate(ContextOid.Token, RowKey, def))
            {
                PendingUpdatesController.SetPendingMultiUpdate(ContextOid.Token, ContextOid, RowKey, _asset.AssetType.Token, GeneratorOperation, def, values);
            }
        }

        protected override void InitializeTable(GridTable table)
        {
            // Marks the table with the new row's key, the type to create and the context asset
            // token; the base class has already added _v1_update_key before calling this.
            table.Attributes.Add("_v1_updater_new_key", RowKey);
            table.Attributes.Add("_v1_updater_new_type", NewType.Token);
            table.Attributes.Add("_v1_asset", ContextOid.Token);
        }

        /// <summary>
        /// Apply any attributes from the context objects that you can to the asset of the new detail
        /// </summary>
        /// <param name="asset">Asset of the new detail</param>
        /// <param name="contextList">Collection of context assets</param>
        /// <returns>asset of the new detail</returns>
        private Asset ApplyAttributesFromContextList(Asset asset, OidCollection contextList)
        {
            // Order matters for single-value relations: a later context fills an attribute only if
            // earlier ones left it empty, so the first matching context wins, while multi-value
            // relations collect every matching context.
            foreach (var context in contextList)
            {
                if (!context.IsNull)
                {
                    // Find the definition that relates the context with the new asset's type
                    IAttributeDefinition def = asset.AssetType.PrimaryRelation(context.AssetType);
                    // Without a primary relation, the first custom, non-canned relation attribute
                    // whose related type the context's type Is is used instead.
                    if (def == null)
                    {
                        var candidates = asset.AssetType.GetAllAttributeDefinitions().Where(
                            attr => attr.IsCustom && !attr.IsCanned && attr.AttributeType == AttributeType.Relation);
                        def = candidates.FirstOrDefault(relation => context.AssetType.Is(relation.RelatedAssetType));
                    }
                    if (def != null && Helper.IsValidAttributeValue(asset, def, context, null))
                    {
                        if (def.IsMultivalue)
                            asset.AddAttributeValue(def, context);
                        else
                        {
                            object currentValue;
                            if (!asset.TryGetAttributeValue(def, out currentValue))
                            {
                                asset.SetAttributeValue(def, context);
                            }
                        }
                    }
                }
            }

            return asset;
        }
    }
}
