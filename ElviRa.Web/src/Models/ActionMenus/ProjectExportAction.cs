/*
 * An export entry that is always visible and enabled.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class ProjectExportAction : IActionItem
    {
        private readonly ProjectActionMenuDto _dto;

        public ProjectExportAction(ProjectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get {return true; } }

        public bool Enabled { get { return true; } }

        public string Href { 
            get {
                // Appends the project's OidToken to an export query with Type=MPX and converts the
                // result to a string through V1Url. The href is therefore a URL, not a prefixed
                // command.
                return new V1Url("~/export.v1?Type=MPX&Oid=" + _dto.OidToken).ToString();
            } 
        }

        public string Tag { get { return "Link'ExportMPX"; } }
    }
}
