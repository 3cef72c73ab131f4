/*
 * Turns scope entries into select-list items for choosing which scope's field configuration to
 * edit.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Models.Visibility {
	public class FieldConfigurationScopes {
		public FieldConfigurationScopes(IEnumerable<ScopeForSelectList> scopes) {
			// Select is deferred, so each enumeration of Items re-enumerates the source scopes.
			Items = scopes.Select(s => new FieldConfigurationScopeSelectListItem(s));
		}

		public IEnumerable<FieldConfigurationScopeSelectListItem> Items { get; private set; }

		public string FirstValue {
			get {
				// With no items, the placeholder item yields an empty value.
				var first = Items.FirstOrDefault() ?? new FieldConfigurationScopeSelectListItem { Value = "" };
				return first.Value;
			}
		}
	}

	public class FieldConfigurationScopeSelectListItem : V1SelectListItem {
		public FieldConfigurationScopeSelectListItem() { }

		public FieldConfigurationScopeSelectListItem(ScopeForSelectList scope) {
			Closed = scope.Closed;
			Indent = scope.Indent;
			// An asterisk is appended to the display text of scopes that own their scheme.
			Text = scope.DisplayName + (scope.OwnsScheme ? "*" : "");
			Value = scope.OidToken;
			OwnsScheme = scope.OwnsScheme;
			SchemeOid = scope.SchemeOid;
		}

		public bool OwnsScheme { get; set; }
		public string SchemeOid { get; set; }
	}
}
