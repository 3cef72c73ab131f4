/*
 * Exposes the configured app signing key, hex-decoded once per instance, through the interface
 * property.
 */
using ElviRa.Utility;

namespace ElviRa.Security
{
	public sealed class AppSigningKey : IAppSigningKey
	{
		byte[] IAppSigningKey.AppSigningKey { get { return key; } }

		private readonly byte[] key = Hex.Decode(Configuration.GetString("ElviRa.Web.Authenticator.SigningKey", string.Empty));
	}
}
