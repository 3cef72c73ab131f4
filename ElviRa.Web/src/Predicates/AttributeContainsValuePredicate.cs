/*
 * Checks a link between two argument assets. Whichever of the first two is of the configured
 * "AssetType" has its "AttributeDefinition" attribute read, and the test passes when that
 * attribute's values contain the other asset's Oid.
 */
using System;

namespace ElviRa.Web.Predicates 
{
	public class AttributeContainsValuePredicate : Predicate 
	{
		public override bool Evaluate(PredicateArguments args)
		{
			string assettypename = Config["AssetType"].Value;
			string attribname = Config["AttributeDefinition"].Value;

			IAssetType basetype = Meta.GetAssetType(assettypename);

			Asset asset = null;
			Asset baseasset = null;
			// Requires at least two entries in args.Assets. If the first entry is not of the base
			// type, the two roles are swapped.
			if(((Asset) args.Assets[0]).AssetType.Is(basetype)) 
			{
				asset = (Asset) args.Assets[0];
				baseasset = (Asset) args.Assets[1];
			} 
			else 
			{
				asset = (Asset) args.Assets[1];
				baseasset = (Asset) args.Assets[0];
			}

			IAttributeDefinition attrdef = Meta.GetAttributeDefinition(attribname);
			IAttribute attrib = asset.GetAttribute(attrdef);
			if(attrib == null) 
			{
				throw new Exception("Asset does not contain attribute for '" + attrdef.Token + "'");
			}

			if(attrib.Values.Contains(baseasset.Oid)) 
			{
				return true;
			}

			return false;
		}
	} // end of public class AttributeContainsValuePredicate : Predicate
} // end of namespace ElviRa.Web.Predicates
