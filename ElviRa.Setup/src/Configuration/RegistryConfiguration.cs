using System.Collections.Generic;
using System.Configuration;
using System.Xml;

namespace ElviRa.Setup.Configuration
{
	/// <summary>
	/// Turns the Setup.Registry section into RegistryConfiguration.
	/// </summary>
	public class RegistryConfigurationHandler : IConfigurationSectionHandler
	{
		public object Create(object parent, object configContext, XmlNode section)
		{
			return new RegistryConfiguration(section);
		}
	}

	/// <summary>
	/// Registry values every install writes: &lt;Set path="HKLM\SOFTWARE\..." key="Name"
	/// value="text"/&gt;; a Set with no value attribute deletes the value.
	/// </summary>
	public class RegistryConfiguration
	{
		public class Setter
		{
			public readonly string Path;
			public readonly string Key;
			public readonly object Value;

			public Setter(XmlNode node)
			{
				Path = node.Attributes["path"].Value;
				Key = node.Attributes["key"].Value;
				Value = node.Attributes["value"] == null ? null : node.Attributes["value"].Value;
			}
		}

		private readonly List<Setter> _setters = new List<Setter>();

		public RegistryConfiguration(XmlNode section)
		{
			foreach (XmlNode node in section)
				if (node.LocalName == "Set")
					_setters.Add(new Setter(node));
		}

		public IEnumerable<Setter> Setters { get { return _setters; } }
	}
}
