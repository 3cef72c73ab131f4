/*
 * Maps a requested XSL stylesheet path to a file inside the web application, checks it, compiles
 * it with XslCompiledTransform and keeps the compiled result in the ASP.NET runtime cache until
 * the file changes. Load runs all path checks before it touches the cache. The private constructor
 * reads the file once, hashes the bytes and loads the transform from that same buffer. Transform
 * applies the compiled stylesheet to an XML string and returns a content type based on the
 * stylesheet's output method.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Caching;
using System.Xml;
using System.Xml.Xsl;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Util;

namespace ElviRa.Web.Api {
    public sealed class ServerStylesheet {
        /// <summary>
        /// Lookup and insert happen under one lock, so one thread compiles a given uncached file
        /// while others wait and then find it cached.
        /// </summary>
        private static readonly object CacheLock = new object();

        public readonly string Hash;
        public readonly string PhysicalPath;

        private readonly XslCompiledTransform _transform = new XslCompiledTransform();

        private ServerStylesheet(string path) {
            PhysicalPath = path;

            var content = File.ReadAllBytes(PhysicalPath);
            // The hash is uppercase hex of the SHA-256 digest with the dashes removed, so it is 64
            // characters long.
            Hash = BitConverter.ToString(CryptoHash.SHA256.ComputeHash(content)).Replace("-", "");

            using(var stream = new MemoryStream(content))
            using(var fileReader = XmlReader.Create(stream, ReaderSettings)) {
                // XsltSettings.Default leaves the document() function and embedded scripts
                // disabled.
                _transform.Load(fileReader, XsltSettings.Default, null);
            }
        }

        public static ServerStylesheet Load(string selector, string applicationPath) {
            // Strips the application path, so with applicationPath "/app" both "/app/xsl/a.xsl"
            // and "xsl/a.xsl" become "xsl/a.xsl".
            var relative = selector.Replace('\\', '/');
            var root = applicationPath.TrimEnd('/') + "/";
            if(relative.StartsWithIgnoringCase(root)) {
                relative = relative.Substring(root.Length);
            }

            if(relative.IndexOfAny(new[] { ':', '?', '#', '\0' }) >= 0) {
                throw new ClientHttpException(HttpStatusCode.BadRequest, "Stylesheet must be inside the application.");
            }

            // Empty segments from leading, doubled or trailing slashes are rejected, as are
            // segments ending in '.' or a space, which also excludes "." and "..". A rooted path
            // outside the application, such as "/other/a.xsl", fails here on its empty first
            // segment.
            foreach(var segment in relative.Split('/')) {
                if(segment.Length == 0 || segment.EndsWithOrdinal(".") || segment.EndsWithOrdinal(" ")) {
                    throw new ClientHttpException(HttpStatusCode.BadRequest, "Invalid stylesheet path.");
                }
            }

            // siteRoot ends in exactly one separator, so the prefix test below cannot match a
            // sibling folder whose name starts with the same text.
            var siteRoot = Path.GetFullPath(System.Web.Hosting.HostingEnvironment.MapPath("~/")).TrimEnd(Path.DirectorySeparatorChar);
            siteRoot = siteRoot + Path.DirectorySeparatorChar;
            string full;
            try {
                full = Path.GetFullPath(Path.Combine(siteRoot, relative.Replace('/', Path.DirectorySeparatorChar)));
            } catch(ArgumentException) {
                throw new ClientHttpException(HttpStatusCode.BadRequest, "Invalid stylesheet path.");
            } catch(PathTooLongException) {
                throw new ClientHttpException(HttpStatusCode.BadRequest, "Stylesheet path is too long.");
            }

            // The resolved file must lie under siteRoot and end in .xsl or .xslt, compared without
            // regard to case.
            if(!full.StartsWithIgnoringCase(siteRoot)
                    || (!Path.GetExtension(full).EqualsIgnoringCase(".xsl")
                    && !Path.GetExtension(full).EqualsIgnoringCase(".xslt"))) {
                throw new ClientHttpException(HttpStatusCode.BadRequest, "Stylesheet must be an XSL file inside the application.");
            }

            // Each level is checked, from the file itself up to the root. Every one must exist and
            // none may be a reparse point. The length test stops at the root folder, whose path is
            // one character shorter than siteRoot because siteRoot ends in a separator.
            for(var item = full; item.Length >= siteRoot.Length - 1; item = Path.GetDirectoryName(item)) {
                if(!File.Exists(item) && !Directory.Exists(item)) {
                    throw new ClientHttpException(HttpStatusCode.NotFound, "Stylesheet not found.");
                }
                if((File.GetAttributes(item) & FileAttributes.ReparsePoint) != 0) {
                    throw new ClientHttpException(HttpStatusCode.BadRequest, "Stylesheet paths cannot contain links.");
                }
            }

            // The key combines the type name with the full path, so each file has its own cache
            // entry.
            var key = typeof(ServerStylesheet).FullName + ":" + full;
            lock(CacheLock) {
                var cached = System.Web.HttpRuntime.Cache[key] as ServerStylesheet;
                if(cached != null) {
                    return cached;
                }

                // The file dependency evicts the entry when the file changes. If compiling throws,
                // the unused dependency is disposed and the exception is passed on.
                var cacheDependency = new CacheDependency(full);
                try {
                    var result = new ServerStylesheet(full);
                    System.Web.HttpRuntime.Cache.Insert(key, result, cacheDependency);
                    return result;
                } catch {
                    cacheDependency.Dispose();
                    throw;
                }
            }
        }

        public string Transform(string xml, Stream output) {
            // The settings are cloned so that per-call changes leave the compiled transform
            // untouched: UTF-8 without a byte order mark, no character checking, and the caller's
            // stream left open.
            var settings = _transform.OutputSettings.Clone();
            settings.Encoding = new UTF8Encoding(false);
            settings.CheckCharacters = false;
            settings.CloseOutput = false;

            using(var reader = XmlReader.Create(new StringReader(xml), ReaderSettings))
            using(var writer = XmlWriter.Create(output, settings)) {
                _transform.Transform(reader, null, writer);

                // The stylesheet's output method picks the content type: html gives text/html,
                // text gives text/plain, and any other method gives application/xml.
                switch(writer.Settings.OutputMethod) {
                    case XmlOutputMethod.Html:
                        return "text/html";
                    case XmlOutputMethod.Text:
                        return "text/plain";
                    default:
                        return "application/xml";
                }
            }
        }

        /// <summary>
        /// A new settings object is built on each access: DTDs are prohibited, there is no resolver
        /// for external resources, and character checking is off. Both the stylesheet file and the
        /// XML being transformed are read with these settings.
        /// </summary>
        private static XmlReaderSettings ReaderSettings {
            get {
                return new XmlReaderSettings {
                    DtdProcessing = DtdProcessing.Prohibit,
                    XmlResolver = null,
                    CheckCharacters = false
                };
            }
        }
    }
}
