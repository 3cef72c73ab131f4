/*
 * Renders an attribute that references another asset, either as a link or as an editable
 * drop-down. The target type comes from the AssetType config entry. The referenced IDs of all
 * source assets are collected and the targets fetched in one query, cached in the request entity
 * space. Read-only rendering and export rewrite the control info to describe the target's name
 * attribute and delegate to the text link. Editing uses a drop-down whose text comes from the same
 * cached list.
 */
using System;
using ElviRa.Meta;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.Web.Util.ControlManager.Controls.DropDowns;
using ElviRa.Profile;

namespace ElviRa.Web.Gadgets {
    public class InternalReferenceLink : IControlBuilder {
        public InternalReferenceLink(IEntitySpaceManager spaceManager, IMetaModel metaModel, IDataRetriever dataRetriever, IScriptSite scriptSite, TextLink textLink) {
            _spaceManager = spaceManager;
            _metaModel = metaModel;
            _dataRetriever = dataRetriever;
            _scriptSite = scriptSite;
            _textLink = textLink;
        }
        
        private AssetList EnsureAssetsAreLoaded(AssetList sourceAssets, IAttributeDefinition attributeDefinition, IAssetType targetType) {
            var entitySpace = _spaceManager.GetRequestEntitySpace();
            // The key combines this class, the attribute token and the target type token, so each
            // attribute and target pair gets its own list shared by all rows in the request.
            var id = String.Format("{0}.{1}=>{2}", GetType().FullName, attributeDefinition.Token, targetType.Token);
            // Only the first call for a key in a request runs the query; later calls read the
            // stored list.
            if(!entitySpace.Exists<UIMeta.AssetList>(id)) {
                var joined = entitySpace.New<UIMeta.AssetList>(id);
                var oids = new OidCollection();
                foreach(var asset in sourceAssets) {
                    var oid = MakeOid(asset, attributeDefinition);
                    // Duplicates are added once; assets without a reference contribute Oid.Null,
                    // which is collected like any other value.
                    if(!oids.Contains(oid)) {
                        oids.Add(oid);
                    }
                }
                var ci = new ControlInfoLight{
                    AttributeDefinition = targetType.NameAttribute,
                    Config = null
                };
                var query = new Query2(targetType);
                // Selects what the text link needs for the name attribute, plus the name itself,
                // limited to the collected IDs.
                query.Selection.Add(_textLink.GetNeededAttributes(ci));
                query.Selection.Add(targetType.NameAttribute);
                query.Filter.Include(targetType.IDAttribute, oids);
                var retrieved = _dataRetriever.Retrieve(query);
                var probablyJoinedAssets = retrieved.Assets;
                joined.Value = probablyJoinedAssets;
            }
            return (AssetList)entitySpace.Get<UIMeta.AssetList>(id).Value;
        }

        private Oid MakeOid(Asset sourceAsset, IAttributeDefinition attributeDefinition) {
            // A missing attribute or a null value gives Oid.Null; otherwise the stored value is
            // parsed as an OID token.
            var val = sourceAsset.GetAttribute(attributeDefinition);
            if(val == null) {
                return Oid.Null;
            }
            var value = new DB.Str(val.Value);
            return value.IsNull ? Oid.Null : Oid.FromToken(value.ToString(), _metaModel);
        }

        private IAssetType DetermineTargetType(IProfile config) {
            // Resolves the target asset type by the name in the config's AssetType entry.
            return _metaModel.GetAssetType(config["AssetType"].Value);
        }

        public V1ControlRenderer GetRenderableControl(ControlInfo info) {
            return IsEditable(info) ? CreateEditableControl(info) : _textLink.GetRenderableControl(Translate(info));
        }

        public bool IsEditable(ControlInfo info) {
            return info.IsEditable && !Helper.IsAssetReadOnly(info.Asset);
        }

        private V1ControlRenderer CreateEditableControl(ControlInfo info) {
            return new EditableDropDown(_scriptSite, info.PendingUpdates, CreateDropDownInfo(info), info.Manager.UniqueID());
        }

        private DropDownInfo CreateDropDownInfo(ControlInfo info) {
            var targetType = DetermineTargetType(info.Config);
            var joinedAssets = EnsureAssetsAreLoaded(info.Assets, info.AttributeDefinition, targetType);
            return new ReferenceDropDownInfo(info, targetType.DefaultDisplayByAttribute, joinedAssets, _metaModel);
        }

        private ControlInfo Translate(ControlInfo info) {
            var targetType = DetermineTargetType(info.Config);
            var joinedAssets = EnsureAssetsAreLoaded(info.Assets, info.AttributeDefinition, targetType);
            // A reference not found in the joined list falls back to a new empty asset of the
            // target type, so the text link always gets an asset.
            var joined = joinedAssets[MakeOid(info.Asset, info.AttributeDefinition)] ?? new StandardAsset(targetType);
            return ConvertControlInfo(info, targetType, joinedAssets, joined);
        }

        /// <summary>
        /// The result points at the target's name attribute in read-only mode, without config or
        /// pending updates; only the manager is carried over.
        /// </summary>
        private static ControlInfo ConvertControlInfo(ControlInfo info, IAssetType targetType, AssetList joinedAssets, Asset joined) {
            return new ControlInfo{
                Asset = joined,
                Assets = joinedAssets,
                AttributeDefinition = targetType.NameAttribute,
                Config = null,
                Manager = info.Manager,
                Mode = ControlInfo.RenderMode.ReadOnly,
                PendingUpdates = null
            };
        }

        public string GetExportText(ControlInfo info) {
            return _textLink.GetExportText(Translate(info));
        }

        public object GetExportData(ControlInfo info) {
            return _textLink.GetExportData(Translate(info));
        }

        /// <summary>
        /// Declares no attributes; target data is fetched separately by EnsureAssetsAreLoaded.
        /// </summary>
        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
            return AttributeSelection.Empty;
        }

        private readonly IEntitySpaceManager _spaceManager;
        private readonly IMetaModel _metaModel;
        private readonly IDataRetriever _dataRetriever;
        private readonly IScriptSite _scriptSite;
        private readonly TextLink _textLink;

        private class ReferenceDropDownInfo : DropDownInfo {

            public ReferenceDropDownInfo(ControlInfo info, IAttributeDefinition displayBy, AssetList assets, IMetaModel metaModel) : base(info, displayBy, metaModel) {
                _assets = assets;
            }

            protected override string GetText(Oid relatedOid) {
                // Null OIDs and OIDs absent from the list give null text; otherwise the target's
                // default display-by attribute is shown.
                var value = (relatedOid.IsNull || !_assets.Contains(relatedOid)) ? null : _assets[relatedOid].GetAttributeValue(relatedOid.AssetType.DefaultDisplayByAttribute);
                return GetDisplayText(value);
            }

            private readonly AssetList _assets;
        }
    }
}
