using System;

namespace ElviRa
{
    /// <summary>
    /// Defines the state enumeration for the regression test asset type.
    /// </summary>
    [Flags]
    public enum RegressionTestState : byte
    {
        Active = 0x40,
        Inactive = 0x80
    }
}
