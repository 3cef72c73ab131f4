/*
 * Writes an HTML list item with links to the current branch, its main branch and an editor, read
 * from a JSON file in the application root. It does this only when the ShowDevBranchInfo setting
 * is true and that file exists.
 */
using System.Diagnostics;
using System.IO;
using System.Web;
using Newtonsoft.Json;
using ElviRa.Utility;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Util.Debug {
    public class DevBranchInfo {

		/// <summary>
		/// Calls to this method are removed at compile time from any caller built without the DEBUG
		/// symbol, so such builds never reach the configuration or file checks.
		/// </summary>
		[Conditional("DEBUG")]
		public static void RenderBranchInfo( TextWriter textWriter) {
            if (!Configuration.GetBool("ShowDevBranchInfo", false)) {
                return;
            }

            var devInfoFile = Path.Combine(HttpRuntime.AppDomainAppPath, ".devVersionInfo.json");
            if (!File.Exists(devInfoFile)) {
                return;
            }

            using (var reader = new JsonTextReader(File.OpenText(devInfoFile))) {
				var serializer = new JsonSerializer();
                // Deserialized as dynamic, so the branch and URL member names are only resolved
                // when OutputHtml reads them.
                dynamic devBranchInfo = serializer.Deserialize(reader);
                OutputHtml(textWriter, devBranchInfo);
            }
        }

        static void OutputHtml(TextWriter textWriter, dynamic devBranchInfo) {
            using (var writer = new V1HtmlTextWriter((textWriter))) {
                var spacer = new V1Span();
                spacer.AddControl("      ");
                var li = new V1Li{
                    new V1Div {new V1Link {Text = devBranchInfo.branch, Href = devBranchInfo.branchUrl}}, 
                    new V1Div {
                        new V1Link {Text = devBranchInfo.currentMainBranch, Href = devBranchInfo.currentMainBranchUrl}, 
                        spacer, 
                        new V1Link {Text = "vscode", Href = devBranchInfo.vsCodeUrl}
                    }
                };
                li.Attributes["style"] = "border-radius:initial";
                li.Render(writer);
            }
        }

        

    }
}
