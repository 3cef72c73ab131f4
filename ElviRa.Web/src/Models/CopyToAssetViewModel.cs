/*
 * Holds what a copy-to picker view needs: an attribute definition that supplies the asset type
 * token and title, the choices, the input and lookup ids, and an action name and link key that
 * default to CopyToBacklog and Link'Copy.
 */
using System.Collections.Generic;
using ElviRa.Localization;

namespace ElviRa.Web.Models {
    public class CopyToAssetViewModel {
        private string _actionName = "CopyToBacklog";

        private string _linkActionResolveKey = "Link'Copy";

        /// <summary>
        /// Reads through PickerAttributeDefinition, so this and PickerTitle throw a null reference
        /// until it is set.
        /// </summary>
        public string AssetTypeToken => PickerAttributeDefinition.AssetType.Token;

        public string AssetListContextToken { get; set; }

        public IAttributeDefinition PickerAttributeDefinition { get; set; }

        public string PickerTitle => PickerAttributeDefinition.DisplayName;

        public V1LocalizableString Instructions { get; set; }

        public string ItemsProfilePath { get; set; }

        public IEnumerable<MoveToTargetDTO> PickerChoices { get; set; }

        public bool IsActionUnavailable { get; set; }

        public string InputId { get; set; }

        public string LookupId { get; set; }

        public string ActionName { get
            {
                return _actionName;
            }
            set
            {
                _actionName = value;
            }
        }

        public string LinkActionResolveKey { get
            {
                return _linkActionResolveKey;
            }
            set
            {
                _linkActionResolveKey = value;
            }
        }

        public IDictionary<string, object> LookupOptions { get; set; }
    }
}
