/*
 * Reads an issue's title, description, state and the tokens of the primary workitems and epics it
 * blocks. For saving, it turns an edited issue into a change asset that the base DataMapper
 * writes. Update first calls Read to get the stored link lists. Each MVR method then compares the
 * new tokens against the old ones and records only additions and removals on a fresh asset for the
 * same OID. Both relations follow the same add-then-remove pattern, each against its own attribute
 * definition.
 */
using System;
using ElviRa.Meta;
using ElviRa.Retrieval;
using System.Linq;
using System.Collections.Generic;
using ElviRa.Model;
using static ElviRa.Services;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence
{
    /// <summary>
    /// Maps an issue and its links to the stories and epics it blocks.
    /// </summary>
    public class IssueMapper : DataMapper<Issue>
    {

        /// <summary>
        /// Used by Read and Update to turn token strings back into OIDs.
        /// </summary>
        private readonly IOidBuilder _oidBuilder;

        public IssueMapper(IServices services, IMetaModel meta, IOidBuilder oidBuilder, IRetrieveData retriever) : base(services, meta, oidBuilder, retriever)
        { 
            _oidBuilder = oidBuilder;
        }

        protected override Issue Read(string oidToken)
        {
            // The OID's asset type also fixes the type used for the attribute selection below.
            Oid oid = _oidBuilder.BuildOidWith(oidToken);
            var data = new Query2(oid);
            // Deleted issues are excluded, so reading one fails in GetOnlyAsset.
            data.Selection = new AttributeSelection("BlockedPrimaryWorkitems,BlockedEpics,Name,Description,AssetState", oid.AssetType);
            data.ConsiderDeleted = false;
            var retrieveIssue = _retriever.Retrieve(data).GetOnlyAsset();
            // Link values come back as Oid and are flattened to token strings, the same form
            // Update compares against; Description goes through Convert.ToString, so a null
            // description becomes an empty string.
            return new Issue
            {
                OidToken = retrieveIssue.Oid.Token,
                BlockedPrimaryWorkitems = retrieveIssue.GetAttribute("BlockedPrimaryWorkitems").Values.Cast<Oid>().Select(t => t.Token).ToList(),
                BlockedEpics = retrieveIssue.GetAttribute("BlockedEpics").Values.Cast<Oid>().Select(t => t.Token).ToList(),
                Title = retrieveIssue.GetAttributeValue("Name").ToString(),
                AssetState = (AssetState)retrieveIssue.GetAttributeValue("AssetState"),
                Description = Convert.ToString(retrieveIssue.GetAttributeValue("Description"))
            };
        }

        public override void Delete(string oid)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds a change set holding only the differences from the stored issue; a null list
        /// leaves that relation untouched, while an empty list removes every link.
        /// </summary>
        protected override Asset Update(Issue entity)
        {
            // The asset starts with no values, so only the links added or removed below form the
            // change.
            var asset = new StandardAsset(_oidBuilder.BuildOidWith(entity.OidToken));

            // The diff is taken against what the store holds at this moment, and an issue that
            // cannot be read makes Update throw before any change is built.
            Issue ExistingIssue = Read(entity.OidToken);
            if (entity.BlockedPrimaryWorkitems != null)
                UpdateBlockedPrimaryWorkitemsMVR(entity.BlockedPrimaryWorkitems, ExistingIssue.BlockedPrimaryWorkitems, asset);
            if (entity.BlockedEpics != null)
                UpdateBlockedEpicsMVR(entity.BlockedEpics, ExistingIssue.BlockedEpics, asset);
            return asset;
        }

        /// <summary>
        /// Adds tokens that are new and removes tokens that have gone; tokens present in both lists
        /// are not touched.
        /// </summary>
        public void UpdateBlockedPrimaryWorkitemsMVR(IEnumerable<string> newOidTokens, IEnumerable<string> OldOidTokens, Asset asset)
        {
            // Example: stored [A, B] and new [B, C] add C, remove A and leave B alone; additions
            // come only from the new list and removals only from the old one, so the two steps
            // never touch the same token.
            AddPrimaryWorkitem(newOidTokens, OldOidTokens, asset);
            RemovePrimaryWorkitem(newOidTokens, OldOidTokens, asset);
        }

        private void AddPrimaryWorkitem(IEnumerable<string> newOidTokens, IEnumerable<string> oldOidTokens, Asset asset)
        {
            // The definition is looked up on the asset's own type, so the token must belong to a
            // type that has BlockedPrimaryWorkitems.
            IAttributeDefinition def = asset.AssetType.GetAttributeDefinition("BlockedPrimaryWorkitems");
            foreach (var item in newOidTokens)
            {
                // Contains is a linear scan, so the cost is the product of the two list sizes.
                if (!oldOidTokens.Contains(item))
                {
                    // The token string itself is passed as the value, in the form read back from
                    // Oid.Token.
                    asset.AddAttributeValue(def, item);
                }
            }
        }

        private void RemovePrimaryWorkitem(IEnumerable<string> newOidTokens, IEnumerable<string> oldOidTokens, Asset asset)
        {
            IAttributeDefinition def = asset.AssetType.GetAttributeDefinition("BlockedPrimaryWorkitems");
            foreach (var item in oldOidTokens)
            {
                if (!newOidTokens.Contains(item))
                {
                    // An empty new list sends every stored token through this removal.
                    asset.RemoveAttributeValue(def, item);
                }
            }
        }

        public void UpdateBlockedEpicsMVR(IEnumerable<string> newOidTokens, IEnumerable<string> OldOidTokens, Asset asset)
        {
            // Same diff as for primary workitems, applied to the BlockedEpics attribute.
            AddEpic(newOidTokens, OldOidTokens, asset);
            RemoveEpic(newOidTokens, OldOidTokens, asset);
        }

        private void AddEpic(IEnumerable<string> newOidTokens, IEnumerable<string> oldOidTokens, Asset asset)
        {
            IAttributeDefinition def = asset.AssetType.GetAttributeDefinition("BlockedEpics");
            foreach (var item in newOidTokens)
            {
                if (!oldOidTokens.Contains(item))
                {
                    asset.AddAttributeValue(def, item);
                }
            }
        }

        private void RemoveEpic(IEnumerable<string> newOidTokens, IEnumerable<string> oldOidTokens, Asset asset)
        {
            IAttributeDefinition def = asset.AssetType.GetAttributeDefinition("BlockedEpics");
            foreach (var item in oldOidTokens)
            {
                if (!newOidTokens.Contains(item))
                {
                    asset.RemoveAttributeValue(def, item);
                }
            }
        }

        protected override Asset Create(Issue entity)
        {
            throw new NotImplementedException();
        }

        public override Issue New(string oid)
        {
            throw new NotImplementedException();
        }
    }
}
