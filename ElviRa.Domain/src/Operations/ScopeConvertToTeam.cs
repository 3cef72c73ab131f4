/*
 * Dissolves a scope into its parent while assigning a team. Story, Defect, TestSet, Theme, Epic,
 * Retrospective, Request and Issue assets in the scope that pass the state filter are moved to the
 * scope's parent, and those of a team-bearing type with an empty Team get the team from args. The
 * scope itself is then marked Deleted. Every change is collected into one list and handed to
 * IDataImporter in a single Import call. The team argument is validated before any query runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Operations
{
    public class ScopeConvertToTeam : BaseOperationExecutor
    {
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
            
            IAttributeDefinition assetStateAttDef = oid.AssetType.GetAttributeDefinition("AssetState");
            IAttributeDefinition parentAttDef = oid.AssetType.GetAttributeDefinition("Parent");
            IAttributeDefinition workitemTeamAttDef = MetaModel.GetAttributeDefinition("PrimaryWorkitem.Team");
            IAttributeDefinition retrospectiveTeamAttDef = MetaModel.GetAttributeDefinition("Retrospective.Team");
            IAttributeDefinition issueTeamAttDef = MetaModel.GetAttributeDefinition("Issue.Team");

            IAssetType workitemType = MetaModel.GetAssetType("PrimaryWorkitem");
            IAssetType retrospectiveType = MetaModel.GetAssetType("Retrospective");
            IAssetType issueType = MetaModel.GetAssetType("Issue");
            // Validated first, so a missing or invalid Team throws before anything is read or
            // changed.
            Oid destinationTeam = GetDestinationTeam(args);

            var workitemAssetsBatch = new AssetList();

            var scopeParentQ = new Query2(oid);
            scopeParentQ.Selection.Add(parentAttDef);
            // Only Parent is selected. Assets[0] is the scope being converted, and its Parent
            // value becomes the new Scope for every moved item.
            Asset scopeToConvert = svc.Retrieve(scopeParentQ).Assets[0];
            var scopeParentOid = (Oid) scopeToConvert.GetAttribute(parentAttDef).Value;
            
            // Querying BaseAsset with a union filter gathers several asset types in one retrieval.
            // The three Team attributes are selected so their current values can be tested below.
            IQuery2 query = new Query2(MetaModel.GetAssetType("BaseAsset"));
            query.Selection.Add(workitemTeamAttDef);
			query.Selection.Add(retrospectiveTeamAttDef);
			query.Selection.Add(issueTeamAttDef);
            query.Filter2.FromToken("(Workitem.Scope=$Scope|Retrospective.Scope=$Scope|Issue.Scope=$Scope|Request.Scope=$Scope)" +
                "&BaseAsset.AssetType='Story','Defect','TestSet','Theme','Epic','Retrospective','Request','Issue'" +
                "&(BaseAsset.AssetState!='Closed'|BaseAsset.AssetState='200')", MetaModel);
            // Binds $Scope in the filter token to the oid of the scope being converted.
            query.FilterContext.Add("$Scope", oid);

            // for each workitem, change the scope, then save the whole hierarchy
            QueryResult results = svc.Retrieve(query);
            foreach (Asset asset in results.Assets) {
                IAttributeDefinition scopeAtDef = asset.AssetType.GetAttributeDefinition("Scope");
                asset.SetAttributeValue(scopeAtDef, scopeParentOid);
                
                workitemAssetsBatch.Add(asset);

                // The type check comes first, so each Team attribute is read only on assets of
                // that type. A team is filled in only when it is empty, so existing assignments
                // are kept.
                if (asset.AssetType.Is(workitemType) && ((Oid)asset.GetAttribute(workitemTeamAttDef).Value).IsNull) {
                    asset.SetAttributeValue(workitemTeamAttDef, destinationTeam);
                }
                if (asset.AssetType.Is(retrospectiveType ) && ((Oid)asset.GetAttribute(retrospectiveTeamAttDef).Value).IsNull) {
                    asset.SetAttributeValue(retrospectiveTeamAttDef, destinationTeam);
                }
                if (asset.AssetType.Is(issueType) && ((Oid) asset.GetAttribute(issueTeamAttDef).Value).IsNull) {
                    asset.SetAttributeValue(issueTeamAttDef, destinationTeam);
                }
            }

            // The scope is deleted rather than closed and is appended after its items, so its
            // removal goes into the same import as the moves.
            scopeToConvert.SetCalculatedAttribute(assetStateAttDef, AssetState.Deleted);
            workitemAssetsBatch.Add(scopeToConvert);
            // svc must also implement IDataImporter; otherwise this cast throws
            // InvalidCastException.
            return ((IDataImporter)svc).Import(workitemAssetsBatch, SaveReason.ExecuteOperation, changeComment);
        }

        /// <summary>
        /// Checks run in this order: args present, Team present, Team is an Oid, and that Oid is
        /// not null. Null args throws ArgumentException, and each of the other checks throws
        /// DataException.
        /// </summary>
        private Oid GetDestinationTeam(IDictionary args) {
            if (args == null) {
                throw new ArgumentException("\"args\" must not be null.");
            }
            object teamAsObject = args["Team"];
            if (teamAsObject == null) {
                throw new DataException("args[\"Team\"] must not be null.");
            }
            if (!(teamAsObject is Oid)) {
                throw new DataException("args[\"Team\"] must be an Oid.");
            }
            var team = (Oid) teamAsObject;
            if (team.IsNull) {
                throw new DataException("args[\"Team\"] must not be a null Oid.");
            }
            return team;
        }
    }
}
