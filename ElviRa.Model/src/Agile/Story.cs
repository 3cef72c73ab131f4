/*
 * Quick actions for stories. Each action first asks TeamProcessQuery whether the story's team has
 * its own process. If not, statuses come from the passed configuration; if so, they come from the
 * team's transition tokens, looked up through the repository. Each status that resolves to
 * non-null is applied, and then the inactivate or add-owner step runs regardless.
 */
using System.Collections.Generic;
using ElviRa.Models.Configuration;
using ElviRa.ServiceLocator;

namespace ElviRa.Agile
{
    public class Story : PrimaryWorkitem, ISupportsQuickSignup, ISupportsQuickClose<QuickCloseStoryConfiguration>
    {
        public void QuickClose(QuickCloseStoryConfiguration configuration)
        {
            var teamProcessQuery = Locator.Resolve<ElviRa.Agile.Queries.TeamProcessQuery>();
            var model = Locator.Resolve<ElviRa.Model.IRepository>();

            StoryStatus storyStatus;
            TaskStatus taskStatus;
            TestStatus testStatus;
            // Without a team process, all three statuses come straight from the configuration
            // leaves.
            if (!teamProcessQuery.WorkitemTeamHasProcess(ToOid()))
            {
                storyStatus = configuration.StoryStatus.Value;
                taskStatus = configuration.TaskStatus.Value;
                testStatus = configuration.TestStatus.Value;
            }
            else
            {
                // TeamTransitions returns every requested token as a key, so these indexers find
                // each one. An unset transition arrives as a null token.
                var tokens = new List<string> { "quickCloseStory", "quickCloseStoryOpenTask", "quickCloseStoryOpenTest" };
                var transitions = teamProcessQuery.TeamTransitions(ToOid(), tokens);
                storyStatus = model.Find<StoryStatus>(transitions["quickCloseStory"]);
                taskStatus = model.Find<TaskStatus>(transitions["quickCloseStoryOpenTask"]);
                testStatus = model.Find<TestStatus>(transitions["quickCloseStoryOpenTest"]);
            }
                
            // A null status skips that change, so an unset transition leaves the story, its open
            // tasks or its open tests as they are.
            if (storyStatus != null)
                ChangeStatusTo(storyStatus);
                
            if (taskStatus != null)
                ChangeTheStatusOfAllOpenTasksTo(taskStatus);

            if (testStatus != null)
                ChangeTheStatusOfAllOpenTestsTo(testStatus);

            // Runs after the status changes, whether or not any status was applied.
            Inactivate();
        }

        public void QuickSignup(IModelConfiguration modelConfiguration, Member member)
        {
            var teamProcessQuery = Locator.Resolve<ElviRa.Agile.Queries.TeamProcessQuery>();
            var model = Locator.Resolve<ElviRa.Model.IRepository>();

            StoryStatus storyStatus;
            if (!teamProcessQuery.WorkitemTeamHasProcess(ToOid()))
                storyStatus = modelConfiguration.QuickActions.QuickSignupStory.StoryStatus.Value;
            else
            {
                var transitions = teamProcessQuery.TeamTransitions(ToOid(), new[] { "signUpStory" });
                storyStatus = model.Find<StoryStatus>(transitions["signUpStory"]);
            }

            if (storyStatus != null)
                ChangeStatusTo(storyStatus);
                
            // The owner is added even when no status change was made.
            AddOwner(member);
        }
    }
}
