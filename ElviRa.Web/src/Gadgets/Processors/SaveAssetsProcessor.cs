/*
 * Applies a nested dictionary of edits to assets: the values of the outer dictionary are
 * dictionaries keyed by oid token, each holding attribute keys and values for one asset. For each
 * asset a SaveContext is built, every key and value is routed through the ordered SaveProcessors
 * chain, and the asset is saved only if some setter ran. Processors answer NoAction, Defer or
 * Complete, and deferred entries are replayed in a second pass after the rest of that asset's
 * entries. Nested "_new" entries create child assets through inner contexts, and every context
 * shares one OidCollection that gathers each saved oid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Gadgets.Processors {
    public class SaveAssetsProcessor : ParameterConsumerProcessor {
        /// <summary>
        /// Order matters: for each key the first processor answering Complete or Defer takes it,
        /// and the rest are never asked.
        /// </summary>
        protected virtual SaveProcessor[] SaveProcessors { get { return _saveProcessors; } }
        protected override string PropertyName { get { return "SaveAssets"; } }

        /// <summary>
        /// ProcessSave runs at once, but the two Select projections are lazy, so the moment-less
        /// tokens are only computed when whoever reads "ChangedAssets" enumerates it.
        /// </summary>
        protected override void InternalProcess(IDictionary parms, object obj) {
            parms["ChangedAssets"] =
                ProcessSave(parms, (IDictionary)obj).Select(oid => oid.Momentless).Select(oid => oid.Token);
        }

        /// <summary>
        /// The outer dictionary's keys are never read, only its values. The returned collection
        /// holds the oids of all assets saved here, nested new ones included, and is empty when
        /// nothing changed.
        /// </summary>
        internal OidCollection ProcessSave(IDictionary parms, IDictionary saveDict) {
            var changes = new OidCollection();

            foreach (DictionaryEntry top in saveDict) {
                var savedict = (IDictionary) top.Value;

                foreach (DictionaryEntry entry in savedict) {
                    var attribs = (IDictionary)entry.Value;
                    var oid = Oid.FromToken((string)entry.Key, Global.MetaModel);
                    // An empty or null oid token gives a context with no asset; any attribute
                    // setter on it throws from CheckAsset, so such an entry can only hold ignored
                    // keys or "_new" children.
                    var savecontext = new SaveContext(oid.IsNull ? null : new StandardAsset(oid), changes);
                    ProcessAttributeEntries(parms, savecontext, attribs);
                    // Data is marked changed only when the asset was really saved, not merely
                    // visited.
                    if (ProcessSave(savecontext)) {
                        ChangeMarker.MarkDataChanged(parms);
                    }
                }
            }
            return changes;
        }

        /// <summary>
        /// Default save rule: save only when some add, remove or set call ran on the context.
        /// Derived processors override this, and it is also handed to processors as the save
        /// handler for nested new assets.
        /// </summary>
        protected virtual bool ProcessSave(SaveContext context) {
            if (context.HasChanged) {
                context.Save();
                return true;
            }
            return false;
        }

        void ProcessAttributeEntries(IDictionary parms, SaveContext context, IDictionary dict)
        {
            // Two passes over one asset's entries: the first runs every entry and queues those
            // that asked to defer, and the queued actions then run in the order queued. A value
            // that names another attribute is thus read after every first-pass setter has run,
            // whatever order the dictionary enumerates in. An exception in either pass stops
            // before this asset is saved, though assets already handled stay saved.
            var deferred = new List<Action>();
            foreach (DictionaryEntry entry in dict) {
                var action = ProcessAttributeEntry(parms, context, entry.Key, entry.Value);
                if (action != null) {
                    deferred.Add(action);
                }
            }
            foreach (var saveAction in deferred) { 
                saveAction();
            }
        }

        Action ProcessAttributeEntry(IDictionary parms, SaveContext savecontext, object key, object value) 
        {
            // Example: key "Name" for a writable single-value attribute gets NoAction from the
            // three IgnoreProcessors, NewContextProcessor, ChangeCommentProcessor and
            // SetMultiValueProcessor, and Complete from SetSingleValueProcessor, so null is
            // returned and nothing is deferred. A Defer answer returns a closure that replays the
            // same processor with SecondPass.
            foreach(var proc in SaveProcessors) {
                var result = proc.Process(parms, savecontext, ProcessSave, key, value, SaveProcessor.FirstPass);
                if(result == SaveProcessor.StateList.Complete) 
                    return null;
                if(result == SaveProcessor.StateList.Defer) 
                    return () => { 
                        // On the second pass the processor must finish; any other answer is
                        // treated as an error.
                        if(SaveProcessor.StateList.Complete != proc.Process(parms, savecontext, ProcessSave, key, value, SaveProcessor.SecondPass))
                            throw new ApplicationException("Processor did not complete on second pass: "+key+"="+value);
                            };
            }
            // Reached when no processor claims the key, for example an unknown attribute token, a
            // read-only attribute, or a multi-value attribute whose value is null.
            throw new ApplicationException("Unable to handle save key: " + key + "=" + value);
        }


        /// <summary>
        /// The reserved keys are ignored first, "_new" and ".ChangeComment" keys are caught before
        /// the attribute lookups, and the multi-value and single-value setters split attributes by
        /// IsMultivalue.
        /// </summary>
        readonly SaveProcessor[] _saveProcessors = new SaveProcessor[] {
                                                                           new IgnoreProcessor("_type"), new IgnoreProcessor("_op"), new IgnoreProcessor("_oid_return_key"),
                                                                           new NewContextProcessor(), new ChangeCommentProcessor(), new SetMultiValueProcessor(), new SetSingleValueProcessor()
                                                                       };

        #region Save Context
        #region ProcessSaveDelegate
        /// <summary>
        /// Lets a processor save an inner context through the owning processor's ProcessSave, so
        /// overrides in derived classes apply to nested assets too.
        /// </summary>
        protected delegate bool ProcessSaveDelegate(SaveContext context);
        #endregion
        /// <summary>
        /// Holds one asset under edit, the change collection shared with its parent, a changed
        /// flag, the change comment, and the related-asset modifiers that write rules gather and
        /// Save hands on.
        /// </summary>
        protected class SaveContext 
        {
            private readonly Asset _asset;
            private readonly ICollection<Oid> _changes;
            #region Properties
            /// <summary>
            /// Set by ChangeCommentProcessor and passed to the save, even when null.
            /// </summary>
            public string ChangeComment;

            #region Asset
            public Asset Asset { get { return _asset; } }
            #endregion

            #region HasChanged
            /// <summary>
            /// Set by any add, remove or set call and never cleared, not even by Save.
            /// </summary>
            public bool HasChanged { get { return _changed; } }
            #endregion

            #region SavedOid
            /// <summary>
            /// Stays unset until Save, then holds the oid the reconciler returned; "_new" return
            /// keys and SaveTestSetProcessor read it.
            /// </summary>
            public Oid SavedOid {
                get { return _savedOid; }
            }
            #endregion
            #endregion

            #region Private members
            private Oid _savedOid;
            #endregion

            #region HasChanged
            private bool _changed;
            #endregion

            #region AttributeModifier
            private IAttributeModifierRelatedAsset _attribmodifier;
            protected IAttributeModifierRelatedAsset AttributeModifier {
                // Created on first use and reused for every later set on this context.
                get { return _attribmodifier ?? (_attribmodifier = new GadgetAttributeModifier()); }
            }
            #endregion

            #region RelatedAssetModifiers
            /// <summary>
            /// Filled by the write rules in SetAttributeValue and consumed by Save, so each context
            /// keeps its own list.
            /// </summary>
            private readonly IList<IRelatedAssetModifier> _relatedAssetModifiers;
            public bool IsNewAsset{get { return Asset.IsNewAsset; }}
            public IAssetType AssetType {get { return Asset.AssetType; }}
            public IList<IRelatedAssetModifier> RelatedAssetModifiers{get { return _relatedAssetModifiers; }}
            #endregion

            #region Constructors
            /// <summary>
            /// Used for "_new" entries. With createFrom the parent's asset is duplicated as
            /// newType; otherwise a new asset of newType is made under the parent's moment-less
            /// oid, or Oid.Null when the parent context has no asset.
            /// </summary>
            public SaveContext(IAssetType newType, SaveContext context, bool createFrom) {
                _asset = createFrom
                            ? Global.Services.GetDuplicateAsset(newType, context._asset.Oid.Momentless)
                            : Global.Services.GetNewAsset(newType, context._asset == null ? Oid.Null : context._asset.Oid.Momentless);
                _changes = context._changes;
                _relatedAssetModifiers = new List<IRelatedAssetModifier>();
            }

            /// <summary>
            /// The operation runs against the parent's oid as soon as the context is built, before
            /// any of the nested entry's attributes are applied, and its result is cast to the Oid
            /// of the asset to edit.
            /// </summary>
            public SaveContext(IOperation operation, SaveContext context) {
                var oid = (Oid) Global.Services.Execute(operation, context._asset.Oid.Momentless, null);
                _asset = new StandardAsset(oid);
                _changes = context._changes;
                _relatedAssetModifiers = new List<IRelatedAssetModifier>();
            }

            /// <summary>
            /// Top-level constructor; asset may be null, as with a null oid token.
            /// </summary>
            public SaveContext(Asset asset, ICollection<Oid> changes)
            {
                _asset = asset;
                _changes = changes;
                _relatedAssetModifiers = new List<IRelatedAssetModifier>();
            }
            #endregion

            #region Public methods

            #region Checks
            /// <summary>
            /// Shared guard for every accessor and setter below, turning a missing asset into a
            /// clear InvalidOperationException.
            /// </summary>
            private void CheckAsset()
            {
                if (_asset == null)
                {
                    throw new InvalidOperationException("Missing asset in SaveContext");
                }
            }
            #endregion

            #region Modifiers
            /// <summary>
            /// Used on the second pass by SetMultiValueProcessor, so a value set earlier on this
            /// asset is read from the asset rather than from storage.
            /// </summary>
            public IAttribute GetAttribute(IAttributeDefinition def)
            {
                CheckAsset();
                // asset may have deferred attributes, so we'd better check first
                return _asset.GetAttribute(def) 
                // otherwise retrieve directly from persistence
                    ?? Global.ServicesFrontEnd.Retrieve(_asset.Oid, def).GetAttribute(def);
            }


            public void AddAttributeValue(IAttributeDefinition def, object value)
            {
                CheckAsset();
                _asset.AddAttributeValue(def, value);
                _changed = true;
            }

            /// <summary>
            /// Like AddAttributeValue, this marks the context changed but applies no write rules.
            /// </summary>
            public void RemoveAttributeValue(IAttributeDefinition def, object value)
            {
                CheckAsset();
                _asset.RemoveAttributeValue(def, value);
                _changed = true;
            }

            /// <summary>
            /// The raw value goes onto the asset, while the write rules get the coerced value and
            /// may add entries to the related-asset modifier list used by Save.
            /// </summary>
            public void SetAttributeValue(IAttributeDefinition def, object value)
            {
                CheckAsset();
                _asset.SetAttributeValue(def, value);
                AttributeModifier.ApplyWriteRules(_asset, def, def.Coerce(value), _relatedAssetModifiers);
                _changed = true;
            }

            /// <summary>
            /// The gathered modifiers and the change comment go to the reconciler with reason
            /// SaveAsset. The asset's own oid is added to the shared changes, while SavedOid keeps
            /// the reconciler's result.
            /// </summary>
            public Oid Save()
            {
                CheckAsset();
                var savedoid = RelatedAssetReconciler.SaveAsset(_relatedAssetModifiers, _asset, ElviRa.Services.SaveReason.SaveAsset, ChangeComment);
                _changes.Add(_asset.Oid);
                _savedOid = savedoid;
                return savedoid;
            }
            #endregion
            #endregion
        }
        #endregion

        #region SaveProcessor
        /// <summary>
        /// One rule for one kind of save key, asked in turn by ProcessAttributeEntry.
        /// </summary>
        protected abstract class SaveProcessor {

            public const int FirstPass = 1;
            public const int SecondPass = 2;

            /// <summary>
            /// NoAction means the key is not this processor's, Defer means run it again on the
            /// second pass, and Complete means the key is fully handled.
            /// </summary>
            public enum StateList {
                NoAction,
                Defer,
                Complete
            }
            public abstract StateList Process(IDictionary parms, SaveContext context, ProcessSaveDelegate saveHandler, object key, object value, int pass);

            /// <summary>
            /// Null for a null or empty token and for any token the metamodel does not know,
            /// without throwing.
            /// </summary>
            protected static IAttributeDefinition GetAttributeDefinitionOrNull(string token) {
                IAttributeDefinition def = null;
                if(!String.IsNullOrEmpty(token)) {
                    Global.MetaModel.TryGetAttributeDefinition(token, out def);
                }
                return def;
            }
        }
        #endregion

        #region NewContextProcessor
        protected class NewContextProcessor : SaveProcessor 
        {
            /// <summary>
            /// The "_new" value maps arbitrary keys to attribute dictionaries, one per child asset.
            /// Each child is built, filled, and saved through saveHandler during the parent's first
            /// pass, so children are saved before their parent.
            /// </summary>
            public override StateList Process(IDictionary parms, SaveContext context, ProcessSaveDelegate saveHandler, object key, object value, int pass) {
                if(key as string == "_new") {
                    var dict = (IDictionary)value;
                    foreach(DictionaryEntry newentry in dict) {
                        var newattribs = (IDictionary)newentry.Value;
                        var newreturnkey = newattribs["_oid_return_key"] as string;

                        // A missing or non-boolean "CreateFrom" counts as false, and the same flag
                        // applies to every child.
                        bool createFrom = (parms["CreateFrom"] as bool?).GetValueOrDefault(false);
                        var innercontext = CreateInnerSaveContext(newattribs, context, createFrom);
                        // The children's entries go through a fresh SaveAssetsProcessor, so they
                        // use its default processor list even when the caller is a derived
                        // processor; they may hold their own "_new" entries. The reserved keys in
                        // newattribs are skipped there by the IgnoreProcessors.
                        new SaveAssetsProcessor().ProcessAttributeEntries(parms, innercontext, newattribs);

                        if(saveHandler(innercontext)) 
                        {
                            ChangeMarker.MarkDataChanged(parms);
                            // The saved child's moment-less token is published in parms under the
                            // name the client chose, only when the child was saved.
                            if (!string.IsNullOrEmpty(newreturnkey)) {
                                parms[newreturnkey] = innercontext.SavedOid.Momentless.Token;
                            }
                        }
                    }
                    return StateList.Complete;
                }
                return StateList.NoAction;
            }

            private static SaveContext CreateInnerSaveContext(IDictionary newattribs, SaveContext context, bool createFrom) {
                // "_op" wins over "_type": when both are present the child comes from running the
                // operation.
                var optoken = (string) newattribs["_op"];
                if (optoken != null) {
                    var op = Global.MetaModel.GetOperation(optoken);
                    return new SaveContext(op, context);
                }
                var typetoken = (string) newattribs["_type"];
                var type = Global.MetaModel.GetAssetType(typetoken);
                return new SaveContext(type, context, createFrom);
            }
        }
        #endregion

        #region IgnoreProcessor
        protected class IgnoreProcessor : SaveProcessor 
        {
            private readonly string _key;

            public IgnoreProcessor(string key) {
                _key = key;
            }

            /// <summary>
            /// Consumes only an exact ordinal match of its configured key, changing nothing;
            /// non-string keys are left to other processors.
            /// </summary>
            public override StateList Process(IDictionary parms, SaveContext context, ProcessSaveDelegate saveHandler, object key, object value, int pass) {
                var datakey = key as string;
                if (String.IsNullOrEmpty(datakey)) return StateList.NoAction;
                if (_key != datakey) return StateList.NoAction;
                return StateList.Complete;
            }
        }
        #endregion

        #region ChangeCommentProcessor
        protected class ChangeCommentProcessor : SaveProcessor {
            public override StateList Process(IDictionary parms, SaveContext context, ProcessSaveDelegate saveHandler, object key, object value, int pass) {
                var datakey = key as string;
                // Any key ending in ".ChangeComment" matches regardless of what precedes it; a
                // non-string value leaves the comment null.
                if (!String.IsNullOrEmpty(datakey) && datakey.EndsWithOrdinal(".ChangeComment")) {
                    context.ChangeComment = value as string;
                    return StateList.Complete;
                }
                return StateList.NoAction;
            }
        }
        #endregion

        #region SetMultiValueProcessor
        protected class SetMultiValueProcessor : SaveProcessor 
        {
            public override StateList Process(IDictionary parms, SaveContext context, ProcessSaveDelegate saveHandler, object key, object value, int pass) {
                var attribname = key as string;
                if (!string.IsNullOrEmpty(attribname)) {
                    var def = GetAttributeDefinitionOrNull(attribname);
                    // A null value is not claimed here and, as SetSingleValueProcessor refuses
                    // multi-value attributes, ends in the "Unable to handle save key" error.
                    if (def != null && def.IsMultivalue && !def.IsReadOnly && value != null) {
                        var changes = value as IList;
                        // changes not only add/remove out of the list. These changes are not immediate.
                        if (changes != null) {
                            // Each change is a dictionary with "added", "removed" and "value"; a
                            // missing flag makes the bool cast throw. A value that is not a list
                            // completes with no change.
                            foreach (IDictionary change in changes) {
                                var addition = (bool) change["added"];
                                var removal = (bool) change["removed"];
                                var revalue = (string) change["value"];
                                object newvalue = revalue;
                                var valuedef = GetAttributeDefinitionOrNull(revalue);
                                // A value that is an attribute token means "use that attribute's
                                // value on this asset", so the whole entry is deferred until
                                // first-pass setters have run.
                                if (valuedef != null && pass == SaveProcessor.FirstPass) {
                                    return StateList.Defer;
                                }
                                if(valuedef != null) {
                                    newvalue = context.GetAttribute(valuedef).Value;
                                }
                                // A change with both flags set adds and then removes the same
                                // value.
                                if (addition)
                                    context.AddAttributeValue(def, newvalue);
                                if (removal)
                                    context.RemoveAttributeValue(def, newvalue);
                            }
                        }
                        return StateList.Complete;
                    }
                }
                return StateList.NoAction;
            }
        }
        #endregion

        #region SetSingleValueProcessor
        protected class SetSingleValueProcessor : SaveProcessor 
        {
            public override StateList Process(IDictionary parms, SaveContext context, ProcessSaveDelegate saveHandler, object key, object value, int pass) {
                var attribname = key as string;
                if (!String.IsNullOrEmpty(attribname)) {
                    var def = GetAttributeDefinitionOrNull(attribname);
                    // Any known, writable single-value attribute; the value, null included, is
                    // passed on as is.
                    if (def != null && !def.IsMultivalue && !def.IsReadOnly) {
                        context.SetAttributeValue(def, value);
                        return StateList.Complete;
                    }
                }
                return StateList.NoAction;
            }
        }
        #endregion

    }
}
