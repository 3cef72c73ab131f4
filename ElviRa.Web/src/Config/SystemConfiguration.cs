/*
 * Holds system-wide settings that are read from an IConfigReader and written to an IConfigWriter
 * under the same keys. ReadFrom passes each property's current value as the default, so a key the
 * reader lacks leaves that property unchanged. It returns the same instance so it can be chained
 * after construction.
 */
using ElviRa.SystemConfig;

namespace ElviRa.Web.Config
{
    public class SystemConfiguration
    {
        public bool AllowSelfServicePasswordReset { get; set; }
        public string AdministrativeContacts { get; private set; }
        public string TimeZoneSelection { get; private set; }
        public string ServerBaseUrl { get; private set; }
        public bool HideSystemInfo { get; private set; }

        public SystemConfiguration()
        {
            // Self-service password reset is on unless a reader later supplies false.
            AllowSelfServicePasswordReset = true;
        }

        public SystemConfiguration ReadFrom(IConfigReader reader)
        {
            AllowSelfServicePasswordReset = reader.GetBool("AllowSelfServicePasswordReset", AllowSelfServicePasswordReset);
            // The key contains a space ("Administrative Contacts"), and WriteTo uses that same
            // spelling.
            AdministrativeContacts = reader.GetString("Administrative Contacts", AdministrativeContacts);
            TimeZoneSelection = reader.GetString("TimeZoneSelection", TimeZoneSelection);
            ServerBaseUrl = reader.GetString("ServerBaseUrl", ServerBaseUrl);
            HideSystemInfo = reader.GetBool("HideSystemInfo", HideSystemInfo);
            return this;
        }

        public void WriteTo(IConfigWriter writer)
        {
            // The two booleans are always written. The string settings are written only when
            // non-null, so unset strings are never sent to the writer.
            writer.SetBool("AllowSelfServicePasswordReset", AllowSelfServicePasswordReset);
            writer.SetBool("HideSystemInfo", HideSystemInfo);
            if(AdministrativeContacts != null) writer.SetString("Administrative Contacts", AdministrativeContacts);
            if(TimeZoneSelection != null) writer.SetString("TimeZoneSelection", TimeZoneSelection);
            if(ServerBaseUrl != null) writer.SetString("ServerBaseUrl", ServerBaseUrl);
        }
    }
}
