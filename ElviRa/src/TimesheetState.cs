using System;

namespace ElviRa
{
    /// <summary>
    /// Defines the state enumeration for timesheet asset types.
    /// </summary>
    [Flags]
    public enum TimesheetState : byte
    {
        Submitted = 0x40,
        Unsubmitted = 0xff,
        Approved = 0x80
    }
}
