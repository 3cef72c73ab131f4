using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Xml;

namespace ElviRa.Setup.Configuration
{
	/// <summary>
	/// Turns the Setup.WebProperties section into WebProperties: one Properties element per web
	/// path to configure.
	/// </summary>
	public class WebPropertiesConfigurationHandler : IConfigurationSectionHandler
	{
		public object Create(object parent, object configContext, XmlNode section)
		{
			return new WebProperties(section);
		}
	}

	public class WebProperties : IEnumerable<Properties>
	{
		private readonly List<Properties> _properties = new List<Properties>();

		public WebProperties(XmlNode section)
		{
			foreach (XmlNode node in section)
				if (node.LocalName == "Properties")
					_properties.Add(new Properties(node));
		}

		public IEnumerator<Properties> GetEnumerator() { return _properties.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>
	/// IIS settings for one web path (relative to the application; "" is the application itself):
	/// &lt;Properties path="scripts" mode="StaticContent" wildcardMap="false" secured="false"
	/// cacheDays="7" cacheControlCustom="public"&gt; with Property children. Every attribute may be
	/// left out.
	/// </summary>
	public class Properties : IEnumerable<Property>
	{
		public enum PropertiesMode { Application, StaticContent, Private }

		public readonly PropertiesMode Mode;
		public readonly string Path;
		public readonly bool WildcardMap;
		public readonly bool Secured;
		public readonly int CacheDays;
		public readonly string CacheControlCustom;
		private readonly List<Property> _properties = new List<Property>();

		public Properties(XmlNode node)
		{
			Mode = (PropertiesMode)Enum.Parse(typeof(PropertiesMode), Attribute(node, "mode") ?? "Application", true);
			Path = Attribute(node, "path") ?? "";
			WildcardMap = bool.Parse(Attribute(node, "wildcardMap") ?? "false");
			Secured = bool.Parse(Attribute(node, "secured") ?? "false");
			CacheDays = int.Parse(Attribute(node, "cacheDays") ?? "0", CultureInfo.InvariantCulture);
			CacheControlCustom = Attribute(node, "cacheControlCustom");
			foreach (XmlNode child in node)
				if (child.LocalName == "Property")
					_properties.Add(new Property(child));
		}

		internal static string Attribute(XmlNode node, string name)
		{
			XmlAttribute attribute = node.Attributes == null ? null : node.Attributes[name];
			return attribute == null ? null : attribute.Value;
		}

		public IEnumerator<Property> GetEnumerator() { return _properties.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>
	/// &lt;Property operation="Extension" value=".v1"/&gt; maps an extension to ASP.NET;
	/// &lt;Property operation="MimeType" name=".json" value="application/json"/&gt; registers a MIME
	/// type. minVersion is the lowest IIS version (major*100+minor) it applies to; skipUpgrade leaves
	/// it alone on upgrade.
	/// </summary>
	public class Property
	{
		public enum Operation { Extension, MimeType }

		public readonly Operation OperationValue;
		public readonly string Name;
		public readonly object Value;
		public readonly int MinVersion;
		public readonly bool SkipUpgrade;

		public Property(XmlNode node)
		{
			OperationValue = (Operation)Enum.Parse(typeof(Operation), node.Attributes["operation"].Value, true);
			Name = Properties.Attribute(node, "name");
			Value = Properties.Attribute(node, "value");
			MinVersion = int.Parse(Properties.Attribute(node, "minVersion") ?? "0", CultureInfo.InvariantCulture);
			SkipUpgrade = bool.Parse(Properties.Attribute(node, "skipUpgrade") ?? "false");
		}
	}
}
