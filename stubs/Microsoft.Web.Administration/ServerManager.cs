// Stand-in for Microsoft.Web.Administration, which no registry serves and which needs IIS on Windows:
// a plain host that keeps sites, applications, pools and configuration sections in one
// applicationHost.config-shaped XML file (CommonApplicationData/inetsrv/config/applicationHost.config).
// Sections given for an application's web.config are kept there too, under <location> tags.
// A missing file starts as a fresh IIS: "Default Web Site" (id 1, *:80:) and DefaultAppPool.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	public enum ManagedPipelineMode { Integrated = 0, Classic = 1 }

	public sealed class ServerManager : IDisposable
	{
		public static readonly string DefaultConfigPath = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "inetsrv", "config", "applicationHost.config");

		private readonly string _path;
		private readonly XDocument _doc;

		public ServerManager() : this(DefaultConfigPath) { }

		public ServerManager(string applicationHostConfigurationPath)
		{
			_path = applicationHostConfigurationPath;
			if (File.Exists(_path)) {
				_doc = XDocument.Load(_path);
			} else {
				string wwwroot = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(_path))), "inetpub", "wwwroot");
				_doc = new XDocument(new XElement("configuration", new XElement("system.applicationHost",
					new XElement("applicationPools", new XElement("add", new XAttribute("name", "DefaultAppPool"),
						new XAttribute("managedRuntimeVersion", "v4.0"), new XAttribute("managedPipelineMode", "Integrated"))),
					new XElement("sites"))));
				Sites.Add("Default Web Site", "http", "*:80:", wwwroot);
			}
		}

		internal XElement Host { get { return Child(_doc.Root, "system.applicationHost"); } }

		internal static XElement Child(XElement parent, string name)
		{
			XElement e = parent.Element(name);
			if (e == null) parent.Add(e = new XElement(name));
			return e;
		}

		public SiteCollection Sites { get { return new SiteCollection(Child(Host, "sites")); } }
		public ApplicationPoolCollection ApplicationPools { get { return new ApplicationPoolCollection(Child(Host, "applicationPools")); } }

		public Configuration GetApplicationHostConfiguration() { return new Configuration(_doc.Root, null); }
		public Configuration GetWebConfiguration(string siteName) { return GetWebConfiguration(siteName, null); }
		public Configuration GetWebConfiguration(string siteName, string virtualPath)
		{
			return new Configuration(_doc.Root, siteName + (virtualPath == "/" ? "" : virtualPath));
		}

		public void CommitChanges()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(_path));
			_doc.Save(_path);
		}

		/// <summary>
		/// Does nothing here, while the real ServerManager releases the configuration system it
		/// holds when it is disposed.
		/// </summary>
		public void Dispose() { }
	}

	/// <summary>
	/// Sections of the application host (scope null) or of one application's web.config (scope
	/// "Site/app"), each kept under a location path inside the one file.
	/// </summary>
	public sealed class Configuration
	{
		private readonly XElement _root;
		private readonly string _scope;

		internal Configuration(XElement root, string scope) { _root = root; _scope = scope; }

		public ConfigurationSection GetSection(string sectionPath) { return GetSection(sectionPath, null); }

		public ConfigurationSection GetSection(string sectionPath, string locationPath)
		{
			string path = _scope == null ? locationPath : _scope + (locationPath == null || locationPath == "/" ? "" : locationPath);
			XElement e = _root;
			if (!string.IsNullOrEmpty(path)) {
				e = Locations().FirstOrDefault(l => (string)l.Attribute("path") == path);
				if (e == null) _root.Add(e = new XElement("location", new XAttribute("path", path)));
			}
			foreach (string name in sectionPath.Split('/'))
				e = ServerManager.Child(e, name);
			return new ConfigurationSection(e);
		}

		private IEnumerable<XElement> Locations() { return _root.Elements("location"); }

		public string[] GetLocationPaths()
		{
			return Locations().Select(l => (string)l.Attribute("path"))
				.Where(p => _scope == null || p == _scope || p.StartsWith(_scope + "/", StringComparison.Ordinal)).ToArray();
		}

		public void RemoveLocationPath(string locationPath)
		{
			Locations().Where(l => (string)l.Attribute("path") == locationPath).ToList().ForEach(l => l.Remove());
		}
	}

	public class ConfigurationElement
	{
		internal readonly XElement Xml;

		internal ConfigurationElement(XElement xml) { Xml = xml; }

		public object this[string attributeName]
		{
			// Gives the raw attribute text, or null when the attribute is absent. The real indexer
			// returns a value typed by the schema, such as a bool or an int, and gives the schema
			// default for an unset attribute.
			get { return (string)Xml.Attribute(attributeName); }
			set { Xml.SetAttributeValue(attributeName, value is bool ? ((bool)value ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture)); }
		}

		/// <summary>
		/// Always false in this stub, unlike the real property, which reports whether a parent
		/// configuration level has locked the element.
		/// </summary>
		public bool IsLocked { get { return false; } }

		public ConfigurationElement GetChildElement(string elementName) { return new ConfigurationElement(ServerManager.Child(Xml, elementName)); }
		public ConfigurationElementCollection GetCollection() { return new ConfigurationElementCollection(Xml); }
		public ConfigurationElementCollection GetCollection(string collectionName) { return new ConfigurationElementCollection(ServerManager.Child(Xml, collectionName)); }
	}

	public sealed class ConfigurationSection : ConfigurationElement
	{
		internal ConfigurationSection(XElement xml) : base(xml) { }
	}

	public sealed class ConfigurationCollectionSchema
	{
		public bool IsMergeAppend { get { return true; } }
	}

	/// <summary>The "add" children of an element; Clear also writes the &lt;clear/&gt; marker IIS writes.</summary>
	public sealed class ConfigurationElementCollection : ConfigurationElement, IEnumerable<ConfigurationElement>
	{
		internal ConfigurationElementCollection(XElement xml) : base(xml) { }

		public ConfigurationCollectionSchema Schema { get { return new ConfigurationCollectionSchema(); } }
		public int Count { get { return Xml.Elements("add").Count(); } }

		/// <summary>
		/// Always makes an "add" element. The real collection uses the add-element name from its
		/// schema, which is not "add" for every collection.
		/// </summary>
		public ConfigurationElement CreateElement() { return new ConfigurationElement(new XElement("add")); }

		public ConfigurationElement Add(ConfigurationElement element) { Xml.Add(element.Xml); return element; }

		public ConfigurationElement AddAt(int index, ConfigurationElement element)
		{
			XElement before = Xml.Elements("add").ElementAtOrDefault(index);
			if (before == null) Xml.Add(element.Xml); else before.AddBeforeSelf(element.Xml);
			return element;
		}

		public void Remove(ConfigurationElement element) { element.Xml.Remove(); }

		public void Clear()
		{
			Xml.Elements().Where(e => e.Name == "add" || e.Name == "remove" || e.Name == "clear").ToList().ForEach(e => e.Remove());
			Xml.AddFirst(new XElement("clear"));
		}

		public IEnumerator<ConfigurationElement> GetEnumerator()
		{
			return Xml.Elements("add").Select(e => new ConfigurationElement(e)).ToList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
