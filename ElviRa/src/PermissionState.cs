namespace ElviRa
{
    /// <summary>
    /// State of a privilege for a particular member or role.
    /// </summary>
    public enum PermissionState : byte
    {
        /// <summary>
        /// No permission was specified -- default behavior.
        /// </summary>
        NotSet = 0,
        /// <summary>
        /// Clear permissions (role-only).
        /// </summary>
        ClearOverride = 1,
        /// <summary>
        /// Grant access.
        /// </summary>
        Grant = 2,
        /// <summary>
        /// Deny Access.
        /// </summary>
        Deny = 3
    }
}
