/*
 * Key-value store scoped by tour name: retrieve, store or delete one key, or retrieve all of them.
 */
using System.Collections.Generic;

namespace ElviRa.Web.DomainServices {
	public interface ITourConfigRepositoryService {
		string RetrieveKey(string tour, string key);

		IDictionary<string, string> RetrieveAllKeys();

		void StoreKey(string tour, string key, string value);

		void DeleteKey(string tour, string key);
	}
}
