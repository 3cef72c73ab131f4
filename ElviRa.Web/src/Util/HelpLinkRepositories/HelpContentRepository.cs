/*
 * Wraps a supplied string dictionary as a help-content lookup. FindLink indexes the dictionary
 * directly, so callers check ContainsKey first.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Util.HelpLinkRepositories
{
	public class HelpContentRepository : IHelpContentRepository
	{
		private readonly IDictionary<string, string> _data;

		public HelpContentRepository(IDictionary<string,string> data)
		{
			_data = data;
		}

		public string FindLink(string key)
		{
			return _data[key];
		}

		public bool ContainsKey(string key)
		{
			return _data.ContainsKey(key);
		}
	}
}
