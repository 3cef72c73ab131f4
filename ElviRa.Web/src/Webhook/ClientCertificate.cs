/*
 * Loads an optional client certificate from the local machine's personal store and attaches it to
 * outgoing web requests. The configured subject is looked up and validated once, in the
 * constructor, so a missing, ambiguous or key-less certificate throws when the object is built,
 * not during delivery. When the configuration setting has no value, no certificate is loaded and
 * AddTo leaves requests unchanged.
 */
using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Webhook
{
    public class ClientCertificate
    {
        private readonly X509Certificate2 _cert;

        public ClientCertificate()
        {
            var cert = Configuration.ClientCertificate;
            if (cert.HasValue())
            {
                _cert = GetClientCertificate(cert);
            }
        }

        internal void AddTo(HttpWebRequest request)
        {
            if (_cert != null)
            {
                request.ClientCertificates.Add(_cert);
            }
        }

        private static X509Certificate2 GetClientCertificate(string subject)
        {
            return ValidateClientCertificate(_GetClientCertificate(subject));
        }

        /// <summary>
        /// A subject-name search can return several certificates, so a tie is broken by a
        /// case-insensitive match on the full Subject. Single throws when no certificate or more
        /// than one certificate matches that way, and both cases are reported as multiple matches.
        /// </summary>
        private static X509Certificate2 _GetClientCertificate(string subject)
        {
            var certs = FindClientCertificates(subject);

            if (certs.Count == 0) throw new Exception("Client certificate: No match found");

            if (certs.Count == 1) return certs[0];

            try
            {
                return certs.Cast<X509Certificate2>().Single(cert => cert.Subject.EqualsIgnoringCase(subject));
            }
            catch (InvalidOperationException)
            {
                throw new Exception("Client certificate: Multiple matches  found");
            }
        }

        private static X509Certificate2Collection FindClientCertificates(string subject)
        {
            using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
            {
                // OpenExistingOnly makes Open fail if the store does not exist, rather than
                // creating it.
                store.Open(OpenFlags.OpenExistingOnly);
                // Passing true returns only certificates that pass chain validation, so an expired
                // or untrusted certificate counts as no match.
                return store.Certificates.Find(X509FindType.FindBySubjectName, subject, true);
            }
        }

        private static X509Certificate2 ValidateClientCertificate(X509Certificate2 cert)
        {
            if (!cert.HasPrivateKey) throw new Exception("Client certificate: No private key");

            try
            {
                // The key is read only so that a lack of permission to access it shows up here;
                // the value itself is discarded.
                var key = cert.PrivateKey;
            }
            catch (Exception)
            {
                throw new Exception("Client certificate: Unable to access private key");
            }

            return cert;
        }
    }
}
