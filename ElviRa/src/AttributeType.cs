namespace ElviRa {
    /// <summary>
    /// Attribute Type
    /// </summary>
    public enum AttributeType {
        /// <summary>Boolean</summary>
		Boolean = 0x00,
        /// <summary>Numeric</summary>
		Numeric = 0x01,
        /// <summary>Date</summary>
		Date = 0x02,
        /// <summary>Duration</summary>
		Duration = 0x03,
        /// <summary>Text</summary>
		Text = 0x04,
        /// <summary>LongText</summary>
		LongText = 0x05,
        /// <summary>Relation</summary>
		Relation = 0x06,
        /// <summary>Rank</summary>
		Rank = 0x07,
        /// <summary>AssetType</summary>
		AssetType = 0x08,
        /// <summary>Opaque</summary>
		Opaque = 0x09,
        /// <summary>State</summary>
		State = 0x0A,
        /// <summary>Password</summary>
		Password = 0x0B,
        /// <summary>Blob</summary>
		Blob = 0x0C,
        /// <summary>LocalizerTag</summary>
		LocalizerTag = 0x0D,
        /// <summary>LongInt</summary>
		LongInt = 0x0E,
        /// <summary>Guid</summary>
		Guid = 0x0F
	}
}
