/*
 * Configures a duration input: an untyped value, lookup units, and integer min and max bounds.
 */
using System.Diagnostics.CodeAnalysis;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Filters {

	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public interface IClientDurationRendererConfiguration : IClientRendererConfiguration {
		object value { get; }
		LookupValueInfo[] units { get; }
		int min { get; }
		int max { get; }
	}
}
