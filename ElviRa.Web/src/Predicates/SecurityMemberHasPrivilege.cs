/*
 * Passes when the current user holds every privilege listed in the "Privileges" setting.
 */
using System.Collections;

namespace ElviRa.Web.Predicates 
{
	public class SecurityMemberHasPrivilege : Predicate 
	{
		private IDictionary _privileges;
		private NamedBit LookupPrivilege(string name) 
		{
			// An unknown name returns null from the table.
			return (NamedBit) _privileges[name];
		}

		public SecurityMemberHasPrivilege() 
		{
			// Built for each instance from the meta model's privileges. Hashtable.Add throws on a
			// duplicate name.
			_privileges = new Hashtable();
			foreach(NamedBit b in Meta.AllPrivileges) 
			{
				_privileges.Add(b.Name,b);
			}
		}

		public override bool Evaluate(PredicateArguments args) 
		{
			string _privileges = Config["Privileges"].Value;

			NamedBitCollection privileges = new NamedBitCollection();
			privileges.FromToken(_privileges,new BitNameResolver(LookupPrivilege));

			return Services.CurrentPrivileges.HasAll(privileges);
		}

	} // end of public class SecurityMemberHasPrivilege : Predicate
} // end of namespace ElviRa.Web.Predicates
