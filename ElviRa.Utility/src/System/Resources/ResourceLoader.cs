/*
 * Reads embedded manifest resources from an assembly chosen by the caller's assembly, an Assembly
 * object, an assembly name, or a type whose namespace prefixes the resource name. Every loader
 * goes through LoadStream, which throws if the resource is missing, and then converts the stream
 * to a string, an XML element, a TextReader or an XmlReader. Exists answers the same lookup with a
 * bool instead of an exception.
 */
using System.IO;
using System.Reflection;
using System.Xml;

namespace System.Resources
{
    public class ResourceLoader
    {
        public static bool Exists(string resourcename)
        {
            // GetCallingAssembly is read here, in the public method, so it names the assembly that
            // called ResourceLoader rather than ResourceLoader's own; the other caller-based
            // overloads likewise call it themselves instead of chaining through each other.
            return Exists(resourcename, Assembly.GetCallingAssembly());
        }

        public static bool Exists(string resourcename, Assembly asm)
        {
            if (asm == null)
            {
                throw new ArgumentNullException("asm");
            }
            // GetManifestResourceInfo returns null for a name the assembly does not embed.
            return asm.GetManifestResourceInfo(resourcename) != null;
        }

        public static bool Exists(string resourcename, string asmname)
        {
            if (asmname == null)
            {
                throw new ArgumentNullException("asmname");
            }
            // Assembly.Load throws when no assembly by that name can be loaded, so a missing
            // assembly gives an exception, not false.
            return Exists(resourcename, Assembly.Load(asmname));
        }

        public static bool Exists(string name, Type classtype)
        {
            if (classtype == null)
            {
                throw new ArgumentNullException("classtype");
            }
            // The resource name is the type's namespace, a dot, then name: namespace "App.Data"
            // with name "q.xml" gives "App.Data.q.xml".
            var s = classtype.Namespace + "." + name;
            Assembly asm = classtype.Assembly;
            return Exists(s, asm);
        }

        public static Stream LoadStream(string resourcename)
        {
            return LoadStream(resourcename, Assembly.GetCallingAssembly());
        }

        public static Stream LoadStream(string resourcename, Assembly asm)
        {
            if (asm == null)
            {
                throw new ArgumentNullException("asm");
            }
            // A resource that cannot be found comes back as null and is turned into
            // MissingManifestResourceException naming it.
            Stream istream = asm.GetManifestResourceStream(resourcename);
            if (istream == null)
            {
                throw new MissingManifestResourceException(resourcename);
            }
            return istream;
        }

        public static Stream LoadStream(string resourcename, string asmname)
        {
            if (asmname == null)
            {
                throw new ArgumentNullException("asmname");
            }
            return LoadStream(resourcename, Assembly.Load(asmname));
        }

        public static Stream LoadClassStream(string name, Type classtype)
        {
            if (classtype == null)
            {
                throw new ArgumentNullException("classtype");
            }
            var s = classtype.Namespace + "." + name;
            Assembly asm = classtype.Assembly;
            return LoadStream(s, asm);
        }

        public static string LoadString(string resourcename)
        {
            // Passes GetCallingAssembly directly to LoadStream; going through LoadStream(string)
            // would make this assembly the caller.
            return StreamToString(LoadStream(resourcename, Assembly.GetCallingAssembly()));
        }

        public static string LoadString(string resourcename, Assembly asm)
        {
            return StreamToString(LoadStream(resourcename, asm));
        }

        public static string LoadString(string resourcename, string asmname)
        {
            return StreamToString(LoadStream(resourcename, asmname));
        }

        public static string LoadClassString(string name, Type classtype)
        {
            return StreamToString(LoadClassStream(name, classtype));
        }

        /// <summary>
        /// Takes ownership of the stream and disposes it after reading it to the end.
        /// </summary>
        private static string StreamToString(Stream stream)
        {
            using (stream)
            {
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public static XmlNode LoadXml(string resourcename)
        {
            return StreamToXmlNode(LoadStream(resourcename, Assembly.GetCallingAssembly()));
        }

        public static XmlNode LoadXml(string resourcename, Assembly asm)
        {
            return StreamToXmlNode(LoadStream(resourcename, asm));
        }

        public static XmlNode LoadXml(string resourcename, string asmname)
        {
            return StreamToXmlNode(LoadStream(resourcename, asmname));
        }

        public static XmlNode LoadClassXml(string name, Type classtype)
        {
            return StreamToXmlNode(LoadClassStream(name, classtype));
        }

        /// <summary>
        /// Loads the whole resource and disposes the stream; the returned root element still
        /// belongs to its XmlDocument through OwnerDocument.
        /// </summary>
        private static XmlNode StreamToXmlNode(Stream stream)
        {
            using (stream)
            {
                var dom = new XmlDocument();
                dom.Load(stream);
                return dom.DocumentElement;
            }
        }

        public static TextReader LoadText(string resourcename)
        {
            return StreamToTextReader(LoadStream(resourcename, Assembly.GetCallingAssembly()));
        }

        public static TextReader LoadText(string resourcename, Assembly asm)
        {
            return StreamToTextReader(LoadStream(resourcename, asm));
        }

        public static TextReader LoadText(string resourcename, string asmname)
        {
            return StreamToTextReader(LoadStream(resourcename, asmname));
        }

        public static TextReader LoadClassText(string name, Type classtype)
        {
            return StreamToTextReader(LoadClassStream(name, classtype));
        }

        /// <summary>
        /// Unlike the string and XML node loaders, the stream stays open; the caller owns the
        /// returned reader, and disposing it closes the resource stream.
        /// </summary>
        private static TextReader StreamToTextReader(Stream stream)
        {
            return new StreamReader(stream);
        }

        public static XmlReader LoadXmlReader(string resourcename)
        {
            return StreamToXmlReader(LoadStream(resourcename, Assembly.GetCallingAssembly()));
        }

        public static XmlReader LoadXmlReader(string resourcename, Assembly asm)
        {
            return StreamToXmlReader(LoadStream(resourcename, asm));
        }

        public static XmlReader LoadXmlReader(string resourcename, string asmname)
        {
            return StreamToXmlReader(LoadStream(resourcename, asmname));
        }

        public static XmlReader LoadClassXmlReader(string name, Type classtype)
        {
            return StreamToXmlReader(LoadClassStream(name, classtype));
        }

        /// <summary>
        /// Also leaves the stream open for the returned reader, which the caller must dispose.
        /// </summary>
        private static XmlReader StreamToXmlReader(Stream stream)
        {
            return new XmlTextReader(stream);
        }
    }
}
