/*
 * Produces the service provider metadata XML that the controller's MetaData action serves.
 * Endpoint URLs are made absolute by resolving route-generated action paths against
 * ModuleConfig.WebRoot, so they point at the Logout, LoggedOut and Assertion actions of the same
 * controller. The signing certificate is published only when the configuration carries one.
 */
using ITfoxtec.Identity.Saml2;
using ITfoxtec.Identity.Saml2.Schemas;
using ITfoxtec.Identity.Saml2.Schemas.Metadata;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Web.Mvc;
using ElviRa.Module.FederatedAuth;

namespace ElviRa.Module.SamlAuth
{
	public class MetaData
	{
		public Saml2Metadata getMeta(Saml2Configuration saml2Config, UrlHelper urlHelper)
		{
			var entityDescriptor = new EntityDescriptor(saml2Config, true);
			entityDescriptor.ValidUntil = 365;
			entityDescriptor.SPSsoDescriptor = new SPSsoDescriptor
			{
				WantAssertionsSigned = true,
				SingleLogoutServices = new SingleLogoutService[]
			{
				new SingleLogoutService
				{
					// The identity provider posts logout requests to Logout and logout responses
					// to LoggedOut. LoggedOut validates the response before the local session is
					// cleared.
					Binding = ProtocolBindings.HttpPost,
					Location = new Uri(new Uri(ModuleConfig.WebRoot), urlHelper.Action("Logout", "SAMLAuth")),
					ResponseLocation = new Uri(new Uri(ModuleConfig.WebRoot), urlHelper.Action("LoggedOut", "SAMLAuth")),
				}
			},
				NameIDFormats = new Uri[]
			{
				NameIdentifierFormats.X509SubjectName,
			},
				AssertionConsumerServices = new AssertionConsumerService[]
			{
				new AssertionConsumerService
				{
					// Login responses are posted to Assertion, where SamlService checks them and
					// creates the session.
					Binding = ProtocolBindings.HttpPost,
					Location = new Uri(new Uri(ModuleConfig.WebRoot), urlHelper.Action("Assertion", "SAMLAuth"))
				}
			},
				AttributeConsumingServices = new AttributeConsumingService[]
			{
				new AttributeConsumingService
				{
					ServiceName = new LocalizedNameType("ExampleCorp Agility SP", "en"),
					RequestedAttributes = CreateRequestedAttributes()
				}
			}
			};

			if (saml2Config.SigningCertificate != null)
			{
				entityDescriptor.SPSsoDescriptor.SigningCertificates = new X509Certificate2[]
				{
				saml2Config.SigningCertificate
				};
			}

			entityDescriptor.ContactPersons = new ContactPerson[]
			{
			new ContactPerson(ContactTypes.Administrative) { Company = "ExampleCorp", GivenName = "ExampleCorp", SurName = "Support", EmailAddress = "support@examplecorp.example" }
			};

			return new Saml2Metadata(entityDescriptor).CreateMetadata();
		}

		/// <summary>
		/// Lazily yields the two attributes requested from the identity provider, both in basic
		/// name format; the first is marked required and the second optional.
		/// </summary>
		private IEnumerable<RequestedAttribute> CreateRequestedAttributes()
		{
			yield return new RequestedAttribute("urn:oid:2.5.4.4", true, "urn:oasis:names:tc:SAML:2.0:attrname-format:basic");

			yield return new RequestedAttribute("urn:oid:2.5.4.3", false, "urn:oasis:names:tc:SAML:2.0:attrname-format:basic");
		}
	}
}
