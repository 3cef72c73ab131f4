/*
 * Gives a link display's editor one client-side regex validator, which requires the value to start
 * with a URL scheme and reports a localized format message.
 */
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager.Controls
{
	public class LinkURLDisplay : LinkDisplay
	{
		public LinkURLDisplay(IScriptSite scriptSite, ILocalizer localizer, IMetaModel metaModel, IUpdaterSite updaterSite) : base(scriptSite, localizer, metaModel, updaterSite) { }

		protected override IEnumerable<BaseDomValidator> BuildValidators(string id, IAttributeDefinition attributeDefinition) {
			const string schemePrefix = @"^([a-zA-Z][0-9a-zA-Z+\-\.]*:).*";
			yield return new RegexDomValidator(ScriptSite)
				{
					ErrorMessage = Localizer.Resolve("Validation'URLFormat"),
					ValidationExpression = schemePrefix,
					ControlToValidate = id
				};
		}
	}
}
