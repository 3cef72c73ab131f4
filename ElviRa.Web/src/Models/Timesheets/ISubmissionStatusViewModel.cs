/*
 * Timesheet submission state and its details as two read-only strings.
 */
namespace ElviRa.Web.Models.Timesheets {
    public interface ISubmissionStatusViewModel {
        string state { get; }
        string details { get; }
    }
}
