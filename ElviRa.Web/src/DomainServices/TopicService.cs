/*
 * Reads and changes Topic assets and their Attachment assets through the injected query builder,
 * services and meta model. Reads go through `_query.For<Topic>()` and are ordered by Name. Writes
 * build a `StandardAsset` holding only the attributes that change, save it, and then query the
 * topic again for the return value. Attachments take one of two paths: raw content goes to the
 * blob store, or a saved Attachment asset is created. `CreateTopic` later turns blob keys into
 * attachments that are saved together with the new topic.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElviRa.BlobStore;
using ElviRa.Data;
using ElviRa.Meta;
using ElviRa.Retrieval;
using static ElviRa.Services;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using static ElviRa.Web.AttributeModifications.RichTextHashToEmbeddedImageAsset;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models;
using ElviRa.Web.Models.CommunityOfPractice;
using ElviRa.Web.Tools;
using ElviRa.Utility;

namespace ElviRa.Web.DomainServices {
    public class TopicService : ITopicService {
        private readonly IMappingBuilder _query;
        private readonly IUrlResolver _urlResolver;
        private readonly IServices _services;
        private readonly IMetaModel _meta;
        private readonly IAttributeModifierRelatedAsset _attributeModifier;
        /// <summary>
        /// Both asset types are looked up once in the constructor and reused by the concept filters
        /// and by `CreateTopic`.
        /// </summary>
        private readonly IAssetType _topicAssetType;
        private readonly IAssetType _conceptAssetType;

        public TopicService(IMappingBuilder query, IUrlResolver urlResolver, IServices services, IMetaModel meta) {
            _query = query;
            _services = services;
            _meta = meta;
            _urlResolver = urlResolver;
            _attributeModifier = new GadgetAttributeModifier();
            _topicAssetType = _meta.GetAssetType("Topic");
            _conceptAssetType = _meta.GetAssetType("Concept");
        }

        public IEnumerable<Topic> GetAllTopics() {
            return _query
                .For<Topic>()
                .OrderBy("Name")
                .Retrieve();
        }

        public IEnumerable<Topic> GetTopicsByConcept(string concept) {
            var conceptQuery = new Query2(_conceptAssetType);
            // The concept name is passed through `FilterTokenEncode` before it is placed inside
            // the quoted filter token. A null concept produces `Name=''`.
            conceptQuery.Filter2.FromToken($"Name='{concept?.FilterTokenEncode()}'", _conceptAssetType);
            // Only the first concept that matches is used. If nothing matches, the method throws
            // instead of returning an empty list.
            var conceptAsset = _services.Retrieve(conceptQuery).Assets.FirstOrDefault();
            if (conceptAsset == null) {
                throw new DataException("Violation'Concept'NotFound");
            }
            return _query
                .For<Topic>()
                .Where("Concepts", conceptAsset.Oid)
                .OrderBy("Name")
                .Retrieve();
        }

        public IEnumerable<Topic> GetTopicsByRoom(string roomOidToken) {
            return _query
                .For<Topic>()
                .Where("Rooms", Helper.ToOid(roomOidToken))
                .OrderBy("Name")
                .Retrieve();
        }

        public Topic GetTopicDetails(string topicOid) {
            // `ConsiderDeleted` lets a deleted topic still be loaded. The topic's member hrefs and
            // attachment paths are then filled in, because they are not part of the query result.
            var topic = _query.For<Topic>().ConsiderDeleted().Retrieve(topicOid);
            SetMemberDetailsHrefs(topic);
            foreach (var attachment in topic.Attachments) {
                SetAttachmentPath(attachment);
            }
            return topic;
        }

        public TopicSummary GetTopicSummary(string topicOid) {
            return _query.For<TopicSummary>().Retrieve(topicOid);
        }

        private void SetMemberDetailsHrefs(Topic topic) {
            topic.CreatedByHref = _urlResolver.DetailPath(topic.CreatedBy);
            topic.ModifiedByHref = _urlResolver.DetailPath(topic.ModifiedBy);
        }

        public Topic UpdateTopic(string oidToken, IDictionary<string, object> updates) {
            // The asset is built from the oid alone, so only the keys in `updates` are written.
            // The full topic is then reloaded through `GetTopicDetails`.
            var asset = new StandardAsset(Oid.FromToken(oidToken, _meta));
            updates.ForEach(update => asset.SetAttributeValue(update.Key, update.Value));
            _services.Save(asset);
            return GetTopicDetails(oidToken);
        }

        public Attachment AddAttachment(string oidToken, string fileName, string contentType, Stream contentStream) {
            Attachment attachment;

            // When the oid token is empty, the content is stored only in the blob store. The
            // returned attachment carries the hex-encoded blob hash but has no `OidToken` or
            // `Path`.
            if (oidToken.IsEmpty()) {
                var blobStore = Locator.Resolve<IBlobStore>();

                // `Convert.ToInt32` throws `OverflowException` for streams longer than
                // `int.MaxValue` bytes.
                var blobIdentity = blobStore.Save(contentStream, Convert.ToInt32(contentStream.Length), contentType);

                attachment = new Attachment {
                    Filename = fileName,
                    ContentType = contentType,
                    Hash = Hex.Encode(blobIdentity.Hash)
                };
                return attachment;
            }

            // Otherwise a new Attachment asset is created, with the oid parsed from `oidToken`
            // passed to `GetNewAsset`. The file name fills both Filename and Name.
            var asset = _services.GetNewAsset(_meta.GetAssetType("Attachment"), Oid.FromToken(oidToken, _meta));

            asset.SetAttributeValue("Filename", fileName);
            asset.SetAttributeValue("Name", fileName);
            asset.SetAttributeValue("ContentType", contentType);
            asset.SetAttributeValue("Content", contentStream);

            // The token of the saved oid is stored without its moment, so the attachment path
            // refers to the attachment itself.
            var oid = _services.Save(asset);

            attachment = new Attachment {
                AssetType = asset.AssetType.Token,
                Filename = fileName,
                OidToken = oid.Momentless.Token,
                ContentType = contentType
            };

            SetAttachmentPath(attachment);

            return attachment;
        }

        private void SetAttachmentPath(Attachment attachment) {
            // The path is built from the attachment's oid and its file name, so `OidToken` must
            // already be set. For this reason `AddAttachment` calls this method only on the
            // saved-asset branch.
            attachment.Path = new V1Url(AttachmentHandler.GetURLForAsset(Helper.ToOid(attachment.OidToken),
                attachment.Filename)).ToString();
        }

        public Attachment ReplaceAttachment(string oidToken, string attachmentOidToken, string fileName,
            string contentType, Stream contentStream) {
            // The delete runs first and is not undone. If `AddAttachment` then fails, the old
            // attachment stays deleted.
            DeleteAttachment(attachmentOidToken);
            return AddAttachment(oidToken, fileName, contentType, contentStream);
        }

        public void DeleteAttachment(string oidToken) {
            var operation = _meta.GetOperation("Attachment.Delete");
            _services.Execute(operation, Oid.FromToken(oidToken, _meta));
        }

        public void DeleteTopic(string oidToken) {
            var operation = _meta.GetOperation("Topic.Delete");
            _services.Execute(operation, Oid.FromToken(oidToken, _meta));
        }

        public string CreateTopic(IDictionary<string, object> attributes, IDictionary<string, string> files) {
            // More than 20 files are rejected before any asset is built. Exactly 20 is allowed.
            if (files.Count > 20) {
                throw new DataException("Violation'NumberOfAttachmentLimit");
            }

            var modifiers = new List<IRelatedAssetModifier>();
            var asset = _services.GetNewAsset(_topicAssetType, Oid.Null);

            foreach (var assetAttribute in attributes) {
                var attribute = _topicAssetType.GetAttributeDefinition(assetAttribute.Key);

                // Multivalue attributes receive the value through `AddAttributeValue`, and all
                // others through `SetAttributeValue`. The write rules then get the coerced value
                // and may add entries to `modifiers`.
                if (attribute.IsMultivalue) {
                    asset.AddAttributeValue(attribute, assetAttribute.Value);
                } else {
                    asset.SetAttributeValue(attribute, assetAttribute.Value);
                }

                _attributeModifier.ApplyWriteRules(asset, attribute, attribute.Coerce(assetAttribute.Value), modifiers);
            }

            var attachmentType = Locator.Resolve<IMetaModel>().GetAssetType("Attachment");
            var blobStore = Locator.Resolve<IBlobStore>();

            // Each key in `files` is looked up as a blob, and its value becomes the attachment's
            // Filename and Name.
            foreach (var file in files) {
                try {
                    var blob = blobStore.Retrieve(file.Key);
                    var attachment = new StandardAsset(attachmentType);

                    attachment.SetAttributeValue("Content", blob);
                    attachment.SetAttributeValue("ContentType", blob.ContentType);
                    attachment.SetAttributeValue("Filename", file.Value);
                    attachment.SetAttributeValue("Name", file.Value);

                    // The attachment is not saved here. It is wrapped in a modifier, so the
                    // reconciler saves it along with the topic.
                    modifiers.Add(new HookupImageToAsset(attachment));
                } catch (Exception ex) {
                    throw new V1Exception("Violation'Blob'Not'Found", ex);
                }
            }

            // The topic asset is saved together with every collected modifier. The momentless
            // token of the new topic is returned.
            var oid = RelatedAssetReconciler.SaveAsset(modifiers, asset, ElviRa.Services.SaveReason.SaveAsset, null);
            return oid.Momentless.Token;
        }

        public Topic TogglePinnedToConcept(string oidToken, bool isPinned, string concept) {
            var conceptQuery = new Query2(_conceptAssetType);
            conceptQuery.Filter2.FromToken($"Name='{concept?.FilterTokenEncode()}'", _conceptAssetType);
            var conceptAssets = _services.Retrieve(conceptQuery);

            // Unlike `GetTopicsByConcept`, an unknown concept does not throw. Nothing is saved,
            // and the topic is still returned.
            if (conceptAssets.Assets.Any()) {
                var conceptOid = conceptAssets.Assets.First().Oid;

                var asset = new StandardAsset(Oid.FromToken(oidToken, _meta));

                if (isPinned) {
                    asset.AddAttributeValue("Concepts", conceptOid);
                } else {
                    asset.RemoveAttributeValue("Concepts", conceptOid);
                }

                _services.Save(asset);
            }

            // This reload uses neither `ConsiderDeleted` nor the href and path setup done by
            // `GetTopicDetails`.
            return _query.For<Topic>().Retrieve(oidToken);
        }

        public Topic TogglePinnedToRoom(string oidToken, bool isPinned, string roomOidToken) {
            var asset = new StandardAsset(Oid.FromToken(oidToken, _meta));

            if (isPinned) {
                // Pinning adds the room token as a string inside a one-item list, and unpinning
                // removes it as a string. Room oids are not parsed here, whereas `GetTopicsByRoom`
                // does parse them.
                asset.AddAttributeValues("Rooms", new List<string> { roomOidToken });
            } else {
                asset.RemoveAttributeValue("Rooms", roomOidToken);
            }

            _services.Save(asset);

            // The topic is reloaded after the save, so the result shows the updated Rooms values.
            return _query.For<Topic>().Retrieve(oidToken);
        }
    }
}
