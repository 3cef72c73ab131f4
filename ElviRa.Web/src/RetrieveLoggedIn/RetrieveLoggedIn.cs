/*
 * Returns the token of the logged-in member, as reported by the injected member services.
 */
using ElviRa.MemberServices;

namespace ElviRa.Web.RetrieveLoggedIn
{
	public class RetrieveLoggedIn : IRetrieveLoggedIn
	{
		private readonly IServices _services;

		public RetrieveLoggedIn(IServices services) {
			_services = services;
		}

		public string CurrentlyLoggedIn() {
			return _services.LoggedIn.Token;
		}
	}
}
