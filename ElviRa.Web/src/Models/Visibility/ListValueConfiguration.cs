/*
 * Wraps a list value for display with a settable visibility flag; the other members read through
 * to the underlying value.
 */
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.Visibility {
	public class ListValueConfiguration {
		private readonly ListValue _value;

		public bool IsVisible { get; set; }

		public string OidToken { get { return _value.OidToken; } }
		public string Name { get { return _value.Name; } }
		/// <summary>
		/// Description is cleaned with RichTextCleaner.CleanForDisplay before display.
		/// </summary>
		public string Description { get { return RichTextCleaner.CleanForDisplay(_value.Description); } }
		public bool Closed { get { return _value.Closed; } }

		public ListValueConfiguration(ListValue value, bool isVisible) {
			IsVisible = isVisible;
			_value = value;
		}
	}
}
