using System.Collections.Generic;
using System.Web;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Details {
	/// <summary>
	/// This class is the type of element of the CustomFields enumeration of summary objects.
	/// </summary>
	public class FieldOrderGroup : List<object> {

		/// <summary>
		/// True only for a group holding a single rich text field that has a value; an empty group
		/// or an empty rich text field gives false.
		/// </summary>
		public bool IsRichTextGroup {
			get {
				return Count == 1 && this[0] is RichTextFieldViewModel && (this[0] as RichTextFieldViewModel).HasValue;
			}
		}
	}
}
