using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace ElviRa.Web.Eventing {
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public interface IHtmlTemplateResourceLoader {
		Stream LoadStream(string resourceName);
		/// <summary>
		/// Reads a resource either as a stream or as a string.
		/// </summary>
		string LoadString(string resourceName);
	}
}
