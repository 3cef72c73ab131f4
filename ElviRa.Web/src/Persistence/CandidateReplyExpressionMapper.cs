/*
 * Persists a new reply expression: one batch saves the Expression asset, optionally marked
 * InReplyTo another, plus guest collaborators invited by email and any attached images, using the
 * helpers shared with CandidateExpressionMapper. Unlike a top-level expression, no Conversation is
 * created. Only Save of a new entity works; the other operations throw NotImplementedException.
 */
using System;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Retrieval;
using static ElviRa.Services;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence
{
    public class CandidateReplyExpressionMapper : DataMapper<CandidateReplyExpression>
    {
        private CandidateExpressionMapperHelpers _helper;
        public CandidateReplyExpressionMapper(IServices services, IMetaModel meta, IOidBuilder oidBuilder, IRetrieveData retriever)
            : base(services, meta, oidBuilder, retriever)
        {
            _helper = new CandidateExpressionMapperHelpers(services, meta);
        }

        /// <summary>
        /// THROWS NotImplementedException
        /// </summary>
        protected override CandidateReplyExpression Read(string oidToken)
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
        public override CandidateReplyExpression New(string oid)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// THROWS NotImplementedException
        /// </summary>
        protected override Asset Update(CandidateReplyExpression entity)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Collaborators are queued before the expression so their batch OIDs can fill its
        /// Mentions; images are queued afterwards and linked to the expression's batch OID.
        /// </summary>
        public override void Save(CandidateReplyExpression entity)
        {
            // A reply that already has a token is rejected rather than updated.
            if (entity.OidToken != null)
            {
                throw new System.NotImplementedException();
            }
            var expression = Create(entity);
            var expressionMentionsAttr = _meta.GetAttributeDefinition("Expression.Mentions");
            var batch = _services.SaveBatch(ElviRa.Services.SaveReason.SaveAsset, "Create Reply");
            // Throws DataException before anything is queued if any email already belongs to a
            // member; a null list invites no one.
            var creations = _helper.CreateInvitedMembers(entity.CollaboratorEmail, batch.SaveAsset);
            var ooids = creations.Select(x => x.BatchUpdate.OID).ToList();
            var expressionUpdate = batch.SaveAsset(expression);
            expressionUpdate.SetValues(expressionMentionsAttr, false, null, ooids);
            // Images are skipped when the list is null or empty.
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
                    expressionImageUpdate.SetValue(_meta.GetAttributeDefinition("ExpressionImage.Expression"), expressionUpdate.OID);
                }
            }
            // All queued assets are written here; the tokens read below come from the executed
            // updates.
            batch.Execute();
            entity.OidToken = expressionUpdate.AssetOid.Momentless.Token;
            entity.MembersCreatedDuringExpression = creations.Select(_helper.HydrateInvitedMember).ToList();
        }

        /// <summary>
        /// Starts from the shared basic expression, which holds the content and mentions, and sets
        /// InReplyTo only when one is given.
        /// </summary>
        protected override Asset Create(CandidateReplyExpression entity)
        {
            var expressionAsset = CandidateExpressionMapper.CreateBasicExpressionAsset(_meta, _retriever, entity);
            if (entity.InReplyTo != null)
            {
                expressionAsset.SetAttributeValue("InReplyTo", entity.InReplyTo);
            }
            return expressionAsset;
        }
    }
}
