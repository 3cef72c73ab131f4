/*
 * Time marker with a position, a caption, days left and total days.
 */
namespace ElviRa.Web.DomainServices {
    public interface ITimeIndicator {
        string Position { get; }
        int DaysLeft { get; }
        string Caption { get; }
        int TotalDays { get; }
    }
}
