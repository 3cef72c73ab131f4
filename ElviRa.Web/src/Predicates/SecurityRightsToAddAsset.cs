/*
 * Decides whether an asset may be added under its parent. It reads the parent oid from the
 * SourceDefinition attribute, fetching that attribute from the server when it is not loaded. Both
 * checks must hold: the effective rights on the parent include every configured right, and the
 * current privileges include every configured privilege. NeededAttributes adds the source
 * definition so callers load it up front. Without arguments the predicate is always false.
 */
using System;
using System.Collections;

namespace ElviRa.Web.Predicates
{
    public class SecurityRightsToAddAsset : Predicate
    {
        private IDictionary _privileges;
        private IDictionary _rights;

        private IAttributeDefinition SourceDefinition
        {
            get
            {
                return Meta.GetAttributeDefinition(Config["SourceDefinition"].Value);
            }
        }

        public override AttributeSelection NeededAttributes
        {
            get
            {
                // Keeps the base selection and adds the parent-pointing attribute to it.
                AttributeSelection needed = base.NeededAttributes;
                needed.Add(SourceDefinition);
                return needed;
            }
        }

        public SecurityRightsToAddAsset()
        {
            // Name tables for privileges and rights are built once per instance; a duplicate name
            // makes Hashtable.Add throw.
            _privileges = new Hashtable();
            foreach (var p in Meta.AllPrivileges)
            {
                _privileges.Add(p.Name, p);
            }

            _rights = new Hashtable();
            foreach (var r in Meta.AllRights)
            {
                _rights.Add(r.Name, r);
            }
        }

        public override bool Evaluate()
        {
            // With no asset there is no parent to check, so the answer is false.
            return false;
        }

        private IAttribute RetrieveDefinition(Asset a, IAttributeDefinition def)
        {
            // Fetches the asset again by its oid, selecting only this one definition.
            Asset retrieved = Global.ServicesFrontEnd.Retrieve(a.Oid, def);
            return retrieved.GetAttribute(def);
        }

        public override bool Evaluate(PredicateArguments args)
        {
            IAttribute value = args.Asset.GetAttribute(SourceDefinition);
            if (value == null)
            {
                value = RetrieveDefinition(args.Asset, SourceDefinition);
            }
            if (value == null)
            {
                return false;
            }

            var parentOid = value.Value as Oid;
            // Values that are not an Oid, or that hold a null oid, mean there is no parent, so the
            // answer is false.
            if (parentOid == null || parentOid.IsNull)
            {
                return false;
            }

            // Both checks run before the results are combined, so the privilege lookup happens
            // even when the parent check fails.
            var parentCan = Services.GetEffectiveRights(parentOid).HasAll(GetRightsToCheck());
            var hasPrivilege = Services.CurrentPrivileges.HasAll(GetPrivilegesToCheck());

            return parentCan && hasPrivilege;
        }

        private NamedBit LookupPrivilege(string name)
        {
            // Returns null for a name not present in the table.
            return (NamedBit)_privileges[name];
        }

        private NamedBit LookupRight(string name)
        {
            return (NamedBit)_rights[name];
        }

        private NamedBitCollection GetRightsToCheck()
        {
            return GetNamedBits("Rights", LookupRight);
        }

        private NamedBitCollection GetPrivilegesToCheck()
        {
            return GetNamedBits("Privileges", LookupPrivilege);
        }

        private NamedBitCollection GetNamedBits(string section, BitNameResolver resolver)
        {
            string pnames = Config[section].Value;
            var namedbits = new NamedBitCollection();
            // A null or empty config section skips FromToken and leaves the collection empty.
            if (pnames != null && pnames != string.Empty)
            {
                namedbits.FromToken(pnames, resolver);
            }
            return namedbits;
        }
    }
}
