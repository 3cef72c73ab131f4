using System;

namespace ElviRa
{
    /// <summary>
    /// Defines the state enumeration for reference asset types.
    /// </summary>
    [Flags]
    public enum ListState : byte
    {
        Active = 0x40,
        Inactive = 0x80
    }
}
