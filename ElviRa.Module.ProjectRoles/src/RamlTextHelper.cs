/*
 * Produces usage text from the RAML contract embedded in this assembly. Lines are copied one by
 * one, and baseUri is rewritten to the site's root URL. Each "!include" is replaced by the
 * included resource, which is read recursively and indented under its key. The by-member and
 * by-project variants use regular expressions to cut the expanded text down to the header plus one
 * resource section.
 */
using System.Resources;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Http.Routing;
using ElviRa.Utility.Extensions;

namespace ElviRa.Module.ProjectRoles
{
    public interface IRamlTextHelper
    {
        string GetUsageTextAll(UrlHelper url);
        string GetUsageTextByMember(UrlHelper url);
        string GetUsageTextByProject(UrlHelper url);
    }

    public class RamlTextHelper : IRamlTextHelper
    {
        static readonly string _path = "projectRolesApi.raml";
        static readonly Regex _notWhitespace = new Regex(@"\S");
        /// <summary>
        /// Singleline lets '.' cross lines, so the lazy match runs from "#%RAML" up to the first
        /// "/ProjectRoles:".
        /// </summary>
        static readonly Regex _headerRegex = new Regex(@"#%RAML.+?(?=/ProjectRoles:)", RegexOptions.Singleline);
        /// <summary>
        /// Ends just before "/ByMember:", so this match depends on /ByProject coming first in the
        /// text.
        /// </summary>
        static readonly Regex _projectRegex = new Regex(@"/ByProject:\s+get:.+?(?=/ByMember:)", RegexOptions.Singleline);
        /// <summary>
        /// With no Multiline option, $ anchors at the end of the text, so this section takes the
        /// rest of the file.
        /// </summary>
        static readonly Regex _memberRegex = new Regex(@"/ByMember:\s+get:.+?(?=$)", RegexOptions.Singleline);

        private string GetRamlFileAsText(string path, UrlHelper url)
        {
            var text = new StringBuilder();
            GetRamlFileAsText(path, url, 0, text);
            return text.ToString();
        }

        private void GetRamlFileAsText(string path, UrlHelper url, int leadingSpaces, StringBuilder text)
        {
            // Maps a path to a resource name by turning '/' into '.': "types/role.raml" becomes
            // "ElviRa.Module.ProjectRoles.Contracts.types.role.raml".
            using (var file = new StreamReader(ResourceLoader.LoadStream("ElviRa.Module.ProjectRoles.Contracts." + path.Replace("/", "."), "ElviRa.Module.ProjectRoles")))
            {
                GetRamlText(file, url, leadingSpaces, text);
                file.Close();
            }
        }

        private void GetRamlText(StreamReader file, UrlHelper url, int leadingSpaces, StringBuilder text)
        {
            var spaces = new string(' ', leadingSpaces);
            string line;
            while ((line = file.ReadLine()) != null)
            {
                if (line.StartsWithOrdinal("baseUri:"))
                    text.Append("baseUri: ").AppendLine(url.Content("~").Replace("/~", ""));
                else if (line.Contains("!include"))
                {
                    // For "  schema: !include role.raml", the text before '!' is written, and then
                    // "role.raml", taken from 9 characters past '!', is read as a nested resource.
                    var pos = line.IndexOf('!');
                    text.Append(spaces).Append(line, 0, pos).AppendLine();
                    var includePath = line.Substring(pos+9); 
                    var match = _notWhitespace.Match(line);
                    // Included lines go two spaces deeper than the including key, so a key at
                    // column 4 adds 6 to the current indent.
                    var additionalSpaces = match.Success ? match.Index + 2 : 0;
                    GetRamlFileAsText(includePath, url, leadingSpaces + additionalSpaces, text);
                }
                else
                    text.Append(spaces).AppendLine(line);
            }
        }

        public string GetUsageTextAll(UrlHelper url)
        {
            return GetRamlFileAsText(_path, url);
        }

        public string GetUsageTextByMember(UrlHelper url)
        {
            var allText = GetRamlFileAsText(_path, url);
            var header = _headerRegex.Match(allText);
            var member = _memberRegex.Match(allText);

            // A regex that fails to match gives an empty Value, so that part is simply left out.
            return header.Value + member.Value;
        }

        public string GetUsageTextByProject(UrlHelper url)
        {
            var allText = GetRamlFileAsText(_path, url);
            var header = _headerRegex.Match(allText);
            var project = _projectRegex.Match(allText);

            return header.Value + project.Value;
        }
    }
}
