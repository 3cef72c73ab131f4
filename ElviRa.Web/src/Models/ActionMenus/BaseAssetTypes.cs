namespace ElviRa.Web.Models.ActionMenus {
    /// <summary>
    /// Tokens of the base asset types the multi-field update actions work on; MultiFieldUpdateDialog
    /// takes one of them as workitemType.
    /// </summary>
    public static class BaseAssetTypes {
        public const string Epic = "Epic";
        public const string PrimaryWorkitem = "PrimaryWorkitem";
    }
}
