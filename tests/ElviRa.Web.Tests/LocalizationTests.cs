using System.Globalization;
using System.IO;
using ElviRa.Localization;
using ElviRa.Web.Util.Localization;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>
	/// The localizer's template layers as WebLocalizer builds them: the file sets "Base" then
	/// "Company" from the Strings folder, base culture "en", then each more specific culture.
	/// </summary>
	public class LocalizationTests {
		static readonly Localizer FrFr = Build();

		static Localizer Build() {
			var dir = Path.Combine(Path.GetTempPath(), "elvira-strings-" + Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "Base.txt"), "; comment\nA=base a\nB=base b\nC=base c\nD=base d\nnoequals\n");
			File.WriteAllText(Path.Combine(dir, "Base.fr.txt"), "B=fr b\nC=fr c\n");
			File.WriteAllText(Path.Combine(dir, "Base.fr-FR.txt"), "C=fr-FR c\nE=x=y\n");
			File.WriteAllText(Path.Combine(dir, "Company.en.txt"), "D=company d\n");
			var loader = new FileTemplateSetLoader(dir);
			var providers = new ITemplateProvider[] {
				new CompatibilityTemplateProvider(loader, "Base"), new CompatibilityTemplateProvider(loader, "Company")
			};
			return new LocalizationManager("en", providers).GetLocalizer(new CultureInfo("fr-FR"));
		}

		[Theory]
		[InlineData("A", "base a")]         // only in the base layer (Base.txt stands for Base.en.txt)
		[InlineData("B", "fr b")]           // the "fr" layer hides the base
		[InlineData("C", "fr-FR c")]        // the most specific culture wins
		[InlineData("D", "company d")]      // a later set overrides an earlier one in its layer
		[InlineData("E", "x=y")]            // split at the first '='
		[InlineData("Missing", "Missing")]  // unknown tags resolve to themselves
		[InlineData("; comment", "; comment")]
		[InlineData("noequals", "noequals")]
		public void TagsResolveThroughTheLayers(string tag, string expected) {
			Assert.Equal(expected, FrFr.Resolve(tag));
		}

		[Fact]
		public void TranslatorFillsKnownPlaceholdersOnly() {
			Assert.Equal("fr b and $[Missing]", Translator.Translate("$[B] and $[Missing]", FrFr, "$[", "]"));
		}
	}
}
