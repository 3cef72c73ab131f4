namespace ElviRa
{
    /// <summary>
    /// Defines the enumeration for the state on a Retrospective asset.
    /// </summary>
    [System.Flags]
    public enum RetrospectiveState : byte
    {
        /// <summary>
        /// Active
        /// </summary>
        Active = 0x40,

        /// <summary>
        /// Inactive
        /// </summary>
        Inactive = 0x80
    }
}
