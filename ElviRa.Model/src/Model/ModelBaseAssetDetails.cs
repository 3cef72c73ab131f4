namespace ElviRa.Model {
    /// <summary>
    /// Names of the attributes every asset type carries.
    /// </summary>
    public static class ModelBaseAssetDetails {
        public const string AssetStateAttribute = "AssetState";

        /// <summary>
        /// Also the key column of the Member_Now and Role_Now tables.
        /// </summary>
        public const string AssetIDAttribute = "ID";
    }
}
