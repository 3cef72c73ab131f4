/*
 * Read-only view of one drop-down's state: its attribute definitions, original value, text and
 * value, null display text, a localization flag and the asset.
 */
using ElviRa.Meta;
using ElviRa.EntityStorage;

namespace ElviRa.Web.Util.ControlManager.Controls.DropDowns
{
	public interface IDropDownInfoLite
	{
		bool IsRelatedAssetClosed { get; }
		IAttributeDefinition AttributeDefinition { get; }
		IAttributeDefinition RelatedDisplayByAttributeDefinition { get; }
		string OriginalValue { get; }
		string Text { get; }
		string Value { get; }
		bool NeedsLocalization { get; }
		string NullDisplayText { get; }
		Asset Asset { get; }
	}
}
