/*
 * Input for the timesheet workitem builder, holding the token that Build parses.
 */
namespace ElviRa.Web.ModelBuilders.Timesheets
{
    public class AddAssetToTimesheetCriteria
    {
        public string OidToken { get; set; }
    }
}
