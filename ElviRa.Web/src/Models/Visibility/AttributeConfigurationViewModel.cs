/*
 * Presents one field configuration to the view. Per-field data is combined with page-level flags
 * from the shared FieldConfigurationViewModel to decide which checkboxes are disabled.
 */
using System.Collections.Generic;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.Visibility {
	public class AttributeConfigurationViewModel {
		private readonly IFieldConfiguration _configuration;
		private readonly FieldConfigurationViewModel _fieldConfigurationViewModel;
		private readonly ILocalizer _localizer;

		public AttributeConfigurationViewModel(IFieldConfiguration configuration, FieldConfigurationViewModel fieldConfigurationViewModel, ILocalizer localizer) {
			_configuration = configuration;
			_fieldConfigurationViewModel = fieldConfigurationViewModel;
			_localizer = localizer;
		}

		public string Name { get { return _configuration.Name; } }
		/// <summary>
		/// Description is passed through StripHtml, so only plain text reaches the view.
		/// </summary>
		public string Description { get { return RichTextCleaner.StripHtml(_configuration.Description); } }
		public bool LocalizeDescription { get { return _configuration.LocalizeDescription; } }
		public string Type { get { return _configuration.Type; } }
		public bool Required { get { return _configuration.Required; } }
		public bool Display { get { return _configuration.Display; } }
		public bool Importantness { get { return _configuration.Importantness; } }
		public string Token { get { return _configuration.Token; } }

		/// <summary>
		/// Disabled when either the field forbids the change or the scheme as a whole is not
		/// editable.
		/// </summary>
		public bool DisableImportantness { get { return !_configuration.CanEditImportantness || !SchemeIsEditable; } }
		public bool DisableDisplay { get { return !_configuration.CanEditDisplay || !SchemeIsEditable; } }
		public bool SchemeIsEditable { get { return _fieldConfigurationViewModel.SchemeIsEditable; } }

		/// <summary>
		/// Requiredness is gated by the page's RequirednessIsEditable rather than SchemeIsEditable,
		/// combined with the field's own CanEditRequiredness.
		/// </summary>
		public bool DisableRequired {
			get {
				return !_fieldConfigurationViewModel.RequirednessIsEditable || !_configuration.CanEditRequiredness;
			}
		}

		public bool HasListValues {
			get {
				return _configuration.HasListValues;
			}
		}

		public IEnumerable<ListValueConfiguration> ListValues {
			get {
				return _configuration.ListValues;
			}
		}
	}
}
