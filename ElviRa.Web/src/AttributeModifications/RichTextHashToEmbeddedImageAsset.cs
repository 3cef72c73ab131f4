/*
 * When a long-text attribute is written on an asset that has no Oid yet, this parses the value as
 * HTML and finds img elements that carry a data-key. For each key it fetches the blob from the
 * blob store and builds a new EmbeddedImage asset holding the blob's content and content type. It
 * wraps each image asset in a HookupImageToAsset and appends it to the caller's related-modifier
 * list. Later, ApplyModification points each image's Asset attribute at the owning asset's OID.
 * The attribute value itself is never written here, and a parse or retrieval failure is logged and
 * ends processing.
 */
using System;
using System.Collections.Generic;
using HtmlAgilityPack;
using ElviRa.BlobStore;
using ElviRa.Meta;
using ElviRa.Profile;

namespace ElviRa.Web.AttributeModifications {

    public class RichTextHashToEmbeddedImageAsset : IAttributeModRelatedAsset {
        private IProfile _config;
        private readonly IExceptionLogger _exceptionLogger;

        protected IProfile Config {
            get { return _config; }
        }

        public RichTextHashToEmbeddedImageAsset(IProfile cfg) {
            _config = cfg;
            _exceptionLogger = ServiceLocator.Locator.Resolve<IExceptionLogger>();
        }

        public void Write(Asset asset, IAttributeDefinition def, object value, IList<IRelatedAssetModifier> relatedModifiers) {
            // Any other attribute type, or an asset that already has an Oid, returns without
            // adding modifiers.
            if (AttributeType.LongText != def.AttributeType || !asset.Oid.IsNull) {
                return;
            }

            IAssetType embeddedImageType = ServiceLocator.Locator.Resolve<IMetaModel>().GetAssetType("EmbeddedImage");
            IBlobStore blobStore = ServiceLocator.Locator.Resolve<IBlobStore>();

            var htmlDoc = new HtmlDocument();
            HtmlNodeCollection imgNodes;
            try {
                htmlDoc.LoadHtml(value.ToString());
                imgNodes = htmlDoc.DocumentNode.SelectNodes("//img[@data-key]");
            } catch (Exception e) {
                _exceptionLogger.Log(e);
                return;
            }

            // SelectNodes gives null rather than an empty collection when nothing matches, so HTML
            // without keyed images adds no modifiers.
            if (imgNodes == null) {
                return;
            }
            foreach (HtmlNode imageNode in imgNodes) {
                var hash = imageNode.GetAttributeValue("data-key", string.Empty);

                // An img whose data-key is present but empty is skipped without error.
                if (!string.IsNullOrEmpty(hash)) {
                    try {
                        var blob = blobStore.Retrieve(hash);
                        var storedImage = new StandardAsset(embeddedImageType);

                        storedImage.SetAttributeValue("Content", blob);
                        storedImage.SetAttributeValue("ContentType", blob.ContentType);

                        relatedModifiers.Add(new HookupImageToAsset(storedImage));
                    } catch (Exception e) {
                        _exceptionLogger.Log(e);
                        // A failure on one image stops the loop, but modifiers already added for
                        // earlier images stay in the caller's list.
                        return;
                    }
                }
            }
        }

        public class HookupImageToAsset : IRelatedAssetModifier {

            private readonly Asset _relatedAsset;

            public HookupImageToAsset(Asset relatedAsset) {
                _relatedAsset = relatedAsset;
            }

            public Asset RelatedAsset {
                get {
                    return _relatedAsset;
                }
            }

            /// <summary>
            /// The image is linked by setting its Asset attribute to the OID taken from the owning
            /// asset's batch update.
            /// </summary>
            public void ApplyModification(IBatchUpdate assetUpdate, IBatchUpdate relatedAssetUpdate) {
                relatedAssetUpdate.SetValue(_relatedAsset.AssetType.GetAttributeDefinition("Asset"), assetUpdate.OID);
            }
        }
    }
}
