using System.Linq;
using ElviRa.Web.DataAccess;
using ElviRa.Web.DataAccess.Projects;
using ElviRa.Web.Persistence;
using ElviRa.Web.Structures;

namespace ElviRa.Web.Models.ReleasePlanning
{
	public abstract class TeamWorkAdapterBase
	{
		public abstract string OidToken { get; protected set; }

		public abstract string ScopeOid { get; protected set; }

		public string PanelId
		{
			// Joins the work token and scope token with "-", so the id is unique only per pair.
			get { return string.Join("-", new[] { OidToken, ScopeOid }); }
		}
	}
}
