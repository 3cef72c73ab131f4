/*
 * A test work item that picks a target status, applies it through the filtered Status setter, and
 * then adds an owner on sign-up or inactivates on close. Sign-up and close resolve the status the
 * same way, differing only in the transition key and the configuration used. Writes are not saved
 * at once; the chosen status is queued on the repository's unit of work.
 */
using ElviRa.Model;
using ElviRa.Models.Configuration;
using ElviRa.Agile.Queries;
using ElviRa.ServiceLocator;
using System.Linq;

namespace ElviRa.Agile {
    /// <summary>
    /// Quick sign-up and close follow the team process when there is one, and the global
    /// configuration otherwise.
    /// </summary>
    public class Test : Workitem, ISupportsQuickSignup, ISupportsQuickClose<QuickCloseTestConfiguration>, IHasStatus<TestStatus> {
        /// <summary>
        /// The owner is added even when no status was resolved or the status was rejected.
        /// </summary>
        public void QuickSignup(IModelConfiguration modelConfiguration, Member member) {
            var query = Locator.Resolve<TeamProcessQuery>();
            var repository = Locator.Resolve<IRepository>();

            TestStatus signedUpStatus;
            if(!query.WorkitemTeamHasProcess(ToOid())) {
                signedUpStatus = modelConfiguration.QuickActions.QuickSignupTest.TestStatus.Value;
            } else {
                var transitionKeys = new System.Collections.Generic.List<string>
                {
                    "signUpTest"
                };
                var teamTransitions = query.TeamTransitions(ToOid(), transitionKeys);
                // Repository.Find returns null for a null or empty token, so a team with no
                // transition for this key falls through to the null check below.
                signedUpStatus = repository.Find<TestStatus>(teamTransitions["signUpTest"]);
            }

            if(signedUpStatus != null) {
                ChangeStatusTo(signedUpStatus);
            }

            AddOwner(member);
        }

        /// <summary>
        /// Write-only. Values not allowed by the scope scheme or the team are ignored.
        /// </summary>
        public TestStatus Status {
            set {
                // Contains on these collections compares oids against the retrieved assets, so any
                // instance with the same oid matches.
                var allowedScopedStatuses = GetAssociated<TestStatus>("Scope.Scheme.SelectedValues");
                var allowedTeamStatuses = GetAssociated<TestStatus>("Team.SelectedValues");
                if(allowedScopedStatuses.Contains(value) || allowedTeamStatuses.Contains(value)) {
                    // A status entity is stored as its Oid and queued on the unit of work, which
                    // throws if the repository was built without one.
                    SetAttributeValue("Status", value);
                }
            }
        }

        public void ChangeStatusTo(TestStatus status) {
            // Going through the setter means a status outside both allowed lists is dropped
            // without error.
            Status = status;
        }

        public void QuickClose(QuickCloseTestConfiguration configuration) {
            var query = Locator.Resolve<TeamProcessQuery>();
            var repository = Locator.Resolve<IRepository>();

            TestStatus quickCloseTestStatus;
            if(!query.WorkitemTeamHasProcess(ToOid())) {
                quickCloseTestStatus = configuration.TestStatus.Value;
            } else {
                var transitionKeys = new System.Collections.Generic.List<string>
                {
                    "quickCloseTest"
                };
                var teamTransitions = query.TeamTransitions(ToOid(), transitionKeys);
                quickCloseTestStatus = repository.Find<TestStatus>(teamTransitions["quickCloseTest"]);
            }

            // With no status resolved, the test is still inactivated.
            if(quickCloseTestStatus != null) {
                ChangeStatusTo(quickCloseTestStatus);
            }

            Inactivate();
        }
    }
}
