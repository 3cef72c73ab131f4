/*
 * Resolves a help key to a content id from a repository. It falls back to a fixed default id for
 * null, empty or whitespace keys and for keys the repository lacks.
 */
using System;
using ElviRa.Web.Util.HelpLinkRepositories;

namespace ElviRa.Web.Util.HelpLinkResolvers
{
	public class HelpContentRepositoryStrategy : IHelpContentResolver
	{
		private readonly IHelpContentRepository _contentIds;
		private readonly string	_defaultContentId;

		public HelpContentRepositoryStrategy(IHelpContentRepository contentIds, string defaultContentId)
		{
			_contentIds = contentIds;
			_defaultContentId = defaultContentId;
		}

		public bool IsResolvable(string helpContentKey)
		{
			// Every key counts as resolvable because Resolve always has the default to return.
			return true;
		}

		public string Resolve(string helpContentKey)
		{
			if (String.IsNullOrWhiteSpace(helpContentKey))
			{
				return _defaultContentId;
			}
			
			// Checking ContainsKey first keeps unknown keys away from FindLink's direct dictionary
			// index.
			return _contentIds.ContainsKey(helpContentKey)
				       ? _contentIds.FindLink(helpContentKey)
				       : _defaultContentId;
		}
	}
}
