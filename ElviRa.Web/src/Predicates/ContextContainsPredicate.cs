/*
 * Returns true when any Oid gathered from the source's bubbled context has an asset type that Is
 * the configured "AssetType"; an empty context yields false.
 */
namespace ElviRa.Web.Predicates
{
	public class ContextContainsPredicate : Predicate
	{
		public override bool Evaluate(PredicateArguments args)
		{
			string assetType = Config["AssetType"].Value;
			var assetTypeExpected = Meta.GetAssetType(assetType);
			var context = new System.Collections.Generic.List<Oid>();
			args.Source.BubbleContext(context);
			
			foreach (Oid term in context)
			{
				if (term.AssetType.Is(assetTypeExpected))
					return true;
			}
			return false;
		}
	}

}
