/*
 * Turns a named HTML template into final markup plus any images that must travel with it.
 * HtmlTemplateProcessor loads the template text through an IHtmlTemplateResourceLoader and finds
 * quoted src attributes. It loads each distinct target through the same loader, then rewrites the
 * matching attributes using an IHtmlTemplateResourceResolver. The loaders read either embedded
 * resources under "resources." or files under the application's Custom folder. The resolvers
 * either point at "cid:" attachments, which are returned for attaching, or inline base64 data
 * URIs, in which case no resources are returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Resources;

namespace ElviRa.Web.Eventing
{
    public class ProcessedHtmlTemplate
    {
        public string ProcessedValue;
        /// <summary>
        /// Empty when the resolver inlines resources; otherwise each loaded resource to be sent
        /// alongside the HTML.
        /// </summary>
        public IEnumerable<EmbeddedResource> Resources;
    }

    /// <summary>
    /// Equality and hashing use Id and ContentType only, ignoring Content, and compare Id
    /// case-sensitively, even though the processor's dictionary keys ignore case.
    /// </summary>
    public class EmbeddedResource
    {
        public readonly string Id;
        public readonly string ContentType;

        public EmbeddedResource(string id, string contentType)
        {
            Id = id;
            ContentType = contentType;
        }

        public Stream Content;

        public bool Equals(EmbeddedResource other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.Id, Id) && Equals(other.ContentType, ContentType);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof (EmbeddedResource)) return false;
            return Equals((EmbeddedResource) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines both hashes with the factor 397, treating null as 0, so that equal
                // Id/ContentType pairs hash alike; unchecked lets the multiplication wrap.
                return ((Id != null ? Id.GetHashCode() : 0)*397) ^ (ContentType != null ? ContentType.GetHashCode() : 0);
            }
        }

        public static bool operator ==(EmbeddedResource left, EmbeddedResource right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(EmbeddedResource left, EmbeddedResource right)
        {
            return !Equals(left, right);
        }
    }

    public class HtmlTemplateEmbeddedResourceLoader : IHtmlTemplateResourceLoader
    {
        private readonly Type _type;

        public HtmlTemplateEmbeddedResourceLoader()
        {
            // Every lookup passes HtmlTemplateProcessor's type to ResourceLoader, with
            // "resources." put in front of the name.
            _type = typeof (HtmlTemplateProcessor);
        }

        public Stream LoadStream(string resourceName)
        {
            return ResourceLoader.LoadClassStream("resources." + resourceName, _type);
        }

        public string LoadString(string resourceName)
        {
            return ResourceLoader.LoadClassString("resources." + resourceName, _type);
        }
    }

    public abstract class HtmlTemplateFileResourceLoaderBase : IHtmlTemplateResourceLoader
    {
        protected abstract string PhysicalPath(string file);

        public Stream LoadStream(string resourceName)
        {
            return ReadFile(resourceName, ReadAsStream);
        }

        public string LoadString(string resourceName)
        {
            return ReadFile(resourceName, ReadAsString);
        }

        /// <summary>
        /// The FileStream is disposed as soon as read returns, so read must copy out anything it
        /// needs; ReadAsStream does this with a MemoryStream.
        /// </summary>
        private T ReadFile<T>(string file, Func<FileStream, T> read)
        {
            var path = PhysicalPath(file);

            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                return read(stream);
        }

        private static Stream ReadAsStream(FileStream stream)
        {
            // The capacity is taken from the file length. Seeking back to 0 lets readers start at
            // the first byte instead of the end left by CopyTo.
            var memoryStream = new MemoryStream((int) stream.Length);

            stream.CopyTo(memoryStream);
            memoryStream.Seek(0, SeekOrigin.Begin);

            return memoryStream;
        }

        private static string ReadAsString(FileStream stream)
        {
            // Passing true detects the encoding from a byte order mark when one is present.
            using (var reader = new StreamReader(stream, true))
                return reader.ReadToEnd();
        }
    }

    public class HtmlTemplateCustomResourceLoader : HtmlTemplateFileResourceLoaderBase
    {
        private readonly Util.IWebApplicationConfiguration _config;

        public HtmlTemplateCustomResourceLoader(Util.IWebApplicationConfiguration config)
        {
            _config = config;
        }

        protected override string PhysicalPath(string file)
        {
            // For example, "logo.png" becomes "<ApplicationPhysicalPath>\Custom\logo.png" on
            // Windows paths.
            return Path.Combine(_config.ApplicationPhysicalPath, "Custom", file);
        }
    }

    public class HtmlTemplateLinkedResourceResolver : IHtmlTemplateResourceResolver
    {
        public string ResolveResource(EmbeddedResource resource)
        {
            // For example, Id "logo.png" gives "cid:logo.png". AreResourcesInlined is false, so
            // ProcessTemplate returns the resources for attaching under those ids.
            return "cid:" + resource.Id;
        }

        public bool AreResourcesInlined { get { return false; } }
    }

    public class HtmlTemplateInlineResourceResolver : IHtmlTemplateResourceResolver
    {
        public string ResolveResource(EmbeddedResource resource)
        {
            // Produces "data:<ContentType>;base64,<data>". InsertLineBreaks breaks the base64 text
            // every 76 characters.
            string data = Convert.ToBase64String(GetBytes(resource.Content), Base64FormattingOptions.InsertLineBreaks);
            return "data:" + resource.ContentType + ";base64," + data;
        }

        private static byte[] GetBytes(Stream stream)
        {
            MemoryStream memoryStream = stream as MemoryStream ?? LoadIntoMemory(stream);
            return memoryStream.GetBuffer();
        }

        private static MemoryStream LoadIntoMemory(Stream stream)
        {
            var result = new MemoryStream((int) stream.Length);
            // No seek is needed afterwards, because GetBuffer reads the underlying array
            // regardless of position.
            stream.CopyTo(result);
            return result;
        }

        public bool AreResourcesInlined { get { return true; } }
    }

    public class HtmlTemplateProcessor : IHtmlTemplateProcessor
    {
        /// <summary>
        /// Case-insensitive, so "PNG" and "png" map alike; other extensions fall back to
        /// application/octet-stream in GetContentType.
        /// </summary>
        private static readonly IDictionary<string, string> MimeTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"png", "image/png"},
            {"gif", "image/gif"},
            {"jpg", "image/jpeg"},
        };

        /// <summary>
        /// Matches src = "..." or src='...', with optional spaces around "=" and in any letter
        /// case. The value must be non-empty and must not start with $, ^ or the quote, so src="$x"
        /// placeholders are left alone. ExplicitCapture keeps only the attr and value groups.
        /// </summary>
        private static readonly Regex ResourceNamePattern =
            new Regex(@"\b(?<attr>src)\s*\=\s*((""(?<value>[^\$^""][^""]*)"")|('(?<value>[^\$^'][^']*)'))",
                RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture |
                RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private readonly IHtmlTemplateResourceLoader _loader;
        private readonly IHtmlTemplateResourceResolver _resolver;

        public HtmlTemplateProcessor(IHtmlTemplateResourceLoader loader, IHtmlTemplateResourceResolver resolver)
        {
            _loader = loader;
            _resolver = resolver;
        }

        /// <summary>
        /// The steps must run in this order: parse references, load them, then rewrite. Only
        /// references that loaded are rewritten.
        /// </summary>
        public ProcessedHtmlTemplate ProcessTemplate(string templateName)
        {
            string template = LoadTemplate(templateName);

            IEnumerable<string> refs = ParseResouceReferences(template);

            IDictionary<string, EmbeddedResource> resources = LoadResources(refs);

            return new ProcessedHtmlTemplate
            {
                ProcessedValue = FormatResourceReferences(template, resources),
                Resources = _resolver.AreResourcesInlined ? new EmbeddedResource[0] : resources.Values,
            };
        }

        private string LoadTemplate(string templateName)
        {
            return _loader.LoadString(templateName);
        }

        /// <summary>
        /// Values are HTML-decoded, so "a&amp;amp;b.png" becomes "a&amp;b.png", and de-duplicated
        /// ignoring case, so each target is loaded once.
        /// </summary>
        private static IEnumerable<string> ParseResouceReferences(string template)
        {
            MatchCollection matches = ResourceNamePattern.Matches(template);
            return matches
                .Cast<Match>()
                .Select(match => HttpUtility.HtmlDecode(match.Groups["value"].Value))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        private IDictionary<string, EmbeddedResource> LoadResources(IEnumerable<string> refs)
        {
            return refs
                .Select(id => new EmbeddedResource(id, GetContentType(id)) { Content = RetrieveContent(id) })
                .Where(resource => resource.Content != null)
                .ToDictionary(resource => resource.Id, StringComparer.OrdinalIgnoreCase);
        }

        private string FormatResourceReferences(string template, IDictionary<string, EmbeddedResource> resources)
        {
            // Rewrites each matched attribute as attr="..." in double quotes, keeping the original
            // attr spelling and attribute-encoding the resolved value.
            return ResourceNamePattern.Replace(template, match =>
            {
                string attr = match.Groups["attr"].Value;
                string refName = HttpUtility.HtmlDecode(match.Groups["value"].Value);

                if (!resources.ContainsKey(refName))
                    return match.Value;

                return attr + "=\"" + HttpUtility.HtmlAttributeEncode(_resolver.ResolveResource(resources[refName])) + "\"";
            });
        }

        private Stream RetrieveContent(string file)
        {
            try
            {
                return _loader.LoadStream(file);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string GetContentType(string file)
        {
            // The last dot-separated part is the extension. "img/logo.PNG" gives image/png, while
            // "logo" with no dot, or "a.svg", gives application/octet-stream.
            var parts = file.Split('.');
            var extension = parts[parts.Length - 1];
            var mimeTypeExists = parts.Length > 1 && MimeTypes.ContainsKey(extension);
            return mimeTypeExists ? MimeTypes[extension] : "application/octet-stream";
        }
    }
}
