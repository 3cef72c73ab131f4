/*
 * Turns an XML configuration section into a table of supported versions with a required min and
 * max and an optional warnBelow bound. The section handler passes the node to SupportedVersions.
 * SupportedVersions fills a string-keyed dictionary through DictionaryLoader, then resolves each
 * bound attribute against it and throws when a bound has no matching entry.
 * SupportedVersionFactory, as an IDictionaryFactory, builds one SupportedVersion from an entry
 * element's child nodes.
 */
using System;
using System.Configuration;
using System.Xml;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Configuration
{
    public class SupportedVersionsConfigurationHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section)
        {
            // parent and configContext are ignored, so each call builds a new SupportedVersions
            // from the node alone.
            return new SupportedVersions(section);
        }
    }

    public class SupportedVersions
    {
        /// <summary>
        /// Min and Max are never null once the constructor returns, because it throws instead.
        /// </summary>
        public readonly SupportedVersion Min;
        /// <summary>
        /// WarnBelow stays null when the warnBelow attribute is absent.
        /// </summary>
        public readonly SupportedVersion WarnBelow;
        public readonly SupportedVersion Max;
        private readonly SupportedVersionDictionary Versions;

        /// <summary>
        /// Loads the version entries, then requires min and max to name loaded entries; warnBelow
        /// is optional but must also match when present.
        /// </summary>
        public SupportedVersions(XmlNode section)
        {
            // The cast yields null for a node that is not an element, and the GetAttribute call
            // below then cannot succeed.
            var element = section as XmlElement;
            Versions = new SupportedVersionDictionary();
            DictionaryLoader.LoadElement(element, Versions);

            // A missing min or max attribute gives an empty string, which the Version constructor
            // rejects with an exception.
            var minVersion = new Version(element.GetAttribute("min"));
            Min = GetVersion(minVersion);
            if (Min == null)
                throw new ApplicationException("Could not find SupportedVersion information for Minimum version: " + minVersion);

            // The check is on the attribute's presence, so warnBelow="" still reaches the Version
            // constructor and throws.
            if (element.HasAttribute("warnBelow"))
            {
                var warnBelow = new Version(element.GetAttribute("warnBelow"));
                WarnBelow = GetVersion(warnBelow);
                if (WarnBelow == null)
                    throw new ApplicationException("Could not find SupportedVersion information for Warn Below version: " + warnBelow);
            }
            
            var maxVersion = new Version(element.GetAttribute("max"));
            Max = GetVersion(maxVersion);
            if (Max == null)
                throw new ApplicationException("Could not find SupportedVersion information for Maximum version: " + maxVersion);
        }

        /// <summary>
        /// Returns null when no entry matches, and the constructor relies on that to reject unknown
        /// bounds; for example, new Version("4.5.2") looks up the key "4.5.2".
        /// </summary>
        public SupportedVersion GetVersion(Version version)
        {
            SupportedVersion ver;
            // Lookup is by the version's string form, so "4.5" and "4.5.0" are different keys.
            Versions.TryGetValue(version.ToString(), out ver);
            return ver;
        }
    }

    public class SupportedVersion
    {
        public readonly Version Version;
        public readonly string DisplayText;
        public readonly string InfoText;
        public readonly string WarningText;
        public readonly string ErrorText;

        public SupportedVersion(Version version, string displaytext, string infotext, string warningtext, string errortext)
        {
            Version = version;
            DisplayText = displaytext;
            InfoText = infotext;
            WarningText = warningtext;
            ErrorText = errortext;
        }
    }

    public class SupportedVersionFactory : IDictionaryFactory
    {
        public object Create(XmlElement element)
        {
            // Version and Display are required; a missing node makes SelectSingleNode return null
            // and InnerText throw.
            Version version = new Version(ReadProperty(element, "Version"));
            string display = ReadProperty(element, "Display");
            string info = ReadProperty(element, "Info", null);
            string warning = ReadProperty(element, "Warning", null);
            string error = ReadProperty(element, "Error", null);

            return new SupportedVersion(version, display, info, warning, error);
        }

        private static string ReadProperty(XmlElement element, string key)
        {
            // There is no default here, so a missing child node fails instead of giving null.
            return element.SelectSingleNode(key).InnerText;
        }

        private static string ReadProperty(XmlElement element, string key, string def)
        {
            // An absent child gives null from SelectSingleNode, and the as-cast also gives null,
            // so the default is used.
            XmlElement property = element.SelectSingleNode(key) as XmlElement;
            string ret = property != null ? property.InnerText : null;
            // An empty element counts as absent and yields the default.
            return ret == null || ret == String.Empty ? def : ret;
        }
    }

    /// <summary>
    /// A named subclass lets the dictionary type be passed around by name, with entries keyed by
    /// version text.
    /// </summary>
    public class SupportedVersionDictionary : System.Collections.Generic.Dictionary<string, SupportedVersion> { }
}
