/*
 * Asks the timesheet service whether the currently logged-in user has a timesheet manager. The
 * service is supplied through the constructor rather than a property setter.
 */
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class HasTimesheetManagerPredicateController : IPredicateController
    {
        private readonly ITimesheetService _timesheetService;
        public HasTimesheetManagerPredicateController(ITimesheetService timesheetService)
        {
            _timesheetService = timesheetService;
        }

        public bool Evaluate()
        {
            return _timesheetService.HasManager(Security.LoggedInUser);
        }

    }
}
