/*
 * Evaluates true when at least one scope grants all the rights named in the "Rights" config token.
 * The scopes come from the ContextOidPath setting when it is present. Otherwise the only scope is
 * the argument asset's oid.
 */
using System.Collections;
using System.Linq;

namespace ElviRa.Web.Predicates
{
    public class SecurityMemberHasRightsForScope : Predicate
    {
        private readonly IDictionary _rights;

        private NamedBit LookupRight(string name)
        {
            // The Hashtable indexer returns null for an unknown name, so the cast yields null
            // instead of throwing.
            return (NamedBit)_rights[name];
        }

        public SecurityMemberHasRightsForScope()
        {
            // The name table is built once per instance from Meta.AllRights; Hashtable.Add throws
            // if two rights share a name.
            _rights = new Hashtable();
            foreach (var r in Meta.AllRights)
            {
                _rights.Add(r.Name, r);
            }
        }

        public override bool Evaluate(PredicateArguments args)
        {
            var scopes = Scopes(args.Asset);
            var neededRights = GetRightsToCheck();

            // With no scopes, Any returns false, for example when there is no path and the asset
            // is null or has a null oid.
            return scopes.Any(scope => Services.GetEffectiveRights(scope).HasAll(neededRights));
        }

        private OidCollection Scopes(Asset argumentAsset)
        {
            string contextOidPath = Config["ContextOidPath"].Value;

            if (!string.IsNullOrEmpty(contextOidPath))
            {
                return Helper.ResolveContextOidCollection(contextOidPath);
            }

            var result = new OidCollection();
            if (argumentAsset != null && !argumentAsset.Oid.IsNull)
            {
                result.Add(argumentAsset.Oid);
            }

            return result;
        }

        private NamedBitCollection GetRightsToCheck()
        {
            string rights = Config["Rights"].Value;
            var neededRights = new NamedBitCollection();
            neededRights.FromToken(rights, LookupRight);
            return neededRights;
        }
    }
}
