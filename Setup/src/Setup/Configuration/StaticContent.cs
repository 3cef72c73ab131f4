/*
 * Parsed Setup.StaticContent section, holding a Properties child and the text of each Folder
 * child. Each folder text is used as a relative folder name by CopySharedStaticContent.
 */
using System.Collections.Generic;
using System.Xml;
namespace Setup.Configuration {
	class StaticContent {
		public readonly ElviRa.Setup.Configuration.Properties Properties;
		private readonly List<string> _folders = new List<string>();

		public StaticContent(XmlNode staticcontentnode) {
			Properties = new ElviRa.Setup.Configuration.Properties(staticcontentnode.SelectSingleNode("Properties"));
			foreach(XmlNode node in staticcontentnode) {
				if(node.LocalName == "Folder") {
					_folders.Add(node.InnerText);
				}
			}
		}

		/// <summary>
		/// AsReadOnly wraps the list without copying it, so callers cannot add folders.
		/// </summary>
		public IList<string> Folders {
			get { return _folders.AsReadOnly(); }
		}
	}
}
