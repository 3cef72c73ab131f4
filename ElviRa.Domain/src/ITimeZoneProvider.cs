/*
 * Gives implementers a single property returning the current TimeZoneInfo.
 */
using System;

namespace ElviRa.Domain
{
    public interface ITimeZoneProvider
    {
        TimeZoneInfo CurrentTimeZone { get;}
    }
}
