/*
 * Groups Rank values by asset type in insertion order; TryGetRank returns a rank just before the
 * first entry for Top or just after the last entry for Bottom, and false for a missing type or any
 * other position.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Gadgets.Processors
{
	public class RankList : Dictionary<IAssetType, List<Rank>>
	{
		public bool TryGetRank(IAssetType assetType, RankPosition rankPosition, out Rank targetRank)
		{
			List<Rank> list;
			if (TryGetValue(assetType, out list))
			{
				switch (rankPosition)
				{
					case RankPosition.Top:
						targetRank = list.First().Before;
						return true;
					case RankPosition.Bottom:
						targetRank = list.Last().After;
						return true;
				}
			}

			targetRank = null;
			return false;
		}

		public List<Rank> GetOrCreateListFor(IAssetType assetType)
		{
			List<Rank> list;
			if (!TryGetValue(assetType, out list))
			{
				// Stores the new list in the dictionary so later Adds for the same type append to
				// it.
				list = this[assetType] = new List<Rank>();
			}

			return list;
		}

		public void Add(IAssetType type, Rank value)
		{
			List<Rank> list = GetOrCreateListFor(type);
			list.Add(value);
		}
	}
}
