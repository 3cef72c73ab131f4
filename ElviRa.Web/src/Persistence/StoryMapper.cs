/*
 * Reads a story's blocking-issue tokens plus a count of those issues that are not closed. For
 * saving, it turns an edited story into a change asset carrying only the issue links to add or
 * remove. Update reads the stored links first and hands both lists to the add and remove helpers.
 * These record the differences on a fresh asset for the story's OID.
 */
using System;
using ElviRa.Model;
using ElviRa.Retrieval;
using System.Linq;
using ElviRa.Meta;
using static ElviRa.Services;
using ElviRa.Web.Models;
using System.Collections.Generic;

namespace ElviRa.Web.Persistence
{
    /// <summary>
    /// Maps a story's blocking issues and the count of those issues not yet closed.
    /// </summary>
    public class StoryMapper : DataMapper<Story>
    {
        private readonly IOidBuilder _oidBuilder;

        public StoryMapper(IServices services, IMetaModel meta, IOidBuilder oidBuilder, IRetrieveData retriever)
            : base(services, meta, oidBuilder, retriever)
        {
            _oidBuilder = oidBuilder;
        }

        protected override Story Read(string oidToken)
        {
            // The count excludes closed issues, so it can be lower than the number of
            // BlockingIssues.
            var attr = _meta.GetAttributeDefinition("PrimaryWorkitem.BlockingIssues[AssetState!='Closed'].@Count");
            Oid oid = _oidBuilder.BuildOidWith(oidToken);
            var query = new Query2(oid);
            // The count attribute is added to the selection next to BlockingIssues, so a single
            // query returns both.
            query.Selection = new AttributeSelection("BlockingIssues", oid.AssetType) { attr };
            // Deleted stories are excluded, so GetOnlyAsset fails when the token names one.
            query.ConsiderDeleted = false;
            var retrieveStory = _retriever.Retrieve(query).GetOnlyAsset();
            // The count arrives boxed as a double; it must be unboxed as double before narrowing
            // to int, because casting a boxed double straight to int throws InvalidCastException.
            return new Story
            {
                OidToken = retrieveStory.Oid.Token,
                BlockingIssues = retrieveStory.GetAttribute("BlockingIssues").Values.Cast<Oid>().Select(t => t.Token).ToList(),
                TotalBlockingIssuesCount = (int)(double)retrieveStory.GetAttributeValue(attr)
            };
        }

        public override void Delete(string oid)
        {
            throw new NotImplementedException();
        }

        public override Story New(string oid)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only the differences from the stored links are written; a null list means no change and
        /// an empty list removes every link.
        /// </summary>
        protected override Asset Update(Story entity)
        {
            // Begins with no values, so only the link changes added below are written.
            var asset = new StandardAsset(_oidBuilder.BuildOidWith(entity.OidToken));

            // Read supplies the current stored links to diff against; the open-issue count it also
            // fetches plays no part in the update.
            Story ExistingStory = Read(entity.OidToken);
            if (entity.BlockingIssues != null)
                UpdateBlockingIssuesMVR(entity.BlockingIssues, ExistingStory.BlockingIssues, asset);
            return asset;
        }

        /// <summary>
        /// Same add/remove diff as in IssueMapper, applied to BlockingIssues.
        /// </summary>
        public void UpdateBlockingIssuesMVR(IEnumerable<string> newOidTokens, IEnumerable<string> OldOidTokens, Asset asset)
        {
            // Example: stored [I1, I2] and new [I2] removes I1 and adds nothing, while new [I1,
            // I2, I3] only adds I3.
            AddIssue(newOidTokens, OldOidTokens, asset);
            RemoveIssue(newOidTokens, OldOidTokens, asset);
        }

        private void AddIssue(IEnumerable<string> newOidTokens, IEnumerable<string> oldOidTokens, Asset asset)
        {
            IAttributeDefinition def = asset.AssetType.GetAttributeDefinition("BlockingIssues");
            foreach (var item in newOidTokens)
            {
                if (!oldOidTokens.Contains(item))
                {
                    // Tokens are added as the strings produced by Oid.Token, matching the form of
                    // the stored list from Read.
                    asset.AddAttributeValue(def, item);
                }
            }
        }

        private void RemoveIssue(IEnumerable<string> newOidTokens, IEnumerable<string> oldOidTokens, Asset asset)
        {
            IAttributeDefinition def = asset.AssetType.GetAttributeDefinition("BlockingIssues");
            foreach (var item in oldOidTokens)
            {
                if (!newOidTokens.Contains(item))
                {
                    asset.RemoveAttributeValue(def, item);
                }
            }
        }

        protected override Asset Create(Story entity)
        {
            throw new NotImplementedException();
        }
    }
}
