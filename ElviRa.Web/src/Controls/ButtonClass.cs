using System;
using System.Web;

namespace ElviRa.Web.Controls {
	/// <summary>
	/// Registry of named button styles that map a type name to a CSS class.
	/// </summary>
	public static class ButtonClass
	{
		/// <summary>
		/// Button type with individual classes
		/// </summary>
		public class ButtonType
		{
			private readonly string _type;

			public string ClassName { get;}

			/// <summary>
			/// Each instance registers itself by name, so a duplicate name throws during static
			/// initialisation.
			/// </summary>
			private ButtonType(string type, string className)
			{
				this._type = type;
				this.ClassName = className;

				_types.Add(_type, this);
			}

			public override string ToString()
			{
				return _type;
			}

			/// <summary>
			/// Lookup ignores case; type must not be null, or the dictionary throws.
			/// </summary>
			public static bool TryGet(string type, out ButtonType buttonType)
			{
				return _types.TryGetValue(type, out buttonType);
			}

			/// <summary>
			/// Must stay declared above the instances: static fields initialise in textual order,
			/// so moving it below leaves the registry null when they register.
			/// </summary>
			private static readonly System.Collections.Generic.IDictionary<string, ButtonType> _types = new System.Collections.Generic.Dictionary<string, ButtonType>(StringComparer.OrdinalIgnoreCase);

			/// <summary>
			/// Expected to be overridden by css class.
			/// </summary>
			public static readonly ButtonType generic = new ButtonType("generic","generic");

			/// <summary>
			/// Single style to be consistent across ElviRa.
			/// </summary>
			public static readonly ButtonType standard = new ButtonType("standard", "standard-btn");

			/// <summary>
			/// Use in popups / edit mode to affirm an action.
			/// </summary>
			public static readonly ButtonType save = new ButtonType("save", "confirm-btn");

			/// <summary>
			/// Use in popups / edit mode to affirm an action.
			/// </summary>
			public static readonly ButtonType apply = new ButtonType("apply", "confirm-btn");

			/// <summary>
			/// Use in popups / edit mode to affirm an action.
			/// </summary>
			public static readonly ButtonType go = new ButtonType("go", "confirm-btn");

			/// <summary>
			/// Use in popups / edit mode to affirm an action.
			/// </summary>
			public static readonly ButtonType ok = new ButtonType("ok", "confirm-btn");

			/// <summary>
			/// Use in popups / edit mode to affirm an action.
			/// </summary>
			public static readonly ButtonType toggle = new ButtonType("toggle", "toggle-btn");

			/// <summary>
			/// Use in popups / edit mode to affirm an action.
			/// </summary>
			public static readonly ButtonType confirm = new ButtonType("confirm", "confirm-btn");

			/// <summary>
			/// Use in popups / edit mode to affirm an action.
			/// </summary>
			public static readonly ButtonType inlineconfirm = new ButtonType("inlineconfirm", "inline-confirm-btn");

			/// <summary>
			/// Use in popups / edit mode to cancel an action.
			/// </summary>
			public static readonly ButtonType inlinecancel = new ButtonType("inlinecancel", "inline-cancel-btn");

			/// <summary>
			/// Use alternate colored / whited button.
			/// </summary>
			public static readonly ButtonType alt = new ButtonType("alt", "alt-btn");

			/// <summary>
			/// Use as a report button.
			/// </summary>
			public static readonly ButtonType report = new ButtonType("report", "report-btn");

			/// <summary>
			/// Use as a reset button.
			/// </summary>
			public static readonly ButtonType reset = new ButtonType("reset", "cancel-btn");

			/// <summary>
			/// Use as a reset to defaults button.
			/// </summary>
			public static readonly ButtonType resetdefaults = new ButtonType("resetdefaults", "cancel-btn");

			/// <summary>
			/// Use as a preview button.
			/// </summary>
			public static readonly ButtonType preview = new ButtonType("preview", "preview-btn");

			/// <summary>
			/// Use as a upload button.
			/// </summary>
			public static readonly ButtonType upload = new ButtonType("upload", "upload-btn");

			/// <summary>
			/// Use in modal dialogs to close window.
			/// </summary>
			public static readonly ButtonType closewindow = new ButtonType("closewindow", "closewindow-btn");

			/// <summary>
			/// Use in popups / edit mode to cancel an action.
			/// </summary>
			public static readonly ButtonType cancel = new ButtonType("cancel", "cancel-btn");

			/// <summary>
			/// Use as a delete button.
			/// </summary>
			public static readonly ButtonType delete = new ButtonType("delete", "delete-btn");

			/// <summary>
			/// Use as a create button.
			/// </summary>
			public static readonly ButtonType create = new ButtonType("create", "create-btn");

			/// <summary>
			/// Use as a config button.
			/// </summary>
			public static readonly ButtonType config = new ButtonType("config", "config-btn");

			/// <summary>
			/// Use as a grid configuration button.
			/// </summary>
			public static readonly ButtonType gridconfig = new ButtonType("gridconfig", "inline-config-btn");

			/// <summary>
			/// Use as a grid configuration button for inline grids.
			/// </summary>
			public static readonly ButtonType inlineconfig = new ButtonType("inlineconfig", "inline-config-btn");

			/// <summary>
			/// Use as a iconic button.
			/// </summary>
			public static readonly ButtonType iconButton = new ButtonType("iconButton", "iconButton");

			/// <summary>
			/// Use as a filter button.
			/// </summary>
			public static readonly ButtonType filter = new ButtonType("filter", "filter-btn");

			/// <summary>
			/// Use as a grid row / link style button.
			/// </summary>
			public static readonly ButtonType gridrow = new ButtonType("gridrow", "grid-row-btn");

			/// <summary>
			/// Use as a grid multi-action button.
			/// </summary>
			public static readonly ButtonType gridmultiaction = new ButtonType("gridmultiaction", "inline-multi-action-btn");

			/// <summary>
			/// Use as a grid multi-action button.
			/// </summary>
			public static readonly ButtonType inlinemultiaction = new ButtonType("inlinemultiaction", "inline-multi-action-btn");

			/// <summary>
			/// Use as a grid row / link style button.
			/// </summary>
			public static readonly ButtonType edit = new ButtonType("edit", "edit-btn");
		}
	}
}
