/*
 * Menu item that opens the test set delete popup. It stays visible until IsDeleted becomes true
 * and is enabled by IsDeletable, so a visible item can still be disabled.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class TestSetDeleteAction : IActionItem
    {
        private readonly TestSetActionMenuDto _dto;

        public TestSetDeleteAction(TestSetActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return !_dto.IsDeleted; } }
        public bool Enabled { get { return _dto.IsDeletable; } }

        public string Href
        {
            get { return "popup:Widgets/Details/DeleteTestSetDetails"; }
        }

        public string Tag
        {
            get { return "Link'Delete'TestSet"; }
        }
    }
}
