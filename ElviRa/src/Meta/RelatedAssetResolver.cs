/*
 * Resolves a textual reference such as "Token\Path" into an Int32 batch variable holding the ID of
 * one matching asset. The last of the configured attribute names is the naming-context relation,
 * used to scope the search by an owning token. The other names are the resolution attributes,
 * looked up lazily and tried in order. Resolve appends statements to the context: it first sets
 * the variable to null, then adds one guarded lookup per attribute, and finally a check that
 * throws when nothing matched.
 */
using System;
using System.Data;
using Relational = ElviRa.Relational;

namespace ElviRa.Meta
{
    public class RelatedAssetResolver : IAssetResolver
    {
        private readonly IMetaModel _meta;
        private readonly IAssetType _assettype;
        /// <summary>
        /// The last name is the naming-context relation and the rest are resolution attributes, so
        /// the array needs at least one entry.
        /// </summary>
        private readonly string[] _resolutionattribnames;
        private IAttributeDefinition[] _resolutionattribs;
        private IAttributeDefinition _namingContextRelation;

        public RelatedAssetResolver(IMetaModel meta, IAssetType assettype, string[] resolutionattibnames)
        {
            _meta = meta;
            _assettype = assettype;
            _resolutionattribnames = resolutionattibnames;
        }

        private IAttributeDefinition[] ResolutionAttribs
        {
            get
            {
                // Built on first use and cached; every name except the last becomes a resolution
                // attribute.
                if (_resolutionattribs == null)
                {
                    var list = new 
                    IAttributeDefinition[_resolutionattribnames.Length-1];
                    for (var i = 0; i < _resolutionattribnames.Length-1; i++)
                    {
                        // An entry is null when neither the asset type nor the metamodel knows the
                        // name.
                        list[i] = AttributeDefinition(_resolutionattribnames[i]);
                    }
                    _resolutionattribs = list;
                }
                return _resolutionattribs;
            }
        }

        /// <summary>
        /// Lazily resolves the last configured name and caches the result.
        /// </summary>
        IAttributeDefinition NamingContextRelation => _namingContextRelation ?? 
                                                      (_namingContextRelation = AttributeDefinition(_resolutionattribnames[_resolutionattribnames.Length-1]));

        private IAttributeDefinition AttributeDefinition(string name)
        {
            // Names on the asset type take precedence over metamodel-wide names.
            var attrib = _assettype[name] as IAttributeDefinition;
            if (attrib == null)
                attrib = _meta[name] as IAttributeDefinition;
            return attrib;
        }

        public Relational.Expression Resolve(string name, IAssetType sourceassettype, IAttributeDefinition sourceattribdef, IAssetResolverContext ctx)
        {
            // Finds the last backslash that is not part of a doubled, escaped pair; the pair is
            // stepped over two characters at a time.
            var lastbackslash = name.LastIndexOf('\\');
            while (lastbackslash > 0 && name[lastbackslash-1] == '\\')
                lastbackslash = lastbackslash > 1 ? name.LastIndexOf('\\', lastbackslash-2) : -1;
        
            var tokenref = string.Empty; var path = string.Empty;
            if (lastbackslash == -1)
            {
                // With no separator, the whole name is the path and each doubled backslash
                // collapses to one.
                path = name.Replace("\\\\", "\\");
            }
            else
            {
                tokenref = (string)new DB.Str(name.Substring(0, lastbackslash));
                // Doubled backslashes are collapsed only in the path part, not in the token part.
                path = (string)new DB.Str(name.Substring(lastbackslash+1).Replace("\\\\", "\\"));
            }

            Relational.Expression tokenexp = null;
            if (tokenref.Length > 0)
            {
                try
                {
                    // The token part is first read as an object identifier; a null identifier
                    // becomes a SQL null and any other becomes its key as an Int32 literal.
                    var oid = Oid.FromToken(tokenref, _meta);
                    tokenexp = oid.IsNull 
                                ? Relational.Expression.Null()
                                : Relational.Expression.Literal(oid.Key, DbType.Int32);
                }
                catch
                {
                    // Any failure to parse the token falls back to resolving it by name as an
                    // asset of the naming-context relation's target type.
                    tokenexp = ctx.ResolveAsset(NamingContextRelation.RelatedAssetType, 
                                                tokenref, _assettype, NamingContextRelation);
                }
            }
        
            // The variable is named after the asset type's token and holds the resolved ID.
            var v = ctx.Batch.Variable(ctx.Generate.Alias("new_"+_assettype.Token+"ID"), DbType.Int32);
            var initialize = new Relational.SimpleSelectStatement();
            // It starts as null because each lookup below runs only while it is still null.
            initialize.Assign(v, Relational.Expression.Null());
            ctx.AddNewValueAssignment(initialize);
        
            if (path.Length > 0)
            {
                // The context string is added to both error messages.
                var context = sourceassettype.Token + "." + sourceattribdef.Name + "'" + _assettype.Token;
                // Raised when a lookup matches more than one row.
                var checkforambiguous = new Relational.IfStatement(Relational.Predicate.GreaterThan(Relational.Expression.RowCount(), 1), new Relational.ThrowStatement("Resolution'Ambiguous'" + context));
                foreach (var attrdef in ResolutionAttribs)
                {
                    var resolve = new Relational.SimpleSelectStatement();
                    var attrassettype = attrdef.AssetType;
                    var resfrom = ctx.EnlistAssetTable(attrassettype, resolve, null);
                    var deletedstate = attrassettype["AssetState"] as IAttributeDefinition;
                    // When the attribute's asset type has AssetState, the query gets a condition
                    // on it against Deleted.
                    if (deletedstate != null)
                        ctx.SetCondition(deletedstate, false, AssetState.Deleted, resolve, resfrom);

                    if (tokenexp != null)
                    {
                        var tokendef = NamingContextRelation;
                        // When the attribute belongs to another asset type, that type's attribute
                        // of the same name is used for the token condition.
                        if (attrassettype != tokendef.AssetType)
                            tokendef = attrassettype[tokendef.Name] as IAttributeDefinition;
                        ctx.SetCondition(tokendef, true, tokenexp, resolve, resfrom);
                    }

                    ctx.ResolveAttribute(attrdef, path, resolve, resfrom);
                    // Each lookup copies the matching row's ID into the variable.
                    resolve.Assign(v, resfrom["ID"]);
                    // The IsNull guard means lookups run in order and the first attribute that
                    // matches wins; later ones are skipped.
                    var resolvestatement = new Relational.IfStatement(Relational.Predicate.IsNull(v), resolve);
                    // The ambiguity check sits inside the guard, so it runs only right after the
                    // lookup that just ran.
                    resolvestatement.Statements.Add(checkforambiguous);
                    ctx.AddNewValueAssignment(resolvestatement);
                }
                // When every lookup leaves the variable null, the batch throws an "Unresolved"
                // error.
                var unresolved = new Relational.IfStatement(Relational.Predicate.IsNull(v), new Relational.ThrowStatement("Resolution'Unresolved'" + context));
                ctx.AddNewValueAssignment(unresolved);
            }
        
            // With an empty path only the null assignment is added, so the returned variable stays
            // null.
            return v;
        }
    }
}
