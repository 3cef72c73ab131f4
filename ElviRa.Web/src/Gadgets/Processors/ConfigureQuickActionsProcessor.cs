/*
 * Writes each posted key/value pair into system configuration, turning empty strings into null
 * before saving.
 */
using System.Collections;

namespace ElviRa.Web.Gadgets.Processors
{
    public class ConfigureQuickActionsProcessor : ParameterConsumerProcessor
    {
        protected override string PropertyName
        {
            get { return "ConfigureQuickActions"; }
        }

        public override string RequiredPrivilege => "ManageConfig";

        protected override void InternalProcess(IDictionary parms, object obj)
        {
            var settings = (IDictionary)obj;
            foreach(object key in settings.Keys)
            {
                // A null value throws here from ToString. An empty string is stored as null, and
                // any other value is stored as its string form.
                var value = settings[key].ToString();
                if(value == "")
                {
                    value = null;
                }
                Global.Services.SetSystemConfigValue(key.ToString(), value);
            }
        }
    }
}
