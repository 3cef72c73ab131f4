/*
 * Gives the local current time and converts dates between local time and UTC.
 */
using System;

namespace ElviRa
{
    public interface ITimeProvider
    {
        DateTime LocalNow { get; }
        DateTime ToLocal(DateTime maybeUtc);
        DateTime ToUtc(DateTime inputDate);
    }
}
