/*
 * Reads and saves a team's workflow and its transitions. GetTeamWorkflow maps the first non-dead
 * TeamWorkflow for a team into a model. SaveTeamWorkflow creates or updates that workflow and
 * reconciles its transitions against the saved ones by ID. RemoveStatusFromWorkflow strips a
 * status from every transition that uses it. Each save builds all its asset changes into one batch
 * through the private helpers and executes it once at the end. Deletion marks an asset Dead rather
 * than removing it.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Retrieval;
using static ElviRa.Services;
using ElviRa.Web.Models.Team;

namespace ElviRa.Web.DomainServices {
    public class WorkflowService : IWorkflowService {
        private readonly IMetaModel _metaModel;
        private readonly IAssetSaver _assetSaver;
        private readonly IServicesOperationExecutor _operationExecutor;
        private readonly IMappingBuilder _mappingBuilder;

        /// <summary>
        /// Expression-bodied, so the asset type is looked up in the meta model on each use.
        /// </summary>
        private IAssetType _teamWorkflowType => _metaModel.GetAssetType("TeamWorkflow");
        private IAssetType _transitionType => _metaModel.GetAssetType("WorkflowTransition");

        public WorkflowService(IMetaModel metaModel, IAssetSaver assetSaver, IServicesOperationExecutor operationExecutor, IMappingBuilder mappingBuilder) {
            _metaModel = metaModel;
            _assetSaver = assetSaver;
            _operationExecutor = operationExecutor;
            _mappingBuilder = mappingBuilder;
        }

        public TeamWorkflowModel GetTeamWorkflow(Oid teamOid) {
            var teamWorkflow = _mappingBuilder.For<TeamWorkflowModel>()
                .Where("Team", teamOid)
                .WhereNotDead()
                .Retrieve()
                .FirstOrDefault();
            return teamWorkflow;
        }

        public Oid SaveTeamWorkflow(TeamWorkflowModel teamWorkflow) {
            var teamOid = Oid.FromToken(teamWorkflow.Team, _metaModel);
            var existingWorkflow = GetTeamWorkflow(teamOid);
            var batch = _assetSaver.SaveBatch();

            IBatchUpdate update;
            if (existingWorkflow == null) {
                update = CreateWorkflow(batch, teamWorkflow.Team, teamWorkflow.Description);
            } else {
                update = UpdateWorkflow(batch, Oid.FromToken(existingWorkflow.ID, _metaModel), teamWorkflow.Description);
            }

            // With no existing workflow, or one without transitions, this is an empty dictionary,
            // so every incoming transition is created.
            var existingTransitions = existingWorkflow?.WorkflowTransitions?.ToDictionary(transition => transition.ID) ?? new Dictionary<string, WorkflowTransitionModel>();
            var keptIds = new HashSet<string>();
            foreach (var transition in teamWorkflow.WorkflowTransitions ?? Enumerable.Empty<WorkflowTransitionModel>()) {
                // A transition is updated only if its ID matches a saved one; a missing or unknown
                // ID makes it a new transition.
                if (!string.IsNullOrEmpty(transition.ID) && existingTransitions.TryGetValue(transition.ID, out WorkflowTransitionModel existing)) {
                    UpdateTransition(batch, transition, existing);
                    keptIds.Add(transition.ID);
                } else {
                    CreateTransition(batch, update.OID, transition);
                }
            }
            // Saved transitions whose IDs were not sent back are marked Dead, e.g. saved {A,B,C}
            // and sent {A,C} deletes B.
            foreach (var removed in existingTransitions.Values.Where(transition => !keptIds.Contains(transition.ID))) {
                DeleteTransition(batch, removed.ID);
            }
            batch.Execute();

            // AssetOid is taken from the workflow's own batch update, which is valid whether the
            // workflow was created or updated.
            return update.AssetOid.Momentless;
        }

        private IBatchUpdate CreateWorkflow(ElviRa.Services.IBatchSave batch, string teamOidToken, string description) {
            var asset = new StandardAsset(_teamWorkflowType);
            asset.SetAttributeValue("Team", teamOidToken);
            asset.SetAttributeValue("Description", description);
            return batch.SaveAsset(asset);
        }

        private IBatchUpdate UpdateWorkflow(ElviRa.Services.IBatchSave batch, Oid workflowOid, string description) {
            // Built from an existing OID, so only Description is written and the Team link is left
            // as saved.
            var asset = new StandardAsset(workflowOid);
            asset.SetAttributeValue("Description", description);
            return batch.SaveAsset(asset);
        }

        private void CreateTransition(ElviRa.Services.IBatchSave batch, object workflowOid, WorkflowTransitionModel model) {
            var asset = new StandardAsset(_transitionType);
            asset.SetAttributeValue("ToStatus", model.ToStatusId);
            asset.SetAttributeValue("ValidForAssetType", model.ValidForAssetType);
            foreach (var status in model.AllowedStatusIds ?? new List<string>()) {
                asset.AddAttributeValue("AllowedStatuses", status);
            }
            foreach (var role in model.AllowedRoleIds ?? new List<string>()) {
                asset.AddAttributeValue("AllowedRoles", role);
            }
            var update = batch.SaveAsset(asset);
            // Workflow is set through the returned batch update using the workflow update's OID,
            // not as an attribute on the asset itself.
            update.SetValue(_transitionType.GetAttributeDefinition("Workflow"), workflowOid);
        }

        private void UpdateTransition(ElviRa.Services.IBatchSave batch, WorkflowTransitionModel model, WorkflowTransitionModel current) {
            var asset = new StandardAsset(Oid.FromToken(model.ID, _metaModel));
            // Scalar attributes are written only when they differ from the saved model.
            if (!Equals(model.ToStatusId, current.ToStatusId)) {
                asset.SetAttributeValue("ToStatus", model.ToStatusId);
            }
            if (!Equals(model.ValidForAssetType, current.ValidForAssetType)) {
                asset.SetAttributeValue("ValidForAssetType", model.ValidForAssetType);
            }
            var currentSet = current.AllowedStatusIds ?? new List<string>();
            var updatedSet = model.AllowedStatusIds ?? new List<string>();
            // Multi-value relations are diffed with Except: current {A,B} and updated {B,C} adds C
            // and removes A, leaving B untouched.
            foreach (var added in updatedSet.Except(currentSet)) {
                asset.AddAttributeValue("AllowedStatuses", added);
            }
            foreach (var removed in currentSet.Except(updatedSet)) {
                asset.RemoveAttributeValue("AllowedStatuses", removed);
            }
            var currentRoles = current.AllowedRoleIds ?? new List<string>();
            var updatedRoles = model.AllowedRoleIds ?? new List<string>();
            foreach (var added in updatedRoles.Except(currentRoles)) {
                asset.AddAttributeValue("AllowedRoles", added);
            }
            foreach (var removed in currentRoles.Except(updatedRoles)) {
                asset.RemoveAttributeValue("AllowedRoles", removed);
            }
            batch.SaveAsset(asset);
        }

        private void DeleteTransition(ElviRa.Services.IBatchSave batch, string transitionOidToken) {
            var asset = new StandardAsset(Oid.FromToken(transitionOidToken, _metaModel));
            // Setting AssetState to Dead through a calculated attribute is how a transition is
            // deleted here.
            asset.SetCalculatedAttribute("AssetState", AssetState.Dead);
            batch.SaveAsset(asset);
        }

        public void RemoveStatusFromWorkflow(Oid team, Oid status) {
            var workflow = GetTeamWorkflow(team);
            if (workflow == null) {
                return;
            }
            // Transition models hold momentless tokens, so the status is compared in that form.
            var statusToken = status.Momentless.Token;
            var batch = _assetSaver.SaveBatch(changecomment: "Remove status from workflow");
            foreach (var transition in workflow.WorkflowTransitions) {
                if (transition.ToStatusId == statusToken) {
                    DeleteTransition(batch, transition.ID);
                } else if (transition.AllowedStatusIds.Contains(statusToken)) {
                    // If this status is the only allowed one, the transition would be left with
                    // none, so it is deleted instead of trimmed.
                    if (transition.AllowedStatusIds.Count() == 1) {
                        DeleteTransition(batch, transition.ID);
                    } else {
                        var asset = new StandardAsset(Oid.FromToken(transition.ID, _metaModel));
                        asset.RemoveAttributeValue("AllowedStatuses", statusToken);
                        batch.SaveAsset(asset);
                    }
                }
            }
            batch.Execute();
        }


    }
}
