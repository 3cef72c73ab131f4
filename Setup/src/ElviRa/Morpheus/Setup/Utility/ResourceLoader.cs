/*
 * Reads embedded manifest resources from an assembly and returns them as a raw stream, a whole
 * string, a parsed XML root element, a text reader or an XML reader. Each family has overloads
 * that take the calling assembly, an explicit assembly, an assembly name, or a type whose
 * namespace prefixes the resource name and whose assembly is searched. Every path goes through
 * LoadStream, which throws instead of returning null. The string and XmlNode helpers close the
 * stream themselves, while the reader helpers hand ownership of the stream to the caller.
 */
using System;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Resources;

namespace ElviRa.Morpheus.Setup.Utility
{
	public class ResourceLoader
	{
		public static bool Exists( string resourcename)
		{
			// GetCallingAssembly here refers to whoever called this overload; the other
			// no-assembly overloads call it inline for the same reason, so the lookup targets the
			// caller's assembly and not this one.
			return Exists( resourcename, Assembly.GetCallingAssembly());
		}

		public static bool Exists( string resourcename, Assembly asm)
		{
			if ( asm == null)
				throw new ArgumentNullException( "asm");

			return asm.GetManifestResourceInfo( resourcename) != null;
		}

		public static bool Exists( string resourcename, string asmname)
		{
			if ( asmname == null)
				throw new ArgumentNullException( "asmname");

			// The assembly is loaded by name first, so an unknown name fails there before any
			// resource lookup.
			return Exists( resourcename, Assembly.Load( asmname));
		}

		public static bool Exists( string name, Type classtype)
		{
			if ( classtype == null)
				throw new ArgumentNullException( "classtype");

			// Resource names are qualified with the type's namespace, so a type in
			// "ElviRa.Morpheus.Setup.Utility" and name "a.xml" look up
			// "ElviRa.Morpheus.Setup.Utility.a.xml".
			string resourcename = classtype.Namespace + "." + name;
			Assembly asm = classtype.Assembly;

			return Exists( resourcename, asm);
		}

		public static Stream LoadStream( string resourcename)
		{
			return LoadStream( resourcename, Assembly.GetCallingAssembly());
		}
 
		public static Stream LoadStream( string resourcename, Assembly asm)
		{
			if ( asm == null)
				throw new ArgumentNullException( "asm");

			Stream stream = asm.GetManifestResourceStream( resourcename);

			// A missing resource becomes an exception, so callers never receive a null stream.
			if ( stream == null)
				throw new MissingManifestResourceException( resourcename);

			return stream;
		}
 
		public static Stream LoadStream( string resourcename, string asmname)
		{
			if ( asmname == null)
				throw new ArgumentNullException( "asmname");

			return LoadStream( resourcename, Assembly.Load( asmname));
		}

		public static Stream LoadClassStream( string name, Type classtype)
		{
			if ( classtype == null)
				throw new ArgumentNullException( "classtype");

			string resourcename = classtype.Namespace + "." + name;
			Assembly asm = classtype.Assembly;

			return LoadStream( resourcename, asm);
		}

		private static string StreamToString( Stream stream)
		{
			// Takes ownership of the stream and disposes both it and the reader after reading
			// everything.
			using ( stream)
 			using ( StreamReader reader = new StreamReader( stream))
				return reader.ReadToEnd();
		}

		public static string LoadString( string resourcename)
		{
			return StreamToString( LoadStream( resourcename, Assembly.GetCallingAssembly()));
		}
 
		public static string LoadString( string resourcename, Assembly asm)
		{
			return StreamToString( LoadStream( resourcename, asm));
		}
 
		public static string LoadString( string resourcename, string asmname)
		{
			return StreamToString( LoadStream( resourcename, asmname));
		}

		public static string LoadClassString( string name, Type classtype)
		{
			return StreamToString( LoadClassStream( name, classtype));
		}

		private static XmlNode StreamToXmlNode( Stream stream)
		{
			using ( stream)
			{
				XmlDocument xdoc = new XmlDocument();
				// With no resolver, external DTDs and entities referenced by the resource are not
				// fetched.
				xdoc.XmlResolver = null;
				xdoc.Load( stream);
				// The document is fully loaded in memory, so the returned root element stays
				// usable after the stream is disposed.
				return xdoc.DocumentElement;
			}
		}

		public static XmlNode LoadXml( string resourcename)
		{
			return StreamToXmlNode( LoadStream( resourcename, Assembly.GetCallingAssembly()));
		}
 
		public static XmlNode LoadXml( string resourcename, Assembly asm)
		{
			return StreamToXmlNode( LoadStream( resourcename, asm));
		}
 
		public static XmlNode LoadXml( string resourcename, string asmname)
		{
			return StreamToXmlNode( LoadStream( resourcename, asmname));
		}

		public static XmlNode LoadClassXml( string name, Type classtype)
		{
			return StreamToXmlNode( LoadClassStream( name, classtype));
		}

		private static TextReader StreamToTextReader( Stream stream)
		{
			// The stream is not disposed here; the caller owns the returned reader and disposing
			// it closes the stream.
			return new StreamReader( stream);
		}

		public static TextReader LoadText( string resourcename)
		{
			return StreamToTextReader( LoadStream( resourcename, Assembly.GetCallingAssembly()));
		}
 
		public static TextReader LoadText( string resourcename, Assembly asm)
		{
			return StreamToTextReader( LoadStream( resourcename, asm));
		}
 
		public static TextReader LoadText( string resourcename, string asmname)
		{
			return StreamToTextReader( LoadStream( resourcename, asmname));
		}

		public static TextReader LoadClassText( string name, Type classtype)
		{
 			return StreamToTextReader( LoadClassStream( name, classtype));
		}

		private static XmlReader StreamToXmlReader( Stream stream)
		{
			XmlTextReader reader = new XmlTextReader( stream);
			// No resolver is set, so external references are not fetched; the caller must dispose
			// the returned reader, which holds the open resource stream.
			reader.XmlResolver = null;
			return reader;
		}

		public static XmlReader LoadXmlReader( string resourcename)
		{
			return StreamToXmlReader( LoadStream( resourcename, Assembly.GetCallingAssembly()));
		}
 
		public static XmlReader LoadXmlReader( string resourcename, Assembly asm)
		{
			return StreamToXmlReader( LoadStream( resourcename, asm));
		}
 
		public static XmlReader LoadXmlReader( string resourcename, string asmname)
		{
			return StreamToXmlReader( LoadStream( resourcename, asmname));
		}

		public static XmlReader LoadClassXmlReader( string name, Type classtype)
		{
			return StreamToXmlReader( LoadClassStream( name, classtype));
		}
	}
}
