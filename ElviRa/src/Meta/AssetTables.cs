namespace ElviRa.Meta
{
	/// <summary>
	/// Names of the asset tables and views that hand-written statements join.
	/// </summary>
	public static class AssetTables
	{
		public const string Asset_Now = "Asset_Now";
		public const string BaseAsset_Now = "BaseAsset_Now";
		public const string AssetType_Now = "AssetType_Now";
		public const string Member_Now = "Member_Now";
		public const string Role_Now = "Role_Now";
		public const string EffectiveAcl = "EffectiveACL";
	}
}
