namespace ElviRa.Web.Models.ActionMenus
{
    public class BuildProjectInactivateAction : IActionItem
    {
        private readonly BuildProjectActionMenuDto _dto;

        public BuildProjectInactivateAction(BuildProjectActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            // Listed only for states ordered below Inactive (Closed); states at or above show
            // reactivate instead, so exactly one appears.
            get { return _dto.AssetState < AssetState.Closed; }
        }

        public bool Enabled {
            // Permission check only greys the item out rather than hiding it.
            get { return _dto.CheckInactivate; }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/InactivateBuildProjectDetails";}
        }

        public string Tag {
            get { return "Link'Inactivate" ; }
        }

    }
}
