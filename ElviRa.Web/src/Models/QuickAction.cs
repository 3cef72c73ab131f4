/*
 * Describes a quick action link by its href, text key and two hide flags.
 */
using System.Web;

namespace ElviRa.Web.Models
{
    public class QuickAction
    {
        /// <summary>
        /// Each access returns a new hidden instance with an empty Href and TextKey, so changing
        /// one does not affect the others. HideActionMenu stays false.
        /// </summary>
        public static QuickAction NullQuickAction
        {
            get
            {
                return new QuickAction
                       {
                           Href = string.Empty,
                           TextKey = string.Empty,
                           HideQuickAction = true
                       };
            }
        }

        public string Href { get; set; }
        public string TextKey { get; set; }
        public bool HideQuickAction { get; set; }
        public bool HideActionMenu { get; set; }
    }
}
