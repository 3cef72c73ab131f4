namespace ElviRa.Model {
    /// <summary>
    /// Stored AssetState values of members, grants and applications.
    /// </summary>
    public enum AssetStates : byte {
        Active = (byte)AssetState.Active,
        Revoked = (byte)GrantState.Revoked,
        Collaborator = (byte)MemberState.Collaborator,
        Deleted = (byte)AssetState.Deleted
    }
}
