/*
 * Holds the SAML settings, read from application configuration into static readonly fields when
 * the class is first used. IdentityConfig uses them to build the Saml2Configuration, and
 * DefaultClaimsAuthenticationManager uses them for the name claim type.
 */
using ElviRa.Utility;

namespace ElviRa.Module.SamlAuth
{
	internal static class SamlConfig
	{
		/// <summary>
		/// The controller uses this key to look up the per-request Saml2Configuration in
		/// HttpContext.Items.
		/// </summary>
		public static readonly string RequestConfigItem = "Saml2Config";

		public static readonly string Issuer = Configuration.GetString("Saml2:Issuer", null);
		public static readonly string SignatureAlgorithm = Configuration.GetString("Saml2:SignatureAlgorithm", null);
		public static readonly string SigningCertificate = Configuration.GetString("Saml2:SigningCertificateFile", null);
		public static readonly string SigningCertificatePassword = Configuration.GetString("Saml2:SigningCertificatePassword", null);
		public static readonly string SignatureValidationCertificate = Configuration.GetString("Saml2:SignatureValidationCertificate", null);
		public static readonly string SignatureValidationPassword = Configuration.GetString("Saml2:SignatureValidationPassword", null);
		public static readonly string CertificateValidationMode = Configuration.GetString("Saml2:CertificateValidationMode", null);
		public static readonly string RevocationMode = Configuration.GetString("Saml2:RevocationMode", null);
		public static readonly string IdPMetaData = Configuration.GetString("Saml2:IdPMetadata", null);
		public static readonly string DecryptionCertificate = Configuration.GetString("Saml2:DecryptionCertificate", null);
		public static readonly string DecryptionCertificatePassword = Configuration.GetString("Saml2:DecryptionCertificatePassword", null);
		/// <summary>
		/// The other settings pass null as the second argument, but this one passes the standard
		/// name identifier claim type.
		/// </summary>
		public static readonly string IdentityClaim = Configuration.GetString("Saml2:IdentityClaim", "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier");
	}
}
