/*
 * Teams use the CanUpdateAndNotClosed deletable rule without changes.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.Calculations
{
    public class TeamIsDeletable : CanUpdateAndNotClosed
    {
    }
}
