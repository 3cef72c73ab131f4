/*
 * Paging defaults: pages of 50 items starting at item 0.
 */
using ElviRa.Module.ProjectRoles;

namespace ElviRa.Module.ProjectRoles
{
    public static class ProjectRolesConstants
    {
        static public readonly int DefaultSize = 50;
        static public readonly int DefaultStart = 0;
    }
}
