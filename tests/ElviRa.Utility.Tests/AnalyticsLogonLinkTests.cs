/*
 * Checks that a logon link signed by AnalyticsIntegrator with one key is accepted by a second
 * integrator holding the same key, and refused once a field, the key or the signature differs.
 * SignedLinkQuery builds and parses the link, and QueryVariables feeds it to FromVariables, which
 * sets IsValid.
 */
using System.Collections.Specialized;
using System.Web;
using ElviRa.AgileAnalytics.Integration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElviRa.Utility.Tests {
	public class AnalyticsLogonLinkTests {
		/// <summary>
		/// Serves FromVariables from a parsed query string; a name absent from the query comes back
		/// as null through NameValueCollection's indexer.
		/// </summary>
		class QueryVariables : IVariables {
			readonly NameValueCollection _query;
			public QueryVariables(NameValueCollection query) { _query = query; }
			public string this[string name] { get { return _query[name]; } }
		}

		static NameValueCollection SignedLinkQuery() {
			var integrator = new AnalyticsIntegrator("shared-key") { UserName = "admin", MemberKey = "Member:20", ProjectKey = "Scope:0" };
			string url = integrator.ToLogonUrl("http://127.0.0.1/Analytics");
			Assert.StartsWith("http://127.0.0.1/Analytics/Logon.aspx?UserName=admin&MemberKey=Member%3a20", url);
			// Parsing starts at the '?' itself; ParseQueryString drops a leading '?', so the first
			// key is UserName.
			return HttpUtility.ParseQueryString(url.Substring(url.IndexOf('?')));
		}

		[Fact]
		public void SignedLinkVerifiesOnTheLogonSide() {
			var logon = new AnalyticsIntegrator("shared-key");
			logon.FromVariables(new QueryVariables(SignedLinkQuery()));
			Assert.True(logon.IsValid);
			Assert.Equal("Member:20", logon.MemberKey);
		}

		[Theory]
		[InlineData("shared-key", "MemberKey", "Member:1")]   // tampered field
		[InlineData("other-key", null, null)]                  // signed with another key
		[InlineData("shared-key", "Signature", "")]            // missing signature
		[InlineData("shared-key", "Signature", "not base64!")] // unreadable signature
		[InlineData("shared-key", "Signature", "AAAA")]        // wrong length
		public void TamperedLinkIsRefused(string key, string field, string value) {
			NameValueCollection query = SignedLinkQuery();
			// A null field leaves the link as signed, so in that case only the verifying key
			// differs.
			if (field != null) query[field] = value;
			var logon = new AnalyticsIntegrator(key);
			logon.FromVariables(new QueryVariables(query));
			Assert.False(logon.IsValid);
		}
	}
}
