/*
 * Page-level view model for field configuration. It exposes the visible asset types as sorted
 * child view models and passes itself to each child, so every field reads the same scheme and
 * requiredness flags.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.Visibility {
	public class FieldConfigurationViewModel {
		protected readonly ILocalizer _localizer;
		protected FieldConfiguration _model;

		/// <summary>
		/// This constructor leaves _model null, so the model-backed properties depend on a subclass
		/// assigning the protected field.
		/// </summary>
		public FieldConfigurationViewModel(ILocalizer localizer) {
			_localizer = localizer;
		}

		public FieldConfigurationViewModel(FieldConfiguration model, ILocalizer localizer) {
			_model = model;
			_localizer = localizer;
		}

		public virtual string WorkspaceMessage {
			get {
				return string.Empty;
			}
		}

		public IEnumerable<AssetTypeConfigurationViewModel> AssetTypes {
			get {
				// Asset types that are not visible are skipped, and the rest are sorted by their
				// localized name.
				return _model.AssetTypes
					.Where(config => config.IsVisible)
					.OrderAlphabeticallyBy(config => _localizer.Resolve(config.Name))
					.Select(config => new AssetTypeConfigurationViewModel(config, _localizer, this));
			}
		}

		public bool SchemeIsEditable {
			get {
				return _model.SchemeIsEditable;
			}
		}

		public bool RequirednessIsEditable {
			get {
				return _model.RequirednessIsEditable;
			}
		}

		public bool CanManageScheme {
			get {
				return _model.CanManageScheme;
			}
		}

		public virtual bool IsRequiredAtClose {
			get {
				return _model.IsRequiredAtClose;
			}
		}

		public bool IsRequiredAtCloseEnabled {
			get {
				// Read from the feature toggles through the locator on each access, not from the
				// model.
				return Locator.Resolve<FeatureToggles>().IsRequiredAtCloseEnabled;
			}
		}

		public string SchemeOwner {
			get { return _model.SchemeOwner; }
		}

		public string Scheme {
			get { return _model.Scheme; }
		}
	}
}
