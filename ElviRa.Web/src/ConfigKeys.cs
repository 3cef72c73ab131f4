namespace ElviRa.Web;

public static class ConfigKeys
{
    /// <summary>
    /// Name of the configuration setting that holds the query token expected when a logout is
    /// finalized; the value here is only the key, not the token.
    /// </summary>
    public const string FinalizeLogoutQueryToken = "FinalizeLogoutQueryToken";

    /// <summary>
    /// Application Key for Connection String to V1 DB
    /// </summary>
    public const string ConnectionString = "ConnectionString";

    /// <summary>
    /// Application Key for Meta setting.
    /// </summary>
    public const string Meta = "Meta";

    /// <summary>
    /// Display Edition and Version info on login page
    /// </summary>
    public const string Version = "Version";

    /// <summary>
    /// Hosted or not hosted
    /// </summary>
    public const string Hosted = "Hosted";

    /// <summary>
    /// A script file name rather than a configuration key, unlike most members of this class.
    /// </summary>
    public const string V1ScriptFile = "V1.js";

    /// <summary>
    /// Static Files .JS .CSS and Images.
    /// </summary>
    public const string StaticPath = "Static";

    /// <summary>
    /// Svg Icon File
    /// </summary>
    public const string SvgBundle = "SvgBundle";

    /// <summary>
    /// Show Activity Trending
    /// </summary>
    public const string ActivityTrendingEnabled = "ActivityTrendingEnabled";

    /// <summary>
    /// Show Copy to Windows option
    /// </summary>
    public const string ImportWindowsEnabled = "ImportWindowsEnabled";

    /// <summary>
    /// Remote URL to dynamically configure certain v1webapp settings
    /// </summary>
    public const string RemoteFeaturesUrl = "RemoteFeaturesUrl";

    /// <summary>
    /// Show History Link global menu
    /// </summary>
    public const string HistoryMenuEnabled = "HistoryMenuEnabled";

    /// <summary>
    /// Fully qualified key, unlike the short keys around it, so it must be looked up by this exact
    /// dotted name.
    /// </summary>
    public const string PreloadMeta = "ElviRa.Web.PreloadMeta";

    /// <summary>
    /// Show Team Scorecard Nav Link
    /// </summary>
    public const string ScorecardEnabled = "ScorecardEnabled";

    /// <summary>
    /// Show Team Workspaces global menu item
    /// </summary>
    public const string TeamWorkspacesEnabled = "TeamWorkspacesEnabled";

    /// <summary>
    /// Key for the address the browser is sent to after logout.
    /// </summary>
    public const string LogoutRedirectUrl = "LogoutRedirectUrl";
    /// <summary>
    /// Key for the flag that allows logout when authentication is delegated.
    /// </summary>
    public const string DelegatedLogoutAllowed = "DelegatedLogoutAllowed";
    /// <summary>
    /// Key naming the request header that carries delegated authentication.
    /// </summary>
    public const string DelegatedAuthHeader = "DelegatedAuthHeader";

    /// <summary>
    /// Key for the setting that controls whether the ticket cookie is marked secure.
    /// </summary>
    public const string SecureTicketCookie = "SecureTicketCookie";
    /// <summary>
    /// Key for the cookie domain used for the open token cookie.
    /// </summary>
    public const string OpenTokenCookieDomain = "OpenTokenCookieDomain";

    /// <summary>
    /// Configuration setting to override the maximum number of rows exported to Excel.
    /// </summary>
    public const string ExportMax = "ExportMax";

    /// <summary>
    /// Salesforce Instance ID
    /// </summary>
    public const string SalesForceInstanceId = "SalesForceInstanceId";

    /// <summary>
    /// Fully qualified dotted key; renaming it breaks lookup of the stored instance id.
    /// </summary>
    public const string SecretInstanceId = "ElviRa.Web.InstanceId";

    /// <summary>
    /// Key for the email template setting.
    /// </summary>
    public const string CustomEmailTemplate = "CustomEmailTemplate";
    /// <summary>
    /// Key for the flag that controls whether email resources are embedded inline.
    /// </summary>
    public const string InlineEmailResources = "InlineEmailResources";

    /// <summary>
    /// A list of extensions permitted for upload.
    /// </summary>
    public const string SafeAttachmentContentTypes = "SafeAttachmentContentTypes";

    /// <summary>
    /// A list of unsafe extensions for uploads.
    /// </summary>
    public const string UnsafeAttachmentContentTypes = "UnsafeAttachmentContentTypes";

    /// <summary>
    /// Key for the setting that turns localization off.
    /// </summary>
    public const string NoLoc = "NoLoc";

    /// <summary>
    /// This URL method is called when a link to start registration is clicked
    /// </summary>
    public const string CashierRegistrationUrl = "Cashier.RegistrationUrl";

    /// <summary>
    /// This URL method is called when a link to renew the registration is clicked
    /// </summary>
    public const string CashierRenewalInfoUrl = "Cashier.RenewalInfoUrl";

    /// <summary>
    /// This URL method is called when a link to get some assistance is clicked
    /// </summary>
    public const string CashierElviRaContactUrl = "Cashier.ElviRaContactUrl";

    /// <summary>
    /// This url method is called when an attachment to a ElviRa contact is downloaded
    /// in the My Instance view.
    /// </summary>
    public const string CashierAttachmentUrl = "Cashier.AttachmentUrl";

    /// <summary>
    /// Key for the flag that shows the budget allocation tooltip.
    /// </summary>
    public const string BudgetAllocationToolTipEnabled = "BudgetAllocationToolTipEnabled";

    /// <summary>
    /// Key for the flag that enables budgeting by swag.
    /// </summary>
    public const string BudgetBySwagEnabled = "BudgetBySwagEnabled";

    /// <summary>
    /// Key for the flag that enables the iteration planning board.
    /// </summary>
    public const string IterationPlanningBoardEnabled = "IterationPlanningBoardEnabled";

    /// <summary>
    /// Url to Handlebars.js file.
    /// </summary>
    public const string HandlebarsJsFile = "HandlebarsJsFile";

    /// <summary>
    /// Dotted key for the cap on pending events held for an audit subscription.
    /// </summary>
    public const string AuditSubscriptionPendingEventsLimit = "AuditSubscription.PendingEventsLimit";
}
