/*
 * Describes one timesheet transition by its from and to timesheet states, from and to asset
 * states, a tag, and whether it is supported.
 */
using ElviRa.Domain.Enumerations;

namespace ElviRa.Domain.Transitions
{
    public interface ITimesheetTransition
    {
        TimesheetState From { get; }
        TimesheetState To { get; }
        string Tag { get; }
        AssetState ToAssetState { get; }
        AssetState FromAssetState { get; }
        bool IsSupported { get; }
    }
}
