/*
 * Maintains the capacity plan's team-member overrides carried in the request parameters. Process
 * deserializes the overrides, then handles at most one "team,member" request. An add request
 * records the override and removes the member from the team's capacity-excluded members if the
 * member is listed there. A remove request deletes that member's capacities for the team whose
 * timebox is not closed, adds the member to the excluded list and drops the override. The handled
 * request key is cleared, and the overrides are written back in JSON-serializable form.
 */
using System.Collections;
using ElviRa.Domain.CapacityPlanning;
using ElviRa.Domain.Models;
using ElviRa.Meta;
using ElviRa.Querying;

namespace ElviRa.Web.Gadgets.Processors
{
    public class CapacityPlanTeamMemberOverrideProcessor : IParameterProcessor
    {
        private readonly IMetaModel MetaModel;
        private readonly IAssetSaver AssetSaver;
        private readonly IDataRetriever DataRetriever;
        private readonly IServicesOperationExecutor OperationExecutor;
        private readonly QueryRunner _queryRunner;
        private readonly DomainModel _model;

        public virtual string RequiredPrivilege => null;

        public CapacityPlanTeamMemberOverrideProcessor(IMetaModel meta, IAssetSaver assetSaver, IDataRetriever dataRetriever,
            IServicesOperationExecutor operationExecutor, QueryRunner queryRunner, DomainModel model)
        {
            MetaModel = meta;
            AssetSaver = assetSaver;
            DataRetriever = dataRetriever;
            OperationExecutor = operationExecutor;
            _queryRunner = queryRunner;
            _model = model;
        }

        public void Process(IDictionary parameters)
        {
            var overrideHelper = new CapacityOverrideHelper();
            var overrides =
                overrideHelper.Deserialize((IDictionary)parameters["CapacityPlanTeamMemberOverrides"], MetaModel);

            var addTeamMember = (string)parameters["CapacityPlanAddTeamMember"];
            var removeTeamMember = (string)parameters["CapacityPlanRemoveTeamMember"];

            // Add takes precedence: when both keys are set, only the add request is handled.
            if (addTeamMember != null)
            {
                // capacity excluded override workflow
                var sides = addTeamMember.Split(',');
                var teamToken = Oid.FromToken(sides[0], MetaModel);
                var memberToken = Oid.FromToken(sides[1], MetaModel);
                overrides.Add(teamToken, memberToken);
                // Clearing the key means the returned parameters no longer carry this request.
                parameters["CapacityPlanAddTeamMember"] = null;

                // The team is saved only when it is not null, exists and currently includes the
                // member in CapacityExcludedMembers; otherwise nothing is written.
                if (teamToken != Oid.Null && _queryRunner.DoesExist(teamToken).Where(_model.Team.CapacityExcludedMembers
                        .Includes(memberToken)))
                {
                    var team = new StandardAsset(teamToken);
                    team.RemoveAttributeValue(_model.Team.CapacityExcludedMembers, memberToken);

                    AssetSaver.Save(team);
                }
            }
            else if (removeTeamMember != null)
            {
                // capacity excluded override workflow
                var sides = removeTeamMember.Split(',');

                var teamToken = Oid.FromToken(sides[0], MetaModel);
                var memberToken = Oid.FromToken(sides[1], MetaModel);
                var attr = MetaModel.GetAttributeDefinition("Member.Capacities");
                var attrState = MetaModel.GetAttributeDefinition("Capacity.Timebox.AssetState");
                var capTeam = MetaModel.GetAttributeDefinition("Capacity.Team");
                var operation = MetaModel.GetOperation("Capacity.Delete");
                // Queries the member's Capacities, keeping only those whose timebox is not Closed
                // and whose team is this team.
                var query = new Query2(memberToken, attr, false);

                query.Filter.Exclude(attrState, AssetState.Closed);
                query.Filter.Include(capTeam, teamToken);
                var capacities = DataRetriever.Retrieve(query);

                foreach (var capacity in capacities.Assets)
                {
                    // Each matching capacity is removed by its own Capacity.Delete call, with no
                    // extra arguments.
                    OperationExecutor.Execute(operation, capacity.Oid, null);
                }

                // The member goes on the team's excluded list only after its open capacities for
                // the team have been deleted.
                var assetToExclude = new StandardAsset(teamToken);

                assetToExclude.AddAttributeValue(_model.Team.CapacityExcludedMembers, memberToken);
                AssetSaver.Save(assetToExclude);

                overrides.Remove(teamToken, memberToken);
                parameters["CapacityPlanRemoveTeamMember"] = null;
            }

            // This runs on every call, even when neither request key is set, so the overrides are
            // always written back re-serialized.
            parameters["CapacityPlanTeamMemberOverrides"] = overrideHelper.AsJSONSerializable(overrides);
        }
    }
}
