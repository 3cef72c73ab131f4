using System;

namespace ElviRa
{
    /// <summary>
    /// Defines the state enumeration for the strategic theme asset type.
    /// </summary>
    [Flags]
    public enum StrategicThemeState : byte
    {
        Active = 0x40,
        Inactive = 0x80
    }
}
