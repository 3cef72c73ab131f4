/*
 * Release DTO with its name, date and closed flag bound from attributes, plus an in-memory
 * selection flag that starts false and can only be set to true by Select.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.TeamRoom {
    [AssetType("Release")]
    public class Release : DTO {
        private bool _isSelected;

        [AttributeDefinition()]
        public string Name { get; set; }

        [AttributeDefinition()]
        public DateTime Date { get; set; }

        [AttributeDefinition()]
        public bool IsClosed { get; set; }

        public bool IsSelected {
            get { return _isSelected; }
        }

        public void Select() {
            _isSelected = true;
        }
    }
}
