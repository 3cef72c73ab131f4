/*
 * Asks the timesheet service whether the logged-in user is a timesheet manager.
 * HasTimesheetManagerPredicateController asks instead whether the user has one.
 */
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class IsTimesheetManagerPredicateController : IPredicateController
    {
        private readonly ITimesheetService _timesheetService;

        public IsTimesheetManagerPredicateController(ITimesheetService timesheetService)
        {
            _timesheetService = timesheetService;
        }

        public bool Evaluate()
        {
            return _timesheetService.IsManager(Security.LoggedInUser);
        }

    }
}
