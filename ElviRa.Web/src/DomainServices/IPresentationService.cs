/*
 * Presentation metadata per attribute token: visibility in an ambit, whether it is required,
 * display and column names, dropdown values and attribute type.
 */
using ElviRa.Web.Visibility;
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace ElviRa.Web.DomainServices {
	/// <summary>
	/// This local enum is separate from ElviRa.AttributeType, which the AttributeType method
	/// returns.
	/// </summary>
	public enum AttributeType {
		String,
		DateTime,
		Boolean,
		Long,
		ShortDate,
		ListValue
	}

	public interface IPresentationService {
		bool IsVisible(string attributeToken, Ambit ambit);
		bool IsRequired(string attributeToken);
		string DisplayNameOf(string attributeToken);
		string ColumnHeadingOf(string attributeToken);
		/// <summary>
		/// D is unconstrained, and the values come back as WebForms ListItem objects.
		/// </summary>
		IEnumerable<ListItem> GetDropDownValues<D>(string token, D fromDto);
		ElviRa.AttributeType AttributeType(string attributeToken);
		string NameOf(string attributeToken);
        bool CanDisplayCustomField(string attributeToken);
	}
}
