namespace ElviRa {
    public enum GrantState : byte {
        /// <summary>
        /// Values reuse AssetState bytes, so a value casts directly between the two enums.
        /// </summary>
        Active = (byte)AssetState.Active,
        /// <summary>Revoked</summary>
        Revoked = (byte)AssetState.Closed // A.k.a. Deleted
    }
}
