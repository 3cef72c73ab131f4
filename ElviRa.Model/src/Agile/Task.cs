/*
 * Task workitem with quick signup, quick close and status changes. Each quick action chooses a
 * TaskStatus from configuration, or from the team's transition token when the task's team has a
 * process. It applies that status when non-null, then adds the owner or inactivates. All status
 * writes go through the Status setter, which accepts only statuses offered by the scope's scheme
 * or by the team.
 */
using System.Linq;
using ElviRa.Models.Configuration;
using ElviRa.ServiceLocator;

namespace ElviRa.Agile
{
    public class Task : Workitem, ISupportsQuickSignup, ISupportsQuickClose<QuickCloseTaskConfiguration>, IHasStatus<TaskStatus>
    {
        /// <summary>
        /// Write-only; no getter is declared here.
        /// </summary>
        public TaskStatus Status
        {
            set
            {
                var allScopeSchemeTaskStatuses = GetAssociated<TaskStatus>("Scope.Scheme.SelectedValues");
                var allTeamSchemeTaskStatuses = GetAssociated<TaskStatus>("Team.SelectedValues");
                // A status in neither list is ignored without error, so ChangeStatusTo and the
                // quick actions can leave the status unchanged.
                if (allScopeSchemeTaskStatuses.Contains(value) || allTeamSchemeTaskStatuses.Contains(value))
                    SetAttributeValue("Status", value);
            }    
        }

        public void QuickSignup(IModelConfiguration modelConfiguration, Member member)
        {
            var teamProcessQuery = Locator.Resolve<ElviRa.Agile.Queries.TeamProcessQuery>();
            var model = Locator.Resolve<ElviRa.Model.IRepository>();
                
            TaskStatus taskStatus;
            if (!teamProcessQuery.WorkitemTeamHasProcess(ToOid()))
                taskStatus = modelConfiguration.QuickActions.QuickSignupTask.TaskStatus.Value;
            else
            {
                var transitions = teamProcessQuery.TeamTransitions(ToOid(), new []{ "signUpTask" });
                // An unset transition yields a null token, and the null check below then skips the
                // status change.
                taskStatus = model.Find<TaskStatus>(transitions["signUpTask"]);
            }

            if (taskStatus != null)
                ChangeStatusTo(taskStatus);

            AddOwner(member);
        }

        public void QuickClose(QuickCloseTaskConfiguration configuration)
        {
            var teamProcessQuery = Locator.Resolve<ElviRa.Agile.Queries.TeamProcessQuery>();
            var model = Locator.Resolve<ElviRa.Model.IRepository>();

            TaskStatus taskStatus;
            if (!teamProcessQuery.WorkitemTeamHasProcess(ToOid()))
                taskStatus = configuration.TaskStatus.Value;
            else
            {
                var transitions = teamProcessQuery.TeamTransitions(ToOid(), new[] { "quickCloseTask" });
                taskStatus = model.Find<TaskStatus>(transitions["quickCloseTask"]);
            }

            if (taskStatus != null)
                ChangeStatusTo(taskStatus);

            // Inactivation happens even if the status was skipped or rejected by the setter.
            Inactivate();
        }

        public void ChangeStatusTo(TaskStatus status)
        {
            Status = status;
        }
    }
}
