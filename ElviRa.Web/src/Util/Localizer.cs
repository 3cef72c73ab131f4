/*
 * ILocalizer adds a code page, a last change time, bulk resolution of many keys, a change
 * signature and a template stack to the localization resolver; IRefreshingLocalizer adds only
 * Refresh.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Util
{
	public interface ILocalizer : ElviRa.Localization.ILocalizerResolver
	{
		int CodePage { get; }

		DateTime LastChangeTimeUtc { get; }

		IDictionary<string, string> ResolveAll(IEnumerable<string> localizationKeys);

		/// <summary>
		/// Changes whenever any localized text changes.
		/// </summary>
		string Signature { get; }

		ElviRa.Localization.TemplateStack GetTemplateStack();
	}

	public interface IRefreshingLocalizer
	{
		void Refresh();
	}
}
