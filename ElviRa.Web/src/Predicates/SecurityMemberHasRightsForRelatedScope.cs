/*
 * Checks the user's effective rights on the scope that the argument asset points to through the
 * relation named in "Relation". It passes only when every right in "Rights" is held there.
 */
using System.Collections;
using System;

namespace ElviRa.Web.Predicates {
	public class SecurityMemberHasRightsForRelatedScope : Predicate {
		private IDictionary _rights;
		private AttributeSelection _needed;

		private NamedBit LookupRight(string name) {
			return (NamedBit)_rights[name];
		}

		private NamedBitCollection GetRightsToCheck() {
			string rightsToken = Config["Rights"].Value;
			NamedBitCollection rights = new NamedBitCollection();
			rights.FromToken(rightsToken, new BitNameResolver(LookupRight));
			return rights;
		}

		public SecurityMemberHasRightsForRelatedScope() {
			_rights = new Hashtable();
			foreach(NamedBit b in Meta.AllRights) {
				_rights.Add(b.Name, b);
			}
		}

		public override bool Evaluate(PredicateArguments args) {
			NamedBitCollection rights = GetRightsToCheck();
			// Relies on the attribute from NeededAttributes having been loaded on the asset.
			Oid scopeId = (Oid) args.Asset.GetAttribute(NeededAttributes[0]).Value;
			// A DBNull key means the relation is empty. There is then no scope to check, and the
			// test fails.
			if(scopeId.Key == DBNull.Value)
				return false;

			return Services.GetEffectiveRights(scopeId).HasAll(rights);
		}

		public override AttributeSelection NeededAttributes {
			get {
				if(_needed == null) {
					// The relation name is parsed into a selection, and Evaluate reads only its
					// first entry.
					_needed = new AttributeSelection(Config["Relation"].Value, Global.MetaModel);
				}
				return _needed;
			}
		}
	} // end of public class SecurityMemberHasRightsForRelatedScope : Predicate
} // end of namespace ElviRa.Web.Predicates
