/*
 * Maps internal asset type tokens to the asset names used by the web layer. AssetName and both
 * AssetNameFrom overloads end in the string switch, which renames five tokens and returns every
 * other token unchanged. GetDomainAssetName reads an asset's AssetState, treating a missing value
 * as Active. For Story, Defect, Epic and Request it then adds a Template suffix to assets in
 * template state. The explicit interface members only forward to the static methods, so code that
 * holds no instance can call those directly.
 */
namespace ElviRa.Web.DomainServices
{
	public class AssetNamingService : IAssetNamingService
	{
		public string AssetName(IAssetType assetType)
		{
			return AssetNameFrom(assetType.Token);
		}

		string IAssetNamingService.AssetNameFrom(Oid oid)
		{
			return AssetNameFrom(oid);
		}

		string IAssetNamingService.GetDomainAssetName(Asset asset)
		{
			return GetDomainAssetName(asset);
		}

		public static string AssetNameFrom(Oid oid)
		{
			return AssetNameFrom(oid.AssetType.Token);
		}

		/// <summary>
		/// Example: "Timebox" gives "Iteration", while a token with no case, such as "Story", is
		/// returned as it stands.
		/// </summary>
		public static string AssetNameFrom(string assetTypeToken)
		{
			switch (assetTypeToken)
			{
				case "Scope":
					return "Project";
				case "Timebox":
					return "Iteration";
				case "ScopeLabel":
					return "Program";
				case "MemberLabel":
					return "MemberGroup";
				case "Scheme":
					return "Field";
				default:
					return assetTypeToken;
			}
		}

		public static string GetDomainAssetName(Asset asset)
		{
			object value;
			// An asset with no AssetState attribute value is named as if it were Active, so it
			// gets the plain, unsuffixed name.
			var assetState = asset.TryGetAttributeValue("AssetState", out value) ? (AssetState)value : AssetState.Active;

			return GetDomainAssetName(asset.AssetType, assetState);
		}

		/// <summary>
		/// Only Template state changes the name; any other state falls to the inner default, which
		/// returns the token itself. Example: a Defect in Template state gives "DefectTemplate".
		/// The AssetNameFrom renames are not applied here, so "Scope" stays "Scope".
		/// </summary>
		public static string GetDomainAssetName(IAssetType assetType, AssetState assetState)
		{
			var assetTypeToken = assetType.Token;

			switch (assetTypeToken)
			{
				case "Story":
					{
						switch (assetState)
						{
							case AssetState.Active: return "Story";
							case AssetState.Template: return "StoryTemplate";
							default: return assetTypeToken;
						}
					}
				case "Defect":
					{
						switch (assetState)
						{
							case AssetState.Active: return "Defect";
							case AssetState.Template: return "DefectTemplate";
							default: return assetTypeToken;
						}
					}
				case "Epic":
					{
						switch (assetState)
						{
							case AssetState.Active: return "Epic";
							case AssetState.Template: return "EpicTemplate";
							default: return assetTypeToken;
						}
					}
				case "Request":
					{
						switch (assetState)
						{
							case AssetState.Active: return "Request";
							case AssetState.Template: return "RequestTemplate";
							default: return assetTypeToken;
						}
					}

				default:
					return assetTypeToken;
			}
		}
	}
}
