/*
 * Menu item that runs TestSet.Reactivate. It shows at or above Closed, complementing the
 * inactivate item so that only one of the two is visible, and is enabled on CheckReactivate.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class TestSetReactivateAction : IActionItem
    {
        private readonly TestSetActionMenuDto _dto;

        public TestSetReactivateAction(TestSetActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return _dto.AssetState >= AssetState.Closed; } }
        public bool Enabled { get { return _dto.CheckReactivate; } }

        public string Href
        {
            get { return "operation:TestSet.Reactivate"; }
        }
        
        public string Tag
        {
            get { return "Link'Reactivate'TestSet"; }
        }
    }
}
