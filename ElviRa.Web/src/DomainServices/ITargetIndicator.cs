/*
 * Places a target marker: a position string and its numeric value.
 */
namespace ElviRa.Web.DomainServices {
    public interface ITargetIndicator {
        string Position { get; }
        double TargetValue { get; }
    }
}
