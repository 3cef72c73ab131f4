/*
 * Handles quick signup and quick close for a defect. Each method first asks the team-process query
 * about this work item's oid. When that returns false, the target values come from the model
 * configuration. Otherwise they are looked up by key in the team transitions and resolved through
 * the repository. Each resolved value is applied only when it is not null, so any missing setting
 * is skipped instead of failing. Status and resolution writes go through Entity.SetAttributeValue,
 * which queues them on the unit of work.
 */
using ElviRa.Model;
using ElviRa.Models.Configuration;
using ElviRa.Agile.Queries;
using ElviRa.ServiceLocator;

namespace ElviRa.Agile {
    public class Defect : PrimaryWorkitem, ISupportsQuickSignup, ISupportsQuickClose<QuickCloseDefectConfiguration> {
        public void QuickSignup(IModelConfiguration modelConfiguration, Member member) {
            var query = Locator.Resolve<TeamProcessQuery>();
            var repository = Locator.Resolve<IRepository>();

            StoryStatus quickSignupDefectStatus;
            // When the call returns false, the status comes from the key
            // QuickActions.QuickSignup.Defect.DefectStatus, built up by the configuration node
            // chain.
            if(!query.WorkitemTeamHasProcess(ToOid())) {
                quickSignupDefectStatus = modelConfiguration.QuickActions.QuickSignupDefect.DefectStatus.Value;
            } else {
                var transitionKeys = new System.Collections.Generic.List<string>
                {
                    "signUpDefect"
                };
                var teamTransitions = query.TeamTransitions(ToOid(), transitionKeys);
                quickSignupDefectStatus = repository.Find<StoryStatus>(teamTransitions["signUpDefect"]);
            }

            // A null status skips only the status change; the member is still added as owner
            // below.
            if(quickSignupDefectStatus != null) {
                // ChangeStatusTo ignores a status that is in neither the scope's allowed values
                // nor the team's, without raising an error.
                ChangeStatusTo(quickSignupDefectStatus);
            }

            AddOwner(member);
        }

        public void QuickClose(QuickCloseDefectConfiguration configuration) {
            var query = Locator.Resolve<TeamProcessQuery>();
            var repository = Locator.Resolve<IRepository>();

            StoryStatus quickCloseDefectStatus;
            DefectResolution quickCloseDefectResolution;
            TaskStatus quickCloseDefectOpenTaskStatus;
            TestStatus quickCloseDefectOpenTestStatus;

            // The four values come from keys under QuickActions.QuickClose.Defect, for example
            // QuickActions.QuickClose.Defect.TaskStatus.
            if(!query.WorkitemTeamHasProcess(ToOid())) {
                quickCloseDefectStatus = configuration.DefectStatus.Value;
                quickCloseDefectResolution = configuration.DefectResolution.Value;
                quickCloseDefectOpenTaskStatus = configuration.TaskStatus.Value;
                quickCloseDefectOpenTestStatus = configuration.TestStatus.Value;
            } else {
                var transitionKeys = new System.Collections.Generic.List<string>
                {
                    "quickCloseDefect",
                    "quickCloseDefectResolution",
                    "quickCloseDefectOpenTask",
                    "quickCloseDefectOpenTest"
                };

                // All four transition keys are fetched in one call and then resolved one by one.
                var teamTransitions = query.TeamTransitions(ToOid(), transitionKeys);

                quickCloseDefectStatus = repository.Find<StoryStatus>(teamTransitions["quickCloseDefect"]);
                quickCloseDefectResolution = repository.Find<DefectResolution>(teamTransitions["quickCloseDefectResolution"]);
                quickCloseDefectOpenTaskStatus = repository.Find<TaskStatus>(teamTransitions["quickCloseDefectOpenTask"]);
                quickCloseDefectOpenTestStatus = repository.Find<TestStatus>(teamTransitions["quickCloseDefectOpenTest"]);
            }

            // Each of the four settings is applied on its own, so a null status does not stop the
            // resolution, task or test updates.
            if(quickCloseDefectStatus != null) {
                ChangeStatusTo(quickCloseDefectStatus);
            }

            if(quickCloseDefectResolution != null) {
                ChangeResolutionTo(quickCloseDefectResolution);
            }

            if(quickCloseDefectOpenTaskStatus != null) {
                // OpenTasks and OpenTests were retrieved when this entity was initialized, so
                // children that changed state after loading are not reflected.
                ChangeTheStatusOfAllOpenTasksTo(quickCloseDefectOpenTaskStatus);
            }

            if(quickCloseDefectOpenTestStatus != null) {
                ChangeTheStatusOfAllOpenTestsTo(quickCloseDefectOpenTestStatus);
            }

            // Inactivate runs last, after all the status and resolution changes have been
            // requested.
            Inactivate();
        }

        /// <summary>
        /// SetAttributeValue stores the resolution by its oid, because it converts entity values to
        /// oids.
        /// </summary>
        private void ChangeResolutionTo(DefectResolution resolution) {
            SetAttributeValue("ResolutionReason", resolution);
        }
    }
}
