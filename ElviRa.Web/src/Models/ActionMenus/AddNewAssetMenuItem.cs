/*
 * Plain settable data for one add-new-asset menu entry (label, URL, icon, context values, lightbox
 * flag), with no behavior of its own.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class AddNewAssetMenuItem
    {
        public bool Enabled { get; set; }

        public string Text { get; set; }
        
		public string Url { get; set; }
        
		public string Name { get; set; }
        
		public string GadgetPath { get; set; }

        public string ContextOid { get; set; }

        public string ContextBubble { get; set; }

        public string ModalConfig { get; set; }

        public string IconMarkup { get; set; }

        public string IconId { get; set; }

        /// <summary>
        /// When true, the entry is meant to open in a lightbox view instead of navigating.
        /// </summary>
        public bool OpenInLightboxView { get; set; }
    }
}
