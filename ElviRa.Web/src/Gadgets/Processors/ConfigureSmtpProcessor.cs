/*
 * Updates the stored SMTP configuration from a posted dictionary and writes it back through the
 * config writer. The enabled flag is always applied. Sender name and always-send-from-system apply
 * only when email is enabled, and the server address, port, SSL and credentials apply only outside
 * hosted environments. Optional keys that are absent keep their current values through GetString
 * and GetInt.
 */
using System.Collections;
using ElviRa.ServiceLocator;
using ElviRa.SystemConfig;
using ElviRa.Web.Config;

namespace ElviRa.Web.Gadgets.Processors
{
    public class ConfigureSmtpProcessor : ParameterConsumerProcessor
    {
        protected override string PropertyName
        {
            get { return "ConfigureSmtp"; }
        }

        public override string RequiredPrivilege => "ManageConfig";

        protected override void InternalProcess(IDictionary parms, object obj)
        {
            var data = (IDictionary)obj;
            var writer = Locator.Resolve<IConfigWriter>();
            var smtp = Locator.Resolve<SmtpConfiguration>();

            // SmtpEnabled is required and unboxed directly. When it is false, the other settings
            // are left untouched but are still written back.
            bool isEnabled = (bool)data["SmtpEnabled"];
            smtp.IsEmailEnabled = isEnabled;

            if(isEnabled)
            {
                smtp.AgentDisplayName = GetString(data, "SmtpFromName", smtp.AgentDisplayName);
                // AlwaysSendFromSystem and SmtpSecure are unboxed without a fallback, so they are
                // required whenever their branch runs.
                smtp.AlwaysSendFromSystem = (bool)data["AlwaysSendFromSystem"];
                var env = Locator.Resolve<IEnvironment>();
                if(!env.IsHosted)
                {
                    smtp.AgentAddress = GetString(data, "SmtpFromAddress", smtp.AgentAddress);
                    smtp.ServerHostName = GetString(data, "SmtpHostName", smtp.ServerHostName);
                    smtp.ServerPort = GetInt(data, "SmtpHostPort", smtp.ServerPort);
                    smtp.EnableSsl = (bool)data["SmtpSecure"];
                    smtp.ClientUserName = GetString(data, "SmtpUserName", smtp.ClientUserName);
                    smtp.ClientPassword = GetString(data, "SmtpUserPassword", smtp.ClientPassword);
                }
            }

            smtp.WriteTo(writer);
        }

        private static string GetString(IDictionary dict, string key, string old)
        {
            // A key that is present but null sets the value to null rather than keeping the old
            // one.
            return dict.Contains(key) ? (string) dict[key] : old;
        }

        private static int GetInt(IDictionary dict, string key, int old)
        {
            // The port must arrive as a string: e.g. "587" becomes 587, while a non-numeric string
            // throws FormatException.
            return dict.Contains(key) ? int.Parse((string) dict[key]) : old;
        }
    }
}
