/*
 * Keeps one StableKeyManager per category for the whole process. It creates the manager on the
 * first request and returns the same instance afterwards.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Util
{
	/// <summary>
	/// Summary description for StableKeyManagerFarm.
	/// </summary>
	public class StableKeyManagerFarm
	{
        private static StableKeyManagerFarm _instance = new StableKeyManagerFarm();
        private static Dictionary<string,IStableKeyMap> _cache = new Dictionary<string,IStableKeyMap>();
        private static object _lock = new object();

        public static StableKeyManagerFarm GetInstance()
        {
           return _instance;
        }

        public static IStableKeyMap _GetMap(string category)
        {
           return InternalGetMap(category);
        }

        private static IStableKeyMap InternalGetMap(string category)
        {
           IStableKeyMap skm;
           // Lookup and insertion share one lock, so concurrent first requests for a category get
           // a single instance and no two threads write the Dictionary at once. Keys compare by
           // the default ordinal, case-sensitive string comparison.
           lock(_lock)
           {
              if(!_cache.TryGetValue(category, out skm)) 
              {
                  skm = (_cache[category] = new StableKeyManager(category));
              }
           }
           return skm;
        }
    }
}
