namespace ElviRa.Model {
    /// <summary>
    /// Stored AssetState values of members, grants and applications.
    /// </summary>
    public enum AssetStates : byte {
        Active = AssetState.Active,
        Revoked = GrantState.Revoked,
        Collaborator = MemberState.Collaborator,
        Deleted = AssetState.Deleted
    }
}
