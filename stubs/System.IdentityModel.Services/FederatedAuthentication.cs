// Stand-in for System.IdentityModel.Services (not in Mono): written from its callers in the
// federated sign-in module. The application-wide federation settings (the session cookie's
// handler) and the session module the callers reach through FederatedAuthentication.
using System.Web;

namespace System.IdentityModel.Services
{
	public static class FederatedAuthentication
	{
		public static FederationConfiguration FederationConfiguration { get; } = new FederationConfiguration();

		public static SessionAuthenticationModule SessionAuthenticationModule { get; } = new SessionAuthenticationModule();
	}

	public class FederationConfiguration
	{
		public ChunkedCookieHandler CookieHandler { get; set; } = new ChunkedCookieHandler { Name = "SessionToken", Path = "/" };
	}

	/// <summary>
	/// Writes a value over as many cookies (Name, Name1, Name2, ...) as its length needs, and reads
	/// it back from the current request.
	/// </summary>
	public class ChunkedCookieHandler
	{
		private const int ChunkSize = 2000;

		public string Name { get; set; }
		public string Path { get; set; }
		public bool RequireSsl { get; set; }

		private string ChunkName(int index) => index == 0 ? Name : Name + index;

		internal string Read(HttpContext context)
		{
			string value = null;
			for (int i = 0; context.Request.Cookies[ChunkName(i)] is HttpCookie cookie && !string.IsNullOrEmpty(cookie.Value); i++)
				value += cookie.Value;
			return value;
		}

		internal void Write(HttpContext context, string value, DateTime? expires)
		{
			int count = (value.Length + ChunkSize - 1) / ChunkSize;
			for (int i = 0; i < count; i++)
			{
				var cookie = NewCookie(ChunkName(i), value.Substring(i * ChunkSize, Math.Min(ChunkSize, value.Length - i * ChunkSize)));
				if (expires.HasValue)
					cookie.Expires = expires.Value;
				context.Response.Cookies.Set(cookie);
			}
			Delete(context, count);
		}

		/// <summary>Expires every chunk the request sent from the given one on.</summary>
		internal void Delete(HttpContext context, int from = 0)
		{
			for (int i = from; context.Request.Cookies[ChunkName(i)] != null; i++)
			{
				var cookie = NewCookie(ChunkName(i), "");
				cookie.Expires = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				context.Response.Cookies.Set(cookie);
			}
		}

		private HttpCookie NewCookie(string name, string value) => new HttpCookie(name, value) { Path = Path, Secure = RequireSsl, HttpOnly = true };
	}
}
