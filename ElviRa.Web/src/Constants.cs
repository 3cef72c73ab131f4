/*
 * Shared string constants: an SVG icon path, two HTTP header names, and asset type tokens grouped
 * in a nested class and used as Constants.AssetType.Story and so on.
 */
namespace ElviRa.Web;

public static class Constants
{
    #region Paths

    public const string Path_ExclamationIcon = "svg/exclamation.svg";

    #endregion
    /// <summary>
    /// Header names for a member id and an auth type; code that sends or reads these headers must
    /// use the same strings.
    /// </summary>
    public const string v1MemberIdHeaderName = "V1-MemberID";
    public const string v1AuthTypeHeaderName = "V1-AuthType";

    /// <summary>
    /// Asset type tokens named by the view models' AssetType attributes.
    /// </summary>
    public static class AssetType
    {
        public const string Epic = "Epic";
        public const string RegressionTest = "RegressionTest";
        public const string Request = "Request";
        public const string Schedule = "Schedule";
        public const string Story = "Story";
        public const string Task = "Task";
        public const string Team = "Team";
        public const string Test = "Test";
        public const string TestSet = "TestSet";
        public const string Theme = "Theme";
    }
}
