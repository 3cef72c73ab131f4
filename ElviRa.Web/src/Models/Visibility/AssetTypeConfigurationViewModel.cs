/*
 * Wraps one asset type's configuration for display. Attribute fields are sorted by their localized
 * name, while list-type fields keep the order in which they were built.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.Visibility {
	public class AssetTypeConfigurationViewModel {
		private readonly IAssetTypeConfiguration _configuration;
		private readonly ILocalizer _localizer;
		private readonly FieldConfigurationViewModel _fieldConfigurationViewModel;

		public AssetTypeConfigurationViewModel(IAssetTypeConfiguration configuration, ILocalizer localizer, FieldConfigurationViewModel fieldConfigurationViewModel) {
			_configuration = configuration;
			_localizer = localizer;
			_fieldConfigurationViewModel = fieldConfigurationViewModel;
		}

		public IEnumerable<AttributeConfigurationViewModel> Fields {
			get {
				// The wrappers are rebuilt on each access and share the page-level view model, so
				// they all read the same scheme and requiredness flags.
				var fields = _configuration.Fields.Select(f => new AttributeConfigurationViewModel(f, _fieldConfigurationViewModel, _localizer));
				return !_configuration.IsListType
					? fields.OrderAlphabeticallyBy(f => _localizer.Resolve(f.Name))
					: fields;
			}
		}

		public string Name { get { return _configuration.Name; } }
		public string Token { get { return _configuration.Token; } }
		/// <summary>
		/// Returns a localization key that selects the list-fields or the fields heading.
		/// </summary>
		public string FieldTitle { get { return _configuration.IsListType ? "Heading'Fields'ListFields" : "Heading'Fields'Fields"; } }
	}
}
