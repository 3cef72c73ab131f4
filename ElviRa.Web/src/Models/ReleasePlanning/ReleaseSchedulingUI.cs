/*
 * Holds the release scheduling view's state: the selected scope token, the expanded entries as
 * strings, and each scope token paired with its team names.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.ReleasePlanning
{
	public class ReleaseSchedulingUIState
	{
		/// <summary>
		/// Every member starts non-null (an empty string and empty lists), so a freshly built state
		/// needs no null checks.
		/// </summary>
		public ReleaseSchedulingUIState()
		{
			scope = string.Empty;
			expanded = new List<string>();
			scopesWithTeams = new List<ScopeWithTeamsData>();
		}

		public string scope { get; set; }
		public List<string> expanded { get; set; }
		public List<ScopeWithTeamsData> scopesWithTeams { get; set; }
	}

	public class ScopeWithTeamsData
	{
		public ScopeWithTeamsData()
		{
			oidToken = string.Empty;
			teams = Enumerable.Empty<string>();
		}

		public string oidToken { get; set; }
		public IEnumerable<string> teams { get; set; }
	}
}
