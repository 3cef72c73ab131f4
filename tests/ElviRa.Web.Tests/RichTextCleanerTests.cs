/*
 * Runs the rich-text cleaner's display, export and xlsx-export transforms on small HTML inputs and
 * compares exact output strings; a last test checks that tag stripping keeps only the text.
 */
using ElviRa.Web.Util;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>The rich-text cleaner's three transforms, read from the embedded XSL files.</summary>
	public class RichTextCleanerTests {
		/// <summary>
		/// xUnit creates a new instance for each test case, so this set-up runs before every one.
		/// </summary>
		public RichTextCleanerTests() { Env.UseLocator(); }

		[Theory]
		[InlineData("<p>Hi <b>there</b></p>", "<p>Hi <b>there</b></p>")]
		[InlineData("a<script>alert(1)</script>b", "ab")]
		[InlineData("<p onclick=\"x()\" title=\"t\">x</p>", "<p title=\"t\">x</p>")]
		[InlineData("<a href=\"javascript:x()\">x</a>", "<a>x</a>")]
		[InlineData("<a href=\"http://h/?a=1&amp;b=2\">x</a>", "<a href=\"http://h/?a=1&amp;b=2\">x</a>")]
		[InlineData("<span style=\"width:expression(x)\">x</span>", "<span>x</span>")]
		[InlineData("<blink>x &amp; y</blink>", "x &amp; y")]
		public void DisplayKeepsSafeMarkupOnly(string html, string expected) {
			// Display output keeps plain formatting and links but drops scripts, event attributes,
			// javascript: hrefs and style expressions; an unknown element is dropped while its
			// text stays, and entities stay escaped.
			Assert.Equal(expected, RichTextCleaner.CleanForDisplay(html));
		}

		[Theory]
		[InlineData("<p class=\"c\">x<img src=\"i.png\"></p>", "<p>x</p>")]
		[InlineData("<a href=\"http://h/\">link</a>", "link")]
		[InlineData("<table><tr><td colspan=\"2\">x</td></tr></table>", "<table><tr><td colspan=\"2\">x</td></tr></table>")]
		public void ExportKeepsPlainFormatting(string html, string expected) {
			// Export also drops class attributes, images and anchors, keeping the link text, while
			// table markup and colspan stay.
			Assert.Equal(expected, RichTextCleaner.CleanForExport(html));
		}

		[Theory]
		[InlineData("a<br>b", "a\nb")]
		[InlineData("<p>one</p><p>two</p>", "one\ntwo")]
		[InlineData("<table><tr><td>a</td><td>b</td></tr></table>", "a\tb")]
		[InlineData("x &amp; y &lt;z&gt; &copy;", "x & y <z> &copy;")]
		[InlineData("a<style>p{}</style>b", "ab")]
		public void XlsxExportGivesPlainText(string html, string expected) {
			// Line breaks and paragraph ends become newlines and cells a tab; the common entities
			// are unescaped while &copy; is left as is, and style content is dropped.
			Assert.Equal(expected, RichTextCleaner.CleanForXlsxExport(html));
		}

		[Fact]
		public void StripHtmlKeepsTheText() {
			Assert.Equal("a b", RichTextCleaner.StripHtml("<p>a <i>b</i></p>"));
		}
	}
}
