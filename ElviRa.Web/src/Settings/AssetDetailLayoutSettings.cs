/*
 * Exposes the asset detail page's layout choices as typed properties, each kept as a string in the
 * user profile under an AssetDetails/ key. Each getter parses the stored text and falls back to
 * True for the flags and 50 for the column width when the value is null. Each setter writes the
 * value's ToString form, which the getters parse back.
 */
using ElviRa.Web.Controllers;
using ElviRa.Web.Config.Profile;

namespace ElviRa.Web.Settings {

    public class AssetDetailLayoutSettings : IAssetDetailLayoutSettings {
        private readonly UserProfile _userProfile;
        public AssetDetailLayoutSettings(UserProfile userProfile) { 
            _userProfile = userProfile; 
        }

        public bool IsRichTextFirst {
            // This reads the key IsRichTextOnLeft. A stored value other than True or False (in any
            // case) makes bool.Parse throw instead of using the default.
            get { return bool.Parse(_userProfile["AssetDetails/IsRichTextOnLeft"].Value ?? "True"); }
            set { _userProfile["AssetDetails/IsRichTextOnLeft"].Value = value.ToString(); }
        }

        public bool IsColumns {
            get { return bool.Parse(_userProfile["AssetDetails/IsColumns"].Value ?? "True"); }
            set { _userProfile["AssetDetails/IsColumns"].Value = value.ToString(); }
        }

        public bool IsDescriptionExpanded {
            get { return bool.Parse(_userProfile["AssetDetails/IsDescriptionExpanded"].Value ?? "True"); }
            set { _userProfile["AssetDetails/IsDescriptionExpanded"].Value = value.ToString(); }
        }

        public int LeftColumnWidth {
            get { return int.Parse(_userProfile["AssetDetails/LeftColumnWidth"].Value ?? "50"); }
            set { _userProfile["AssetDetails/LeftColumnWidth"].Value = value.ToString(); }
        }
        
        public string PinnedFields {
            get { return _userProfile["AssetDetails/PinnedFields"].Value; }
            set { _userProfile["AssetDetails/PinnedFields"].Value = value; }
        }
    }
}
