/*
 * Applies UI changes to named system entities. The parameter maps each entity name to a dictionary
 * of changes, and each entry is passed, with the entity fetched from the system entity space, to
 * the default UIFactory.
 */
using System.Collections;
using ElviRa.EntityStorage;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets.Processors
{
    public class ChangeEntitiesProcessor : ParameterConsumerProcessor
    {
        protected override string PropertyName
        {
            get { return "ChangeEntities"; }
        }

        protected override void InternalProcess(IDictionary parms, object obj)
        {
            var entityChanges = (IDictionary)obj;
            foreach(string entityName in entityChanges.Keys)
            {
                // A name that does not resolve in the system entity space stops the loop here, so
                // later entries are not processed.
                var entity = Global.SystemEntitySpace.Get<IEntity>(entityName);
                UIFactory.Default.ProcessChanges(entity, (IDictionary)entityChanges[entityName]);
            }
        }
    }
}
