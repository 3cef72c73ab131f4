namespace ElviRa.Web;

/// <summary>
/// Shared string constants for icon paths and request header names.
/// </summary>
public static class Constants
{
    #region Paths

    public const string Path_ExclamationIcon = "svg/exclamation.svg";

    #endregion
    /// <summary>
    /// HTTP header names; a receiver must use exactly these spellings, case aside, to match.
    /// </summary>
    public const string v1MemberIdHeaderName = "V1-MemberID";
    public const string v1AuthTypeHeaderName = "V1-AuthType";
}
