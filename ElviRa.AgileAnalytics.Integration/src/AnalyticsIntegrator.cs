/*
 * Builds and checks signed sign-on links. User name, member key, project key and a nonce are
 * joined into a comma-separated document and signed through ICryptoSigner. ToLogonUrl writes those
 * fields, the signature and the feature guidance id as a Logon.aspx query. FromVariables reads the
 * same names back from a request and records in IsValid whether the signature matches. Both sides
 * must use the same signing key and field order for a link to validate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using ElviRa.AgileAnalytics.Integration;

namespace ElviRa.AgileAnalytics.Integration
{
    public class AnalyticsIntegrator {
        private string _nonce;
        private readonly ICryptoSigner _signer;

        public AnalyticsIntegrator(ICryptoSigner signer) {
            _signer = signer;
        }

        public AnalyticsIntegrator(string signingKey) {
            _signer = new CryptoSigner(signingKey);
        }

        /// <summary>
        /// Extra parameters are appended as given, without encoding, so each must already be a
        /// "name=value" pair; a baseUrl of "app" gives "app/Logon.aspx?UserName=...".
        /// </summary>
        public string ToLogonUrl(string baseUrl, IList<string> extraParameters = null) {
            var parameters = new Dictionary<string, string> {
                { "UserName", UserName },
                { "MemberKey", MemberKey },
                { "ProjectKey", ProjectKey },
                { "Nonce", Nonce },
                { "Signature", Signature },
                { "feature-guidance-id", FeatureGuidance }
            };

            string args = string.Join("&", parameters.Select(pair => pair.Key + "=" + HttpUtility.UrlEncode(pair.Value)).ToArray());

            if (extraParameters != null && extraParameters.Count > 0) {
                args = args + "&" + string.Join("&", extraParameters.ToArray());
            }

            return baseUrl.Combine("/", "Logon.aspx") + "?" + args;
        }

        public string ProjectKey { get; set; }

        public string MemberKey { get; set; }

        public string UserName { get; set; }

        public string FeatureGuidance { get; set; }

        private string  Nonce {
            // Set from the clock on first read and then reused, so Document and Signature for one
            // link share a nonce; if FromVariables sets null, the next read generates a fresh tick
            // value.
            get { return _nonce ?? (_nonce = DateTime.Now.Ticks.ToString());}
            set { _nonce = value; }
        }

        private string Signature { 
            get { return _signer.Sign(Document); }
        }

        /// <summary>
        /// Field order and the comma separator must match between signer and checker;
        /// FeatureGuidance is not in the signed text, so it can change without breaking the
        /// signature.
        /// </summary>
        private string Document {
            get { return String.Format("{0},{1},{2},{3}", UserName, MemberKey, ProjectKey, Nonce); }
        }

        public bool IsValid { get; private set; }

        public void FromVariables(IVariables variables) {
            UserName = variables["UserName"];
            MemberKey = variables["MemberKey"];
            ProjectKey = variables["ProjectKey"];
            Nonce = variables["Nonce"];
            FeatureGuidance = variables["feature-guidance-id"];
            // Nonce is assigned before this line because Document reads it.
            IsValid = _signer.IsValid(Document, variables["Signature"]);
        }
    }

    public class InvalidSignatureException : System.Exception {
        public InvalidSignatureException() : base() {}
    }
}

namespace ElviRa.AgileAnalytics.Integration {
    internal static class StringExtensions {
        /// <summary>
        /// "app" and "app/" both give "app/Logon.aspx" because no second separator is added; a null
        /// prefix yields the suffix alone.
        /// </summary>
        public static string Combine(this string prefix, string separator, string suffix) {
            if (prefix == null)
                return suffix;

            return prefix + (prefix.EndsWith(separator) ? null : separator) + suffix;
        }
    }
}
