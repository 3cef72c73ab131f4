/*
 * Passes when, in at least one scope of the current context, the user's effective rights include
 * every right listed in "Rights".
 */
using System.Collections;
using System.Linq;

namespace ElviRa.Web.Predicates {
	public class SecurityMemberHasRightsForCurrentScope : Predicate 
	{
		/// <summary>
		/// Maps right names to their bits for FromToken.
		/// </summary>
		private readonly IDictionary _rights;

		private NamedBit LookupRight(string name) {
			return (NamedBit) _rights[name];
		}

		public SecurityMemberHasRightsForCurrentScope() 
		{
			_rights = new Hashtable();
			foreach(NamedBit b in Meta.AllRights) 
			{
				_rights.Add(b.Name,b);
			}
		}

		public override bool Evaluate(PredicateArguments args)
		{
			NamedBitCollection rights = GetRightsToCheck();

			// With no scope in the context, Any returns false. With scopes S1 and S2, the test
			// passes if either scope holds all the rights.
			return Global.ContextManager.ScopeContext.Any(scopeOid
				=> Services.GetEffectiveRights(scopeOid).HasAll(rights));
		}

		private NamedBitCollection GetRightsToCheck() {
			string _rights = Config["Rights"].Value;

			NamedBitCollection rights = new NamedBitCollection();
			rights.FromToken(_rights,new BitNameResolver(LookupRight));
			return rights;
		}
	} // end of public class SecurityMemberHasRightsForCurrentScope : Predicate
} // end of namespace ElviRa.Web.Predicates
