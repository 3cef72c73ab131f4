/*
 * Holds the privilege names as string constants. Each constant's value is spelled exactly like its
 * name, so code can name a privilege at compile time and the string still equals what it reads.
 */
namespace ElviRa
{
    public class Privileges
    {
        /// <summary>
        /// ManageSecurity, ManageConfig and ManageSchedules have the same strings as the like-named
        /// constants in Rights. A string comparison alone cannot tell which class a value came
        /// from.
        /// </summary>
        public const string ManageSecurity = "ManageSecurity";
        public const string ManageMeta = "ManageMeta";
        public const string ManageConfig = "ManageConfig";
        public const string ManageTags = "ManageTags";
        public const string BroadcastMessage = "BroadcastMessage";
        public const string ManageMembers = "ManageMembers";
        public const string ManageRoles = "ManageRoles";
        public const string ManageLists = "ManageLists";
        public const string ManageLinks = "ManageLinks";
        public const string ManageNotes = "ManageNotes";
        public const string ManageScopeLabels = "ManageScopeLabels";
        public const string ManageMemberLabels = "ManageMemberLabels";
        public const string ManageVersionLabels = "ManageVersionLabels";
        public const string ManageAttachments = "ManageAttachments";
        public const string ManageTestIntegration = "ManageTestIntegration";
        public const string ManageChangeSets = "ManageChangeSets";
        public const string ManageTeams = "ManageTeams";
        public const string ManageBuildProjects = "ManageBuildProjects";
        public const string UpdateIntegrations = "UpdateIntegrations";
        public const string ManageSchedules = "ManageSchedules";
        public const string IgnoreBasePrivileges = "IgnoreBasePrivileges";
        public const string ManageOKRs = "ManageOKRs";
    }
}
