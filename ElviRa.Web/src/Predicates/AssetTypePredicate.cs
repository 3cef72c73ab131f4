/*
 * Matches the argument asset against the single asset type named in "AssetType". The test uses
 * reference equality, so a derived type does not match.
 */
namespace ElviRa.Web.Predicates
{
	public class AssetTypePredicate : Predicate
	{
		private IAssetType _assettype;
		private IAssetType AssetType
		{
			get
			{
				if(_assettype == null)
				{
					_assettype = Global.MetaModel.GetAssetType(Config["AssetType"].Value);
				}
				return _assettype;
			}
		}

		public override bool Evaluate(PredicateArguments args)
		{
			if(args == null || args.Asset == null)
			{
				return false;
			}
			return args.Asset.AssetType == AssetType;
		}

		/// <summary>
		/// With no asset to inspect, this form returns false.
		/// </summary>
		public override bool Evaluate()
		{
			return false;
		}
	}
}
