/*
 * Configures a direct selection: a nullable bool value, so it can also be unset, and resolver
 * values for the selected and unselected states.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Filters {

	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public interface IClientDirectSelectionConfiguration : IClientRendererConfiguration {
		Nullable<bool> value { get; }
		String resolverValueWhenSelected { get; }
		String resolverValueWhenUnSelected { get; }
	}
}
