using System;

namespace ElviRa
{
    /// <summary>
    /// Defines the state enumeration for request asset type.
    /// </summary>
    [Flags]
    public enum RequestState : byte
    {
        Active = 0x40,
        Inactive = 0x80
    }
}
