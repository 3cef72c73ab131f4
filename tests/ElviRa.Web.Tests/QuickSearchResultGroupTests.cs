/*
 * Checks that a quick-search conversation link keeps a term with an ampersand whole: the link is
 * resolved against the host and its search query value is parsed back out.
 */
using System;
using System.Web;
using ElviRa.Web.Models.UI;
using Moq;
using Xunit;

namespace ElviRa.Web.Tests {
	public class QuickSearchResultGroupTests {
		// The whole term reaches the conversation search, ampersand and all.
		[Fact]
		public void ConversationLinkCarriesTheWholeTerm() {
			var url = new Mock<IUrlContext>();
			url.Setup(u => u.BaseApplicationUrl).Returns(new Uri("http://127.0.0.1:8080/v1/"));
			// The override is static, so it is cleared in finally to keep this base URL away from
			// other tests.
			UrlContext._currentOverride = url.Object;
			try {
				var href = new QuickSearchResultGroup { Type = "Conversation", Term = "R&D" }.Href;
				Assert.Equal("R&D", HttpUtility.ParseQueryString(new Uri(new Uri("http://127.0.0.1:8080/"), href).Query)["search"]);
			} finally {
				UrlContext._currentOverride = null;
			}
		}
	}
}
