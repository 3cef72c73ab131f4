/*
 * Stores per-member tour settings in the personal config repository under the "tours" type, keyed
 * by the member in the current context. Each tour and key pair is flattened into one string key.
 * RetrieveAllKeys returns every stored entry for that member as a dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.DocumentStorage;
using ElviRa.Web.Config;

namespace ElviRa.Web.DomainServices {
    public class TourConfigRepositoryService : ITourConfigRepositoryService {
        private readonly IConfigRepository _configs;

        private readonly IContextManager _contextManager;

        private const string ConfigType = "tours";

        public TourConfigRepositoryService(IConfigRepository configs, IContextManager contextManager) {
            _configs = configs;
            _contextManager = contextManager;
        }

        public string RetrieveKey(string tour, string key) {
            // The member context key is cast to int because the repository takes an int member id.
            return _configs.RetrievePersonal<string>((int)_contextManager.MemberContext.Key, ConfigType, 
                Serialize(tour, key));
        }

        public IDictionary<string, string> RetrieveAllKeys() {
            return _configs.RetrievePersonal<string>((int)_contextManager.MemberContext.Key, ConfigType).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        public void StoreKey(string tour, string key, string value) {
            _configs.StorePersonal((int)_contextManager.MemberContext.Key, ConfigType,
                Serialize(tour, key), value);
        }

        public void DeleteKey(string tour, string key) {
            _configs.DeletePersonal((int)_contextManager.MemberContext.Key, ConfigType,
                Serialize(tour, key));
        }

        /// <summary>
        /// Joins with a hyphen, so tour "intro" and key "step" become "intro-step". Different pairs
        /// can produce the same key, as "a-b" with "c" and "a" with "b-c" both give "a-b-c".
        /// </summary>
        private static string Serialize(string tour, string key) {
            return tour + "-" + key;
        }
    }
}
