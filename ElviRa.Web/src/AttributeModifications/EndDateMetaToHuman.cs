/*
 * Writes a date attribute onto an asset one day later than the incoming value, and leaves the
 * attribute unset when the value converts to a null date.
 */
using System;
using ElviRa.Meta;
using ElviRa.Profile;

namespace ElviRa.Web.AttributeModifications {
    public class EndDateMetaToHuman : IAttributeMod {
        private IProfile _config;

        protected IProfile Config {
            get { return _config; }
        }

        public EndDateMetaToHuman(IProfile cfg) {
            _config = cfg;
        }

        public void Write(Asset asset, IAttributeDefinition def, object value) {
            var dateValue = new DB.DateTime(value);
            if (!dateValue.IsNull) {
                var date = dateValue.ToDateTime();
                // The time of day is kept, so a value at midnight of day N is stored as midnight
                // of day N+1.
                date = date.AddDays(1);
                asset.SetAttributeValue(def, date);
            }

        }
    }
}
