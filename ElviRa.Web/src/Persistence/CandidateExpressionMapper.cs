/*
 * Persists a new top-level expression: one batch creates a Conversation asset, the Expression
 * asset linked to it, guest collaborator members invited by email and any attached images.
 * CandidateExpressionMapperHelpers builds the invited members, queues them into that same batch
 * through a callback, and after execution turns each one into an InvitedMember result. Save then
 * writes the new expression and conversation tokens and the invited members back onto the entity.
 * Only saving a new entity is supported; the other mapper operations throw
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Retrieval;
using static ElviRa.Services;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence
{
    /// <summary>
    /// Pairs an unsaved member asset with the batch entry that saves it, so the member's batch OID
    /// can be used for links before execution and its token read afterwards.
    /// </summary>
    internal class Creation
    {
        public Asset Asset;
        public IBatchUpdate BatchUpdate;
    }

    /// <summary>
    /// Shared by the expression and reply mappers to create guest collaborator members from email
    /// addresses.
    /// </summary>
    internal class CandidateExpressionMapperHelpers
    {
        private readonly IServices _services;
        private readonly IAssetType _memberType;
        private readonly Oid _noAccess;

        public CandidateExpressionMapperHelpers(IServices services, IMetaModel meta)
        {
            _services = services;
            _memberType = meta.GetAssetType("Member");
            // Moniker of the No Access role, looked up by name and given to every new collaborator
            // as its default role.
            _noAccess = Moniker.FromName(meta.GetAssetType("Role"), "Role.Name'No Access");
        }
        private Asset CreateCollaborator(string email)
        {
            var mailAddress = new MailAddress(email);
            var asset = _services.GetNewAsset(_memberType, Oid.Null);
            asset.SetAttributeValue("DefaultRole", _noAccess);
            asset.SetAttributeValue("IsCollaborator", true);
            asset.SetAttributeValue("Name", mailAddress.Address);
            asset.SetAttributeValue("Nickname", mailAddress.User);
            asset.SetAttributeValue("Email", mailAddress.Address);
            return asset;
        }

        private bool MemberWithEmailExists(IEnumerable<string> mailStrings)
        {
            Query2 query = new Query2(_memberType);
            query.Select("Email");
            query.Filter2.FromToken("Email", _memberType);
            var existingEmails = _services.Retrieve(query).Assets.Select(a => a.GetAttributeValue("Email").ToString());
            var existing = new HashSet<string>(existingEmails, comparer: StringComparer.OrdinalIgnoreCase);
            return mailStrings.Any(email => existing.Contains(email));
        }

        /// <summary>
        /// Null input yields no members; if any address already belongs to a member, the whole
        /// request fails before any asset is built. The Select is lazy, so assets are created only
        /// when the result is enumerated.
        /// </summary>
        private IEnumerable<Asset> CreateCollaboratorMembersFromEmailAddress(IEnumerable<string> mailStrings)
        {
            if (mailStrings == null)
            {
                return Enumerable.Empty<Asset>();
            }

            if (MemberWithEmailExists(mailStrings))
            {
                throw new DataException("Collaboration'DuplicateGuestCollaboratorEmail'Message");
            }

            return mailStrings.Select(CreateCollaborator);
        }

        /// <summary>
        /// ToList forces the lazy sequence once, so each collaborator asset is created and handed
        /// to saveAsset exactly once, in input order.
        /// </summary>
        public IList<Creation> CreateInvitedMembers(IList<string> mailStrings, Func<Asset, IBatchUpdate> saveAsset)
        {
            return CreateCollaboratorMembersFromEmailAddress(mailStrings).Select(asset => new Creation { Asset = asset, BatchUpdate = saveAsset(asset) }).ToList();
        }

        /// <summary>
        /// Builds the reported InvitedMember from the stored email and the momentless token of the
        /// saved OID, with no projects; Save calls this only after batch.Execute.
        /// </summary>
        public InvitedMember HydrateInvitedMember(Creation arg)
        {
            var invitedMember = InvitedMember.FromEmailAddress(arg.Asset.GetAttributeValue("Email").ToString());
            invitedMember.OidToken = arg.BatchUpdate.AssetOid.Momentless.Token;
            invitedMember.Projects = new string[] { };
            invitedMember.IsCollaborator = true;
            return invitedMember;

        }
    }
    public class CandidateExpressionMapper : DataMapper<CandidateExpression>
    {
        private readonly CandidateExpressionMapperHelpers _helper;
        public CandidateExpressionMapper(IServices services, IMetaModel meta, IOidBuilder oidBuilder, IRetrieveData retriever)
            : base(services, meta, oidBuilder, retriever)
        {
            _helper = new CandidateExpressionMapperHelpers(services, meta);
        }

        /// <summary>
        /// THROWS NotImplementedException
        /// </summary>
        protected override CandidateExpression Read(string oidToken)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// THROWS NotImplementedException
        /// </summary>
        public override void Delete(string oid)
        {
            throw new System.NotImplementedException();
        }


        /// <summary>
        /// THROWS NotImplementedException
        /// </summary>
        public override CandidateExpression New(string oid)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// THROWS NotImplementedException
        /// </summary>
        protected override Asset Update(CandidateExpression entity)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Collaborators are queued first so that their batch OIDs can fill both the expression's
        /// Mentions and the conversation's Participants. The expression's BelongsTo points at the
        /// conversation's batch OID, and each image's Expression attribute points at the
        /// expression's batch OID.
        /// </summary>
        public override void Save(CandidateExpression entity)
        {
            // Only new entities are saved; an entity that already has a token is rejected.
            if (entity.OidToken != null)
            {
                throw new System.NotImplementedException();
            }
            var conversationType = _meta.GetAssetType("Conversation");
            var asset = _services.GetNewAsset(conversationType, Oid.Null);

            if (entity.Room != null)
            {
                asset.SetAttributeValue("Room", entity.Room);
            }
            if (entity.ExpressionSpace != null)
            {
                asset.SetAttributeValue("ExpressionSpace", entity.ExpressionSpace);
            }
            var expressionBelongsToAttr = _meta.GetAttributeDefinition("Expression.BelongsTo");
            var expressionMentionsAttr = _meta.GetAttributeDefinition("Expression.Mentions");
            var conversationParticipantsAttr = _meta.GetAttributeDefinition("Conversation.Participants");
            var expression = Create(entity);
            var batch = _services.SaveBatch(ElviRa.Services.SaveReason.SaveAsset, "Create Conversation");
            var creations = _helper.CreateInvitedMembers(entity.CollaboratorEmail, batch.SaveAsset);
            var ooids = creations.Select(x => x.BatchUpdate.OID).ToList();
            var updateAsset = batch.SaveAsset(asset);
            var expressionUpdate = batch.SaveAsset(expression);
            expressionUpdate.SetValue(expressionBelongsToAttr, updateAsset.OID);
            expressionUpdate.SetValues(expressionMentionsAttr, false, null, ooids);

            updateAsset.SetValues(conversationParticipantsAttr, false, null, ooids);
            // Each image becomes an ExpressionImage asset whose Content is the upload stream,
            // linked to the expression inside the same batch.
            if (entity.Images != null && entity.Images.Any())
            {
                var expressionImageType = _meta.GetAssetType("ExpressionImage");
                foreach (var image in entity.Images)
                {
                    var expressionImageAsset = _services.GetNewAsset(expressionImageType, Oid.Null);
                    expressionImageAsset.SetAttributeValue("Name", image.FileName);
                    expressionImageAsset.SetAttributeValue("ContentType", image.ContentType);
                    expressionImageAsset.SetAttributeValue("Content", image.InputStream);
                    var expressionImageUpdate = batch.SaveAsset(expressionImageAsset);
                    expressionImageUpdate.SetValue(_meta.GetAttributeDefinition("ExpressionImage.Expression"),
                                               expressionUpdate.OID);
                }
            }
            // Nothing is written before Execute; a duplicate email throws earlier, in
            // CreateInvitedMembers, before anything has been queued.
            batch.Execute();
            // Tokens are read from the executed updates in their momentless form.
            entity.OidToken = expressionUpdate.AssetOid.Momentless.Token;
            entity.BelongsToID = updateAsset.AssetOid.Momentless.Token;
            entity.MembersCreatedDuringExpression = creations.Select(_helper.HydrateInvitedMember).ToList();
        }

        protected override Asset Create(CandidateExpression entity)
        {
            return CreateBasicExpressionAsset(_meta, _retriever, entity);
        }

        /// <summary>
        /// Also used by the reply mapper. Base asset mentions and member mentions are both added to
        /// the same Mentions attribute, and either list may be null.
        /// </summary>
        internal static Asset CreateBasicExpressionAsset(IMetaModel metaModel, IRetrieveData services, CandidateExpression expression)
        {
            var expressionType = metaModel.GetAssetType("Expression");
            var storyCommentAsset = services.GetNewAsset(expressionType, Oid.Null);
            storyCommentAsset.SetAttributeValue("Content", expression.Content);

            if (expression.BaseAssetMentions != null)
            {
                storyCommentAsset.AddAttributeValues("Mentions", expression.BaseAssetMentions.ToList());
            }
            if (expression.MemberMentions != null)
            {
                storyCommentAsset.AddAttributeValues("Mentions", expression.MemberMentions.ToList());
            }
            return storyCommentAsset;
        }
    }
}
