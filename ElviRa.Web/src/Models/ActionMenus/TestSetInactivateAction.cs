/*
 * Menu item that opens the test set inactivate popup. It shows while AssetState is below Closed,
 * with no template test, and is enabled on CheckInactivate.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class TestSetInactivateAction : IActionItem
    {
        private readonly TestSetActionMenuDto _dto;

        public TestSetInactivateAction(TestSetActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return _dto.AssetState < AssetState.Closed; } }
        public bool Enabled { get { return _dto.CheckInactivate; } }

        public string Href
        {
            get { return "popup:Widgets/Details/InactivateTestSet"; }
        }
        
        public string Tag
        {
            get { return "Link'Inactivate"; }
        }
    }
}
