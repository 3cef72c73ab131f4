/*
 * Writes the option tags of a project select list for the invite-members view. The first option is
 * an all-projects entry, followed by every project of the model's tree in depth-first order, each
 * child directly after its parent. An optional mutator may change each option tag before it is
 * written. The value of each option is the project's oid token.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;

namespace ElviRa.Web.Helpers
{
    public static class InviteMembersHelpers
    {
        public static void RenderProjectOptions(this HtmlHelper<Models.InviteMembers.InviteMemberOptionsModel> html, Action<Models.Project, TagBuilder> tagMutator = null)
        {
            RenderProjectOptionTag(html, Models.TreeProject.AllProjects(), tagMutator, 0);
            RenderProjectOptions(html, html.ViewData.Model.Tree, tagMutator);
        }

        private static void RenderProjectOptions(HtmlHelper html, IEnumerable<Models.Project> currentProjectLevel, Action<Models.Project, TagBuilder> tagMutator, int level = 0)
        {
            foreach (var child in currentProjectLevel)
            {
                RenderProjectOptionTag(html, child, tagMutator, level);
                RenderProjectOptions(html, child.Children, tagMutator, level + 1);
            }
        }

        private static void RenderProjectOptionTag(HtmlHelper html, Models.Project project, Action<Models.Project, TagBuilder> tagMutator, int level)
        {
            var writer = html.ViewContext.Writer;
            var projectOptionTag = new TagBuilder("option");

            projectOptionTag.Attributes["value"] = project.Oid.Token;
            if (tagMutator != null)
                tagMutator(project, projectOptionTag);
            writer.Write(projectOptionTag.ToString(TagRenderMode.StartTag));
            // Indents the label by two non-breaking spaces per tree level, so a grandchild at
            // level 2 gets four. The all-projects entry and top-level projects sit at level 0.
            for (int i = 0; i < level; i++)
                writer.Write("&nbsp;&nbsp;");
            writer.Write(html.Encode(project.Name));
            writer.Write(projectOptionTag.ToString(TagRenderMode.EndTag));
        }
    }
}
