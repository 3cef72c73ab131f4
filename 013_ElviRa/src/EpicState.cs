namespace ElviRa {
    /// <summary>
    /// Values reuse AssetState bytes, so a value casts directly between the two enums.
    /// </summary>
    public enum EpicState : byte {
       /// <summary>
       /// Active
       /// </summary>
		Active = (byte)AssetState.Active,
       /// <summary>
       /// Inactive
       /// </summary>
		Inactive = (byte)AssetState.Closed
    }
}
