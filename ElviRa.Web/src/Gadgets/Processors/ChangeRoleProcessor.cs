/*
 * Saves role assignments posted as a list of records, each holding member, scope and role Oid
 * tokens plus an onownerlist flag. Each record becomes one SetRole call for that member in that
 * scope.
 */
using System.Collections;


namespace ElviRa.Web.Gadgets.Processors
{
    public class ChangeRoleProcessor : GadgetParameterConsumerProcessor
    {
        public override string PropertyName
        {
            get { return "SaveRoles"; }
        }

        protected override void InternalProcess(GadgetParameters parms, object obj)
        {
            var data = (IList)obj;
            foreach(IDictionary rec in data)
            {
                var member = Oid.FromToken((string) rec["memberoid"], Global.MetaModel);
                var scope = Oid.FromToken((string) rec["scopeoid"], Global.MetaModel);
                var role = Oid.FromToken((string)rec["roleoid"], Global.MetaModel);
                // The flag is unboxed directly, so a missing flag or a string value throws.
                var onowner = (bool) rec["onownerlist"];
                Global.Services.SetRole(member, scope, new Role(role, onowner));
            }
        }
    }
}
