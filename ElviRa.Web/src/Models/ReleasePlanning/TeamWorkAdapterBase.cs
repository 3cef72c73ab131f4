/*
 * Base for team work adapters. PanelId joins OidToken and ScopeOid with a dash, so "A" and "B"
 * give "A-B", and a null part becomes empty.
 */
using System.Linq;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.ReleasePlanning
{
	public abstract class TeamWorkAdapterBase
	{
		public abstract string OidToken { get; protected set; }

		public abstract string ScopeOid { get; protected set; }

		public string PanelId
		{
			get { return string.Join("-", new[] { OidToken, ScopeOid }); }
		}
	}
}
