/*
 * RankingSpaces maps each asset type to its oid list, and Items lazily yields a RankingSpace per
 * entry that wraps the same list instance rather than a copy.
 */
using System.Collections;
using System.Collections.Generic;

namespace ElviRa.Web.Gadgets.Processors
{
	public class RankingSpaces : Dictionary<IAssetType, IList<Oid>>
	{
		public IEnumerable<IAssetType> AssetTypes { get { return Keys; } }

		public IEnumerable<RankingSpace> Items
		{
			get
			{
				foreach (KeyValuePair<IAssetType, IList<Oid>> pair in this)
				{
					yield return new RankingSpace(pair.Key, pair.Value);
				}
			}
		}
	}

	public class RankingSpace
	{
		public IAssetType AssetType;
		public IList<Oid> Oids;

		public RankingSpace(IAssetType assetType, IList<Oid> oids)
		{
			AssetType = assetType;
			Oids = oids;
		}
	}
}
