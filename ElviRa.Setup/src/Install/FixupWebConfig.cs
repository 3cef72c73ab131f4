/*
 * Two ModifyXmlFile steps. FixupWebConfig edits web.config with the caller's XPath values and
 * appends fixed entries: release-mode settings unless debugFlag is set, and forms-authentication
 * cookie settings. FixupUserConfig sets one value in user.config and creates that file first if it
 * is missing.
 */
using System.Collections;
using System.IO;
using System.Web.Configuration;
using System.Xml.Serialization;
using System.Xml.Linq;
namespace ElviRa.Setup.Install {

    public class FixupWebConfig : ModifyXmlFile {
        public FixupWebConfig(string webdir, IDictionary xpathvalues, string webapp) : this(webdir, xpathvalues, webapp, false) {}

        /// <summary>
        /// The Add calls append to the XPath/value set that is passed to the base.
        /// </summary>
        public FixupWebConfig(string webdir, IDictionary xpathvalues, string webapp, bool debugFlag) : base(Path.Combine(webdir, "web.config"), xpathvalues, true) {
            if (!debugFlag) {
                Add("/configuration/system.web/compilation/@debug", "false");
                Add("/configuration/system.web/trace", null);
                Add("/configuration/system.web/customErrors/@mode", "RemoteOnly");
            }
            // The cookie name is derived from the app name: webapp "Shop" gives ".AUTH.Shop".
            Add("/configuration/system.web/authentication/forms/@name", ".AUTH."+webapp);
            Add("/configuration/system.web/authentication/forms/@path", "/");
            Add("/configuration/system.web/authentication/forms/@protection", "All");
        }
    }


    internal class FixupUserConfig : ModifyXmlFile {
        public FixupUserConfig(string webdir, string xpath, string value) : base(Path.Combine(webdir, "user.config"), xpath, value) {}

        public override void Execute(Progress.ProgressMonitor monitor) {
            if (!Utility.FileSys.FileExists(Xmlfile)) {
                // A minimal document with an empty appSettings root gives base.Execute a file to
                // modify.
                XDocument newDoc = new XDocument(new XElement("appSettings"));
                newDoc.Save(Xmlfile);
            }

            base.Execute(monitor);
        }
    }

}
