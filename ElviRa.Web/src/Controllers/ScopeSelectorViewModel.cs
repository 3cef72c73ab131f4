/*
 * Plain data holders for perspective editing. One is a scope selector with a title, perspective,
 * epic type and room-default flag. Another is the panel editor model that
 * PerspectiveController.Edit fills. The last is a set of flags saying which optional filters
 * apply.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.Controllers {
    public class ScopeSelectorViewModel {
        
        public string Title { get; set; }
     
        public Perspective Perspective { get; set; }
        public string EpicType { get; set; }
        public bool UseRoomDefaults { get; set; }
    }

    public class EditPanelViewModel {

        public string Title { get; set; }

        public Perspective Perspective { get; set; }

        public bool UseRoomPerspective { get; set; }
        public string Type { get; set; }
        public string Id { get; set; }
    }

    public class OptionalFilters {

        public bool Program { get; set; }

        public bool Schedule { get; set; }

        public bool EpicType { get; set; }

    }

}
