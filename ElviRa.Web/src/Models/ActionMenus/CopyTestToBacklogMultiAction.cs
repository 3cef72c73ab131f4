/*
 * A copy-to-backlog menu item for the "Test" controller. It reads a WorkitemMenuDto for the
 * current asset once, when it is built, and hides itself when that asset is a template.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Config;

namespace ElviRa.Web.Models.ActionMenus
{
    public class CopyTestToBacklogMultiAction : MultiselectMvcModalActionItem
    {
        private readonly WorkitemMenuDto _dto;

        public CopyTestToBacklogMultiAction(IContextManager ctx, IMappingBuilder query)
            : base("Test", "CopyToBacklogDialog")
        {
            // Deleted assets are included in the lookup, which runs every time an instance is
            // constructed.
            _dto = query.For<WorkitemMenuDto>(ctx.AssetContext.AssetType.Token)
                .ConsiderDeleted()
                .Retrieve(ctx.AssetContext.Token);
        }

        public override bool Visible
        {
            get { return !_dto.IsTemplate; }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override string Tag
        {
            get { return "Link'CopytoBacklog"; }
        }
    }
}
