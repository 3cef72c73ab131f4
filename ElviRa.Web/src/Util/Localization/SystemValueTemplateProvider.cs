using ElviRa.Localization;

namespace ElviRa.Web.Util.Localization {
    public class SystemValueTemplateProvider : ITemplateProvider {
        /// <summary>
        /// The culture is ignored because the value holds no text to translate. A new single-use
        /// set is created on every call.
        /// </summary>
        public ITemplateSet Load(string culture) {
            return new SystemValueTemplateSet();
        }
    }

    /// <summary>
    /// Exposes the upload limit in whole megabytes under the tag "Runtime'MaxUploadMb". Integer
    /// division rounds down, so 10485760 bytes gives "10" and 1572864 bytes gives "1".
    /// </summary>
    public class SystemValueTemplateSet : OneOffTemplateSet {
        public SystemValueTemplateSet()
            : base("Runtime'MaxUploadMb", (Global.MaxUploadBytes / 1048576).ToString()) {
        }
    }
}
