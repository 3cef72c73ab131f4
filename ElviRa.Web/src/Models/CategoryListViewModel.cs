/*
 * Supplies a category drop-down. A placeholder item is added to the front of the list, and HTML
 * attributes disable the control when the forum is not valid.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Models
{
    public class CategoryListViewModel {
        public string EmptySelectionLabel;
        public bool IsValidForum;
        public IEnumerable<SelectListItem> Categories;

        /// <summary>
        /// A new list is built on every read. It holds an empty-valued, pre-selected placeholder
        /// labelled EmptySelectionLabel, joined with Categories by the Concat extension.
        /// </summary>
        public IEnumerable<SelectListItem> DisplayCategories {
            get {
                return new SelectListItem {
                    Value = string.Empty,
                    Text = EmptySelectionLabel,
                    Selected = true
                }.Concat(Categories);
            }
        }

        /// <summary>
        /// Returns null when the forum is valid. Otherwise it returns an anonymous object with
        /// disabled="disabled", the shape MVC helpers take as htmlAttributes.
        /// </summary>
        public object Attributes {
            get {
                return IsValidForum ? null : new { disabled = "disabled" };
            }
        }
    }
}
