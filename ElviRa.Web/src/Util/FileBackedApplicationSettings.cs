/*
 * Implements IApplicationSettings by reading named configuration keys on every call, with no
 * caching, so configuration changes are seen without a restart. The doctype is a fixed constant,
 * and the edition comes from licensing rather than configuration. Methodology falls back to
 * Edition when no Meta value is set.
 */
using ElviRa.Licensing;
using ElviRa.Utility;
using ElviRa.Web.Config;

namespace ElviRa.Web.Util
{
    public class FileBackedApplicationSettings : IApplicationSettings
    {
        /// <summary>
        /// Doctype returns this HTML5 declaration whatever the configuration says.
        /// </summary>
        private const string _modernDoctype = "<!DOCTYPE html>";

        public string Doctype()
        {
            return _modernDoctype;
        }
        public string ConnectionString()
        {
            return Configuration.GetString("ConnectionString", null);
        }
        public string Edition()
        {
            return LicensingSettings.Edition.ToString();
        }
        public string Methodology()
        {
            // Falls back to the license edition when no Meta setting exists.
            return Configuration.GetString("Meta", null) ?? Edition();
        }
        /// <summary>
        /// This getter and the next three read URL keys under the Cashier. prefix.
        /// </summary>
        public string RegistrationUrl()
        {
            return Configuration.GetString("Cashier.RegistrationUrl", null);
        }
        public string RenewalInfoUrl()
        {
            return Configuration.GetString("Cashier.RenewalInfoUrl", null);
        }
        public string ElviRaContactUrl()
        {
            return Configuration.GetString("Cashier.ElviRaContactUrl", null);
        }
        public string AttachmentUrl()
        {
            return Configuration.GetString("Cashier.AttachmentUrl", null);
        }
        /// <summary>
        /// Each getter reads configuration on every call and returns null when the key is absent.
        /// </summary>
        public string SecretInstanceId()
        {
            return Configuration.GetString("ElviRa.Web.InstanceId", null);
        }
    }
}
