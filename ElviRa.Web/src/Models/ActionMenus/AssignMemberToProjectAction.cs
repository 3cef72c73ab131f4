/*
 * A menu action that is always visible and enabled, built on a multiselect modal base given two
 * fixed constructor arguments, with a constant tag.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class AssignMemberToProjectAction : MultiselectMvcModalActionItem
    {
        public AssignMemberToProjectAction() : base("Project", "AssignMemberToProjectDialog")
        {

        }

        public override bool Visible { get { return true; } }

        public override bool Enabled { get { return true; } }

        public override string Tag { get { return "Link'AssigntoSingleProject"; } }
    }
}
