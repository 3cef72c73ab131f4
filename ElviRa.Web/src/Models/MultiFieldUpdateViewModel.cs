using System.Collections.Generic;

namespace ElviRa.Web.Models
{
    /// <summary>
    /// View model used when displaying the multiple item common update form.
    /// </summary>
    public class MultiFieldUpdateViewModel
    {
        /// <summary>
        /// Endpoints and profile paths for updating a shared field on many selected items at once.
        /// </summary>
        public string PickerOptionsUrl { get; set; }

        public string TagSearchApiUrl { get; set; }

        public string UpdateFieldsUrl { get; set; }

        /// <summary>
        /// Dynamic, so each attribute's members are only checked at run time.
        /// </summary>
        public IEnumerable<dynamic> Attributes { get; set; }

        public string ItemsProfilePath { get; set; }

        public string NonEffectedItemsProfilePath { get; set; }

        /// <summary>
        /// Selection is kept as a single string instead of a list.
        /// </summary>
        public string SelectedAssets { get; set; }
    }
}
