using System;

namespace ElviRa
{
    /// <summary>
    /// Defines the state enumeration for the scope asset type.
    /// </summary>
    [Flags]
    public enum ScopeState : byte
    {
        Active = 0x40,
        Inactive = 0x80
    }
}
