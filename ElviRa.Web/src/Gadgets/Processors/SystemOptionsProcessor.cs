/*
 * Merges posted system options over the stored system configuration and writes the result back.
 * The stored config is read first and its administrative contacts remembered, then the posted
 * dictionary is read over it. When the contacts value differs from the remembered one, an Emails
 * object is built from the new value before the write.
 */
using System.Collections;
using ElviRa.ServiceLocator;
using ElviRa.SystemConfig;
using ElviRa.Web.Config;
using ElviRa.Web.Controllers;
using ElviRa.Web.Gadgets.Config;

namespace ElviRa.Web.Gadgets.Processors
{
    public class SystemOptionsProcessor : ParameterConsumerProcessor
    {
        public override string RequiredPrivilege => "ManageConfig";

        private readonly IConfigWriter _writer;
        private readonly IConfigReader _reader;
        
        public SystemOptionsProcessor(IConfigWriter writer, IConfigReader reader){
              _writer = writer;
              _reader = reader;
        }

        protected override string PropertyName
        {
            get { return "SystemOptions"; }
        }

        protected override void InternalProcess(IDictionary parms, object obj)
        {
            var oldConfig = new SystemConfiguration().ReadFrom(_reader);
            var oldEmails = oldConfig.AdministrativeContacts;

            // Posted values are read over the stored ones in the same object.
            oldConfig.ReadFrom(new DictionaryConfigReader((IDictionary)obj));
            
            if(oldConfig.AdministrativeContacts != oldEmails)
            {
                new Emails(oldConfig.AdministrativeContacts, true);
            }

            // The whole merged configuration is written, including settings the request did not
            // mention.
            oldConfig.WriteTo(_writer);
        }
    }
}
