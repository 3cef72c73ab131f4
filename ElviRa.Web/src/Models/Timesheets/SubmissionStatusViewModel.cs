/*
 * Exposes a timesheet's submission state as the string from TimesheetState.ToString, computed on
 * each read. The details text is fixed when the object is built.
 */
namespace ElviRa.Web.Models.Timesheets
{
    public class SubmissionStatusViewModel : ISubmissionStatusViewModel
    {
        private readonly TimesheetState _timesheetState;

        public string state
        {
            get { return _timesheetState.ToString(); }
        }

        public string details { get; }

        public SubmissionStatusViewModel(TimesheetState timesheetState, string details)
        {
            _timesheetState = timesheetState;
            this.details = details;
        }
    }
}
