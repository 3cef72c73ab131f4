/*
 * Rollup progress bits; NotStarted is zero, so HasFlag(NotStarted) is always true.
 */
using System;

namespace ElviRa
{
    [Flags]
    public enum RollupState : byte
    {
        NotStarted = 0x00,
        InProgress = 0x40,
        Completed =  0x80
    }
}
