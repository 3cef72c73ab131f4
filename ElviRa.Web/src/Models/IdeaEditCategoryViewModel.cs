/*
 * Wraps an idea together with its valid categories. It turns those categories into select items
 * that preselect the idea's current category.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Models
{
    public class IdeaEditCategoryViewModel
    {
        private readonly IdeaWithValidCategories _idea;

        public IdeaEditCategoryViewModel(IdeaWithValidCategories idea) {
            _idea = idea;
        }

        public IdeaWithValidCategories Idea {
            get {
                return _idea;
            }
        }

        /// <summary>
        /// Each category becomes an item whose value is its ID as a string. Only the item whose ID
        /// equals the idea's CategoryID is selected; if none matches, nothing is selected. The list
        /// is rebuilt on every read.
        /// </summary>
        public List<SelectListItem> DisplayCategories {
            get {
                return _idea.ValidCategories
                    .Select(c => new SelectListItem {
                        Text = c.Name,
                        Value = c.ID.ToString(),
                        Selected = c.ID == _idea.CategoryID
                    })
                    .ToList();
            }
        }

        public string IdeaOid {
            get {
                return _idea.IdeaOid;
            }
        }
    }
}
