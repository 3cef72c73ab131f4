/*
 * Searches open items that match a query, caps results at maxHits, and returns types chosen by the
 * caller.
 */
using System.Collections.Generic;

namespace ElviRa.Web.DomainServices {
	public interface IMentionSearchService {
		IEnumerable<T> FindOpen<T>(string q, int maxHits) where T : new();
        IEnumerable<T> FindOpenBaseAsset<T>( string q, int maxHits ) where T : new();
	}
}
