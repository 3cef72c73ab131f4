/*
 * Maps index strings to short keys kept per category under the current user's StableKeys profile
 * node; a missing key is computed by Unique.Increment from the counter value stored on that node,
 * with bounds 'a' and 'z', and written both to the counter and to the index.
 */
using ElviRa.Profile;

namespace ElviRa.Web.Util
{
	using System;
	using ElviRa.Web.Config.Profile;

	public class StableKeyManager : IStableKeyMap
	{
		public readonly string Category;
		public StableKeyManager(string category) 
		{
			Category = category;
		}

		private static object _lock = new object();

		public string this[string index]
		{
			get
			{
				var keys = Global.CurrentUserProfile["StableKeys"];
				var catprofile = keys[Category];
				var keyprofile = catprofile[CleanIndex(index)];
				var key = keyprofile.Value;
				if (key == null)
				{
					lock (_lock)
					{
						keyprofile.Value = key = keys.Value = System.Text.Unique.Increment(keys.Value, 'a', 'z');
					}
				}
				return key;
			}
		}

		private string CleanIndex(string index)
		{
			return index.Replace('/', '_');
		}
	}
}
