/*
 * Holds what a move-to picker view needs, like the copy-to model, plus a profile path for
 * non-effected items and a title override. The action name and link key default to moveToMe and
 * Link'Move.
 */
using System.Collections.Generic;
using ElviRa.Localization;

namespace ElviRa.Web.Models {
    public class MoveToAssetViewModel {
        private string _actionName = "moveToMe";

        private string _linkActionResolveKey = "Link'Move";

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

        public string NonEffectedItemsProfilePath { get; set; }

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

        /// <summary>
        /// PickerTitle does not read this; it always returns the attribute's display name.
        /// </summary>
        public string OverridePickerTitle { get; set; }
    }
}
