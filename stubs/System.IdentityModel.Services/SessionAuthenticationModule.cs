// Stand-in for System.IdentityModel.Services (not in Mono): written from its callers in the
// federated sign-in module. The session module keeps a signed-in principal in a cookie: the
// SessionSecurityToken's claims and validity are serialised and protected with MachineKey (encrypted
// and signed), then written through FederationConfiguration.CookieHandler. On each request it reads
// the cookie back and, while the token is valid, makes its principal the request's user.
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.IO;
using System.Security.Claims;
using System.Threading;
using System.Web;
using System.Web.Security;
using System.Xml;

namespace System.IdentityModel.Services
{
	public class SessionAuthenticationModule : IHttpModule
	{
		private const string Purpose = "System.IdentityModel.Services.SessionAuthenticationModule";

		private static ChunkedCookieHandler CookieHandler => FederatedAuthentication.FederationConfiguration.CookieHandler;

		public void Init(HttpApplication context)
		{
			context.AuthenticateRequest += (sender, e) =>
			{
				if (TryReadSessionTokenFromCookie(out var token) && DateTime.UtcNow <= token.ValidTo)
					AuthenticateSessionSecurityToken(token, false);
			};
		}

		public void Dispose()
		{
		}

		/// <summary>Makes the token's principal the current user, and writes the token to the cookie if asked.</summary>
		public void AuthenticateSessionSecurityToken(SessionSecurityToken sessionToken, bool writeCookie)
		{
			var context = HttpContext.Current;
			context.User = sessionToken.ClaimsPrincipal;
			Thread.CurrentPrincipal = sessionToken.ClaimsPrincipal;
			if (writeCookie)
				CookieHandler.Write(context, HttpServerUtility.UrlTokenEncode(MachineKey.Protect(Serialize(sessionToken), Purpose)),
					sessionToken.IsPersistent ? sessionToken.ValidTo : null);
		}

		/// <summary>
		/// False when the request has no session cookie; a cookie that was altered or not written
		/// here throws (CryptographicException or FormatException).
		/// </summary>
		public bool TryReadSessionTokenFromCookie(out SessionSecurityToken sessionToken)
		{
			sessionToken = null;
			var value = CookieHandler.Read(HttpContext.Current);
			if (value == null)
				return false;
			var bytes = HttpServerUtility.UrlTokenDecode(value) ?? throw new FormatException("The session cookie is not a token.");
			sessionToken = Deserialize(MachineKey.Unprotect(bytes, Purpose));
			return true;
		}

		public void DeleteSessionTokenCookie()
		{
			CookieHandler.Delete(HttpContext.Current);
		}

		/// <summary>Ends the session: the cookie is deleted and the request continues unauthenticated.</summary>
		public void SignOut()
		{
			DeleteSessionTokenCookie();
			var anonymous = new ClaimsPrincipal(new ClaimsIdentity());
			HttpContext.Current.User = anonymous;
			Thread.CurrentPrincipal = anonymous;
		}

		private static byte[] Serialize(SessionSecurityToken token)
		{
			using (var stream = new MemoryStream())
			using (var writer = new BinaryWriter(stream))
			{
				writer.Write(token.ValidFrom.ToBinary());
				writer.Write(token.ValidTo.ToBinary());
				writer.Write(token.IsPersistent);
				writer.Write(token.Context ?? "");
				var identities = new List<ClaimsIdentity>(token.ClaimsPrincipal.Identities);
				writer.Write(identities.Count);
				foreach (var identity in identities)
				{
					writer.Write(identity.AuthenticationType ?? "");
					writer.Write(identity.NameClaimType);
					writer.Write(identity.RoleClaimType);
					var claims = new List<Claim>(identity.Claims);
					writer.Write(claims.Count);
					foreach (var claim in claims)
					{
						writer.Write(claim.Type);
						writer.Write(claim.Value);
						writer.Write(claim.ValueType);
						writer.Write(claim.Issuer);
						writer.Write(claim.OriginalIssuer);
					}
				}
				writer.Flush();
				return stream.ToArray();
			}
		}

		private static SessionSecurityToken Deserialize(byte[] bytes)
		{
			using (var reader = new BinaryReader(new MemoryStream(bytes)))
			{
				var validFrom = DateTime.FromBinary(reader.ReadInt64());
				var validTo = DateTime.FromBinary(reader.ReadInt64());
				var isPersistent = reader.ReadBoolean();
				var context = reader.ReadString();
				var principal = new ClaimsPrincipal();
				for (int i = reader.ReadInt32(); i > 0; i--)
				{
					string authenticationType = reader.ReadString(), nameType = reader.ReadString(), roleType = reader.ReadString();
					var claims = new List<Claim>();
					for (int j = reader.ReadInt32(); j > 0; j--)
						claims.Add(new Claim(reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString()));
					principal.AddIdentity(new ClaimsIdentity(claims, authenticationType == "" ? null : authenticationType, nameType, roleType));
				}
				return new CookieToken(principal, context, validFrom, validTo) { IsPersistent = isPersistent };
			}
		}

		/// <summary>
		/// A token read back from the cookie. It is given a key of its own (unused: the cookie is
		/// protected by MachineKey) and answers its validity itself, since Mono's SessionSecurityToken
		/// refuses to be built without a key and does not keep the times it is given.
		/// </summary>
		private sealed class CookieToken : SessionSecurityToken
		{
			private readonly DateTime _validFrom, _validTo;

			public CookieToken(ClaimsPrincipal principal, string context, DateTime validFrom, DateTime validTo)
				: base(principal, new UniqueId(), context, null, validFrom, validTo, new InMemorySymmetricSecurityKey(Guid.NewGuid().ToByteArray()))
			{
				_validFrom = validFrom;
				_validTo = validTo;
			}

			public override DateTime ValidFrom => _validFrom;
			public override DateTime ValidTo => _validTo;
		}
	}
}
