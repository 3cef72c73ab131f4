/*
 * Renders a script written with two WriteLine calls and checks that the lines are separated by the
 * platform newline, so the trailing // comment on the first line cannot swallow the second
 * statement.
 */
using System.IO;
using System.Web.UI;
using ElviRa.Web.Controls;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>Script text built line by line.</summary>
	public class V1ScriptTests {
		[Fact]
		public void WriteLineKeepsEachStatementOnItsOwnLine() {
			var script = new V1Script();
			script.WriteLine("var a = 1 // one");
			script.WriteLine("var b = 2");
			var text = new StringWriter();
			script.Render(new HtmlTextWriter(text));
			Assert.Contains("var a = 1 // one" + System.Environment.NewLine + "var b = 2", text.ToString());
		}
	}
}
