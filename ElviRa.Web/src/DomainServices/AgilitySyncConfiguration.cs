/*
 * Loads and saves two sync settings under the "AgilitySync." configuration keys, so ReadFrom and
 * WriteTo round-trip the same values.
 */
using ElviRa.SystemConfig;

namespace ElviRa.Web.DomainServices {
    public class AgilitySyncConfiguration {
        public bool Enabled {
            get;
            set;
        }

        public string Url {
            get;
            set;
        }

        /// <summary>
        /// Missing keys yield Enabled false and Url null; returning this allows new
        /// AgilitySyncConfiguration().ReadFrom(reader) in one expression.
        /// </summary>
        public AgilitySyncConfiguration ReadFrom(IConfigReader reader) {
            this.Enabled = reader.GetBool("AgilitySync.Enabled", false);
            this.Url = reader.GetString("AgilitySync.Url", null);

            return this;
        }

        public void WriteTo(IConfigWriter writer) {
            writer.SetBool("AgilitySync.Enabled", this.Enabled);
            writer.SetString("AgilitySync.Url", this.Url);
        }
    }
}
