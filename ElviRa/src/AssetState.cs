namespace ElviRa {
    /// <summary>
    /// ElviRa specific states
    /// </summary>
    public enum AssetState : byte {
        /// <summary>Future</summary>
		Future        = 0, //A bit important, so let's do this explicitly
        /// <summary>Proposed (the value is assumed: a free value between Future and Active)</summary>
		Proposed      = 32,
        /// <summary>Active</summary>
		Active        = 64,
        /// <summary>Closed</summary>
		Closed        = 128, // A.k.a. Retired
        /// <summary>Dead</summary>
		Dead          = 192, // A.k.a. Removed
        /// <summary>OldBrokenDownStory</summary>
		OldBrokenDownStory = 208,
        /// <summary>Template (the same value as WorkitemState.Template)</summary>
		Template      = 200,
        /// <summary>Undefined; sorts beyond Closed, as AssetIsInactive needs</summary>
		Undefined     = 253,
        /// <summary>Deprecated</summary>
		Deprecated    = 254,
        /// <summary>Deleted</summary>
		Deleted        = 255,
    }
}
