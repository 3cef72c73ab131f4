// Stand-in for Microsoft.Web.Administration, which no registry serves: sites, applications, virtual
// directories, bindings and application pools over the system.applicationHost part of the file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	public sealed class SiteCollection : IEnumerable<Site>
	{
		private readonly XElement _xml;
		internal SiteCollection(XElement xml) { _xml = xml; }

		public Site this[string name]
		{
			get { return this.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)); }
		}

		/// <summary>
		/// A second site with an existing name is added without complaint, while IIS configuration
		/// rejects a duplicate collection entry with an exception.
		/// </summary>
		public Site Add(string name, string bindingProtocol, string bindingInformation, string physicalPath)
		{
			long id = this.Select(s => s.Id).DefaultIfEmpty(0).Max() + 1;
			var site = new XElement("site", new XAttribute("name", name), new XAttribute("id", id),
				new XElement("bindings", new XElement("binding", new XAttribute("protocol", bindingProtocol), new XAttribute("bindingInformation", bindingInformation))));
			_xml.Add(site);
			new Site(site).Applications.Add("/", physicalPath);
			return new Site(site);
		}

		public void Remove(Site site) { site.Xml.Remove(); }

		public IEnumerator<Site> GetEnumerator() { return _xml.Elements("site").Select(e => new Site(e)).ToList().GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public sealed class Site
	{
		internal readonly XElement Xml;
		internal Site(XElement xml) { Xml = xml; }

		public string Name { get { return (string)Xml.Attribute("name"); } }
		public long Id { get { return long.Parse((string)Xml.Attribute("id"), CultureInfo.InvariantCulture); } }
		public ApplicationCollection Applications { get { return new ApplicationCollection(Xml); } }
		public IEnumerable<Binding> Bindings { get { return ServerManager.Child(Xml, "bindings").Elements("binding").Select(e => new Binding(e)).ToList(); } }
	}

	public sealed class Binding
	{
		private readonly XElement _xml;
		internal Binding(XElement xml) { _xml = xml; }

		public string Protocol { get { return (string)_xml.Attribute("protocol"); } }

		/// <summary>"address:port:host", e.g. "*:80:" or "*:8080:example.test".</summary>
		public string BindingInformation
		{
			get { return (string)_xml.Attribute("bindingInformation"); }
			set { _xml.SetAttributeValue("bindingInformation", value); }
		}

		private string[] Parts { get { return BindingInformation.Split(':'); } }
		public string Host { get { return Parts.Length > 2 ? Parts[2] : ""; } }

		public IPEndPoint EndPoint
		{
			get {
				IPAddress address;
				if (!IPAddress.TryParse(Parts[0], out address)) address = IPAddress.Any;
				return new IPEndPoint(address, int.Parse(Parts[1], CultureInfo.InvariantCulture));
			}
		}
	}

	public sealed class ApplicationCollection : IEnumerable<Application>
	{
		private readonly XElement _site;
		internal ApplicationCollection(XElement site) { _site = site; }

		public Application this[string path]
		{
			get { return this.FirstOrDefault(a => string.Equals(a.Path, path, StringComparison.OrdinalIgnoreCase)); }
		}

		/// <summary>
		/// An application path that is already present is added again here, while the real
		/// collection throws on a duplicate entry.
		/// </summary>
		public Application Add(string path, string physicalPath)
		{
			var app = new XElement("application", new XAttribute("path", path),
				new XElement("virtualDirectory", new XAttribute("path", "/"), new XAttribute("physicalPath", physicalPath)));
			_site.Add(app);
			return new Application(app);
		}

		public void Remove(Application application) { application.Xml.Remove(); }

		public IEnumerator<Application> GetEnumerator() { return _site.Elements("application").Select(e => new Application(e)).ToList().GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public sealed class Application
	{
		internal readonly XElement Xml;
		internal Application(XElement xml) { Xml = xml; }

		public string Path { get { return (string)Xml.Attribute("path"); } }

		public string ApplicationPoolName
		{
			get { return (string)Xml.Attribute("applicationPool"); }
			set { Xml.SetAttributeValue("applicationPool", value); }
		}

		public VirtualDirectoryCollection VirtualDirectories { get { return new VirtualDirectoryCollection(Xml); } }
	}

	public sealed class VirtualDirectoryCollection
	{
		private readonly XElement _app;
		internal VirtualDirectoryCollection(XElement app) { _app = app; }

		public VirtualDirectory this[string path]
		{
			get {
				XElement e = _app.Elements("virtualDirectory").FirstOrDefault(v => (string)v.Attribute("path") == path);
				return e == null ? null : new VirtualDirectory(e);
			}
		}
	}

	public sealed class VirtualDirectory
	{
		private readonly XElement _xml;
		internal VirtualDirectory(XElement xml) { _xml = xml; }

		public string PhysicalPath
		{
			get { return (string)_xml.Attribute("physicalPath"); }
			set { _xml.SetAttributeValue("physicalPath", value); }
		}
	}

	public sealed class ApplicationPoolCollection : IEnumerable<ApplicationPool>
	{
		private readonly XElement _xml;
		internal ApplicationPoolCollection(XElement xml) { _xml = xml; }

		public ApplicationPool this[string name]
		{
			get { return this.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)); }
		}

		/// <summary>
		/// A pool name that is already present is added again here, while the real collection
		/// throws on a duplicate entry.
		/// </summary>
		public ApplicationPool Add(string name)
		{
			var pool = new XElement("add", new XAttribute("name", name));
			_xml.Add(pool);
			return new ApplicationPool(pool);
		}

		public void Remove(ApplicationPool pool) { pool.Xml.Remove(); }

		public IEnumerator<ApplicationPool> GetEnumerator() { return _xml.Elements("add").Select(e => new ApplicationPool(e)).ToList().GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public sealed class ApplicationPool
	{
		internal readonly XElement Xml;
		internal ApplicationPool(XElement xml) { Xml = xml; }

		public string Name { get { return (string)Xml.Attribute("name"); } }

		public string ManagedRuntimeVersion
		{
			get { return (string)Xml.Attribute("managedRuntimeVersion") ?? ""; }
			set { Xml.SetAttributeValue("managedRuntimeVersion", value); }
		}

		public ManagedPipelineMode ManagedPipelineMode
		{
			get { return (ManagedPipelineMode)Enum.Parse(typeof(ManagedPipelineMode), (string)Xml.Attribute("managedPipelineMode") ?? "Integrated"); }
			set { Xml.SetAttributeValue("managedPipelineMode", value.ToString()); }
		}
	}
}
