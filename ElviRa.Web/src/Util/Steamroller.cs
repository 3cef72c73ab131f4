/*
 * Rewrites an attribute selection against a query asset type. Each attribute is kept in the form
 * that applies to that type, and attributes unrelated to the type are dropped, as are duplicates.
 */
using System;
using ElviRa.Utility.Extensions;
using ElviRa;

namespace ElviRa.Web.Util
{
	/// <summary>
	/// Summary description for Steamroller.
	/// </summary>
	public class Steamroller 
	{
		public static AttributeSelection FlattenSelection(IAssetType querytype, AttributeSelection orig) {
			AttributeSelection newselection = new AttributeSelection();
			foreach(IAttributeDefinition attributedef in orig)
			{
				IAttributeDefinition subsdef = null;
				// When the attribute's type Is the query type, the attribute is kept if the types
				// are equal or it has no Base. It is replaced by Base when Base's type Is the
				// query type, and otherwise looked up by name. The reverse relation also looks up
				// by name, and unrelated types give null.
				if(attributedef.AssetType.Is(querytype))
				{
					if(attributedef.AssetType == querytype || attributedef.Base == null)
						subsdef = attributedef;
					else if(attributedef.Base.AssetType.Is(querytype))
						subsdef = attributedef.Base;
					else 
						subsdef = (IAttributeDefinition)((INameResolver)querytype)[attributedef.Name];
				}
				else if(querytype.Is(attributedef.AssetType))
					subsdef = (IAttributeDefinition)((INameResolver)querytype)[attributedef.Name];
 
				// Skipping duplicates keeps the first occurrence in order.
				if(subsdef != null && !newselection.Contains(subsdef))
					newselection.Add(subsdef);
			}
			return newselection;
		}
	}
}
