using ElviRa.Web.Controls;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using System.Collections.Generic;

namespace ElviRa.Web.ControlManager.Controls
{
	/// <summary>
	/// A text link whose editor limits input to 25 characters. The limit is set both as the text
	/// box's MaxLength and as a client-side length validator with a localized message.
	/// </summary>
	public class TextLinkWithLimitedLength : TextLink
	{
		private const int MaxLength = 25;

		public TextLinkWithLimitedLength(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite, IUrlResolver urlResolver) 
			: base(scriptSite, localizer, updaterSite, urlResolver) { }

		protected override IEnumerable<BaseDomValidator> BuildValidators(string id, IAttributeDefinition attributeDefinition)
		{
			// For the attribute Name on a Story asset, the key is
			// FormatError'LimitedTextLength'Name'Story. string.Format then puts 25 into any {0}
			// placeholder.
			string textLimitError = Localizer.Resolve("FormatError'LimitedTextLength'" + attributeDefinition.Name + "'" + attributeDefinition.AssetType.Token);

			yield return new TextLengthDomValidator(ScriptSite)
				{
					ErrorMessage = string.Format(textLimitError, MaxLength),
					ControlToValidate = id,
					MaximumLength = MaxLength
				};
		}

		protected override void ModifyTextBox(V1TextBox textBox, ControlInfo info)	{
			textBox.MaxLength = MaxLength;
		}
	}
}
