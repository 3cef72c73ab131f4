using System;

namespace ElviRa
{
    /// <summary>
    /// Defines the state enumeration for issue asset types.
    /// </summary>
    [Flags]
    public enum IssueState : byte
    {
        Active = 0x40,
        Inactive = 0x80
    }
}
