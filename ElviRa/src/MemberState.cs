using System;

namespace ElviRa
{
    /// <summary>
    /// Defines the state enumeration for the member asset type.
    /// </summary>
    [Flags]
    public enum MemberState : byte
    {
        /// <summary>
        /// Collaborator 0xD1 includes both the 0x40 and 0x80 bits, so HasFlag(Active) and
        /// HasFlag(Inactive) are both true for it; test it with equality.
        /// </summary>
        Active = 0x40,
        Inactive = 0x80,
        Collaborator = 0xD1
    }
}
