namespace ElviRa {
    /// <summary>
    /// Values reuse AssetState bytes, so a value casts directly between the two enums.
    /// </summary>
    public enum EpicState : byte {
       /// <summary>
       /// Active
       /// </summary>
		Active = AssetState.Active,
       /// <summary>
       /// Inactive
       /// </summary>
		Inactive = AssetState.Closed
    }
}
