/*
 * Builds required and required-at-close validators for multi-value lookups. Each one is a custom
 * validator aimed at the lookup's updater, with a localized message keyed by the attribute's
 * display name, and is wrapped in an error span. The two builders differ only in the message key
 * prefix.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;

namespace ElviRa.Web.DomValidators
{
	public static class ValidateRequiredLookupExtensions
	{
		internal static IRenderable BuildRequiredValidator(this IValidateRequiredLookup it, ControlInfo info, IScriptSite scriptSite, string updaterID)
		{
			var validator = new MultiValueLookupRequiredDomValidator(scriptSite, updaterID)
			                	{ErrorMessage = Global.Loc.Resolve("Validation'Required'" + info.AttributeDefinition.DisplayName)};

			var span = new V1Span("error")
			       	{
			       		validator
			       	};
			// The span's error attribute repeats the validator's target, which the constructor set
			// to updaterID.
			span.Attributes.Add("error", validator.ControlToValidate);
			return span;
		}

		internal static IRenderable BuildRequiredAtCloseValidator(this IValidateRequiredLookup it, ControlInfo info, IScriptSite scriptSite, string updaterID)
		{
			var validator = new MultiValueLookupRequiredDomValidator(scriptSite, updaterID)
			                	{ErrorMessage = Global.Loc.Resolve("Validation'RequiredAtClose'" + info.AttributeDefinition.DisplayName)};

			var span = new V1Span("error")
			       	{
			       		validator
			       	};
			// Same wrapping as the required builder, so both kinds render identical markup apart
			// from the message.
			span.Attributes.Add("error", validator.ControlToValidate);
			return span;
		}

		private class MultiValueLookupRequiredDomValidator : CustomDomValidator
		{
			private readonly string _updaterID;

			public MultiValueLookupRequiredDomValidator(IScriptSite scriptSite, string updaterID)
				: base(scriptSite)
			{
				// The updater ID serves as the validation target and is also written separately as
				// an _updaterid attribute; the client check is V1.AssetLookup.ValidateRequired.
				ControlToValidate = _updaterID = updaterID;
				ClientValidationFunction = "V1.AssetLookup.ValidateRequired";
			}

			protected override void PreRenderBeginTag(System.Web.UI.HtmlTextWriter writer)
			{
				Attributes.Add("_updaterid", _updaterID);
				base.PreRenderBeginTag(writer);
			}
		}
	}
}
