/*
 * Orders attribute definitions with Scope first, Team second and all others after. Ties are broken
 * by ordinal name comparison, so equal names compare as equal whatever their asset type.
 */
using System.Collections.Generic;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Gadgets
{
	public class KeepSomeAttributesFirst : IComparer<IAttributeDefinition>
	{
		public int GetApplicationOrder(IAttributeDefinition attribute) {
			if (attribute.Name == "Scope") return 0;
			if (attribute.Name == "Team") return 1;
			return 2;
		}

		public int Compare(IAttributeDefinition x, IAttributeDefinition y) {
			int appOrderComparison = GetApplicationOrder(x).CompareTo(GetApplicationOrder(y));
			if (appOrderComparison == 0)
				return x.Name.CompareOrdinal(y.Name);
			return appOrderComparison;
		}
	}
}
