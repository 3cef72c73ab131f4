using System.Configuration;
using System.Xml;

namespace ElviRa.Morpheus.Setup.Configuration
{
	/// <summary>
	/// Allows you to add files to the Program/Data folder that will not be overwritten or removed on upgrade.
	/// </summary>
	public class PreserveConfigurationHandler : IConfigurationSectionHandler
	{
		#region IConfigurationSectionHandler Members
		/// <summary>
		/// Builds the preserve list from the configuration section XML each time the section is
		/// read.
		/// </summary>
		public object Create(object parent, object configContext, XmlNode section)
		{
			return new PreserveConfiguration(section);
		}
		#endregion
	}

	/// <summary>
	/// Allows you to add files/folders to the Setup/Data folder that will not be overwritten or removed on upgrade.
	/// </summary>
	public class PreserveConfiguration
	{
		private readonly System.Collections.ArrayList _files = new System.Collections.ArrayList();
		public System.Collections.ICollection Files { get { return _files; }}

		private readonly System.Collections.ArrayList _folders = new System.Collections.ArrayList();
		public System.Collections.ICollection Folders { get { return _folders; } }

		internal PreserveConfiguration(XmlNode section)
		{
			//iterate all child nodes looking for File and Folder elements
			foreach(XmlNode node in section)
			{
				// Comments, whitespace and other non-element nodes are skipped; unknown element
				// names are ignored.
				if(node.NodeType == XmlNodeType.Element)
				{
					XmlElement element = (XmlElement) node;
					// Names are matched case-sensitively and duplicates are kept as given.
					if(element.LocalName == "File")
						_files.Add(element.InnerText);
					else if(element.LocalName == "Folder")
						_folders.Add(element.InnerText);
				}
			}
		}
	}
}
