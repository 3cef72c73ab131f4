/*
 * Adds status changes and the open child tasks and tests to work items. Initialize runs when
 * Entity is first initialized and loads both child collections once. The quick-close helpers later
 * set the status of each item in those stored collections.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.Agile {
    public class PrimaryWorkitem : Workitem, IHasStatus<StoryStatus> {
        public IEnumerable<Task> OpenTasks { get; private set; }
        public IEnumerable<Test> OpenTests { get; private set; }
        protected override void Initialize() {
            OpenTasks = GetAssociated<Task>("Children:Task[AssetState!='Closed']");
            OpenTests = GetAssociated<Test>("Children:Test[AssetState!='Closed']");
        }

        public void ChangeStatusTo(StoryStatus status) {
            // A status is accepted if it appears among the scope scheme's values or among the
            // team's values; otherwise the call does nothing.
            var allowedScopedStatuses = GetAssociated<StoryStatus>("Scope.Scheme.SelectedValues");
            var allowedTeamStatuses = GetAssociated<StoryStatus>("Team.SelectedValues");
            if(allowedScopedStatuses.Contains(status) || allowedTeamStatuses.Contains(status)) {
                SetAttributeValue("Status", status);
            }
        }

        protected void ChangeTheStatusOfAllOpenTasksTo(TaskStatus quickCloseTaskStatus) {
            OpenTasks.ForEach(task => task.Status = quickCloseTaskStatus);
        }

        protected void ChangeTheStatusOfAllOpenTestsTo(TestStatus quickCloseTestStatus) {
            OpenTests.ForEach(test => test.Status = quickCloseTestStatus);
        }
    }
}
