/*
 * Data for an idea form, including a forum drop-down that gets a leading placeholder.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Models
{
    public class GenerateIdeaViewModel
    {
        public string Asset;
        public string Summary;
        public string Description;
        public string EmptySelectionLabel;
        public IEnumerable<SelectListItem> Forums;

        /// <summary>
        /// Rebuilt on each read. An empty-valued placeholder with EmptySelectionLabel text and
        /// Selected set to true is joined with Forums by the Concat extension.
        /// </summary>
        public IEnumerable<SelectListItem> DisplayForums {
            get {
                return new SelectListItem {
                                              Value = string.Empty,
                                              Text = EmptySelectionLabel,
                                              Selected = true
                                          }.Concat(Forums);
            }
        }
    }
}
