/*
 * Builds the ITfoxtec Saml2Configuration for this service provider from the SamlConfig settings
 * and the identity provider's metadata. Local certificates are loaded first, then the two
 * validation modes are parsed. Last, the metadata supplies the allowed issuer, the login and
 * logout endpoints, extra signature validation certificates and possibly the signing requirement.
 * Unreadable metadata, an unknown enum name or a missing login endpoint surfaces as an exception,
 * so callers get a complete configuration or none.
 */
using ITfoxtec.Identity.Saml2;
using ITfoxtec.Identity.Saml2.Schemas.Metadata;
using ITfoxtec.Identity.Saml2.Util;
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Security;
using ElviRa.Utility.Extensions;

namespace ElviRa.Module.SamlAuth
{

	public static class IdentityConfig
	{
		public static Saml2Configuration GetSaml2Config()
		{
			var samlConfig = new Saml2Configuration();
			samlConfig.Issuer = SamlConfig.Issuer;
			samlConfig.SignatureAlgorithm = SamlConfig.SignatureAlgorithm;

			if (!string.IsNullOrEmpty(SamlConfig.DecryptionCertificate))
			{
				samlConfig.DecryptionCertificate = LoadCertificate(SamlConfig.DecryptionCertificate, SamlConfig.DecryptionCertificatePassword);
			}

			// The assignment sets SignAuthnRequest to whether a signing certificate is configured;
			// the identity provider's WantAuthnRequestsSigned flag overrides it further down when
			// present.
			if (samlConfig.SignAuthnRequest = !string.IsNullOrEmpty(SamlConfig.SigningCertificate))
			{
				samlConfig.SigningCertificate = LoadCertificate(SamlConfig.SigningCertificate, SamlConfig.SigningCertificatePassword);
			}

			if (!string.IsNullOrEmpty(SamlConfig.SignatureValidationCertificate))
			{
				var signatureValidationCertificate = LoadCertificate(SamlConfig.SignatureValidationCertificate, SamlConfig.SignatureValidationPassword);
				samlConfig.SignatureValidationCertificates.Add(signatureValidationCertificate);
			}

			// Enum.Parse throws when the setting is null or names no member, so both modes have to
			// be configured.
			samlConfig.CertificateValidationMode = (X509CertificateValidationMode)Enum.Parse(typeof(X509CertificateValidationMode), SamlConfig.CertificateValidationMode);
			samlConfig.RevocationMode = (X509RevocationMode)Enum.Parse(typeof(X509RevocationMode), SamlConfig.RevocationMode);

			// The service provider's own issuer is listed as an accepted audience for incoming
			// assertions.
			samlConfig.AllowedAudienceUris.Add(samlConfig.Issuer);

			var entityDescriptor = new EntityDescriptor();
			var idpMetadataLocation = SamlConfig.IdPMetaData;
			if (idpMetadataLocation.StartsWithIgnoringCase("http"))
			{
				entityDescriptor.ReadIdPSsoDescriptorFromUrl(new Uri(idpMetadataLocation));
			}
			else
			{
				entityDescriptor.ReadIdPSsoDescriptorFromFile(idpMetadataLocation);
			}
			if (entityDescriptor.IdPSsoDescriptor != null)
			{
				samlConfig.AllowedIssuer = entityDescriptor.EntityId;
				// First throws if the metadata lists no login endpoint, whereas a missing logout
				// endpoint just leaves the logout destination null.
				samlConfig.SingleSignOnDestination = entityDescriptor.IdPSsoDescriptor.SingleSignOnServices.First().Location;
				samlConfig.SingleLogoutDestination = entityDescriptor.IdPSsoDescriptor.SingleLogoutServices.FirstOrDefault()?.Location;
				samlConfig.SignatureValidationCertificates.AddRange(entityDescriptor.IdPSsoDescriptor.SigningCertificates);

				if (entityDescriptor.IdPSsoDescriptor.WantAuthnRequestsSigned.HasValue)
				{
					samlConfig.SignAuthnRequest = entityDescriptor.IdPSsoDescriptor.WantAuthnRequestsSigned.Value;
				}
			}
			else
			{
				throw new Exception("IdPSsoDescriptor not loaded from metadata.");
			}

			return samlConfig;
		}

		/// <summary>
		/// An empty password is handled like a missing one and uses the overload without a
		/// password.
		/// </summary>
		private static X509Certificate2 LoadCertificate(string certificate, string password)
		{
			return !string.IsNullOrEmpty(password) 
				? CertificateUtil.Load(certificate, password) 
				: CertificateUtil.Load(certificate);
		}
	}
}
