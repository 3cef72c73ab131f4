/*
 * Turns a name into SQL that finds the ID of one asset of this resolver's type by trying each
 * resolution attribute in turn. Resolve declares an Int32 batch variable and queues a statement
 * that sets it to null. For each attribute it then queues a select that runs only while the
 * variable is still null, leaves out Deleted assets when the type has an AssetState attribute, and
 * throws when more than one row matched. A final check throws when no attribute resolved the name,
 * and the variable itself is returned as the expression.
 */
namespace ElviRa.Meta
{
	using System;
	using System.Data;

	using ElviRa;
	using ElviRa.Data;
	using ElviRa.Relational;

	internal class DefaultAssetResolver : IAssetResolver
	{
		private INameResolver _meta;
		private IAssetType _assettype;
		private string[] _resolutionattribnames;
		private IAttributeDefinition[] _resolutionattribs = null;

		public DefaultAssetResolver(INameResolver meta, IAssetType assettype,
		                            string[] resolutionattibnames)
		{
			_meta = meta;
			_assettype = assettype;
			_resolutionattribnames = resolutionattibnames;
		}

		/// <summary>
		/// Built from the names on first use and cached, so the lookups run once per resolver.
		/// </summary>
		private IAttributeDefinition[] ResolutionAttribs
		{
			get
			{
				if (_resolutionattribs == null)
				{
					IAttributeDefinition[] tmp_resolution_attribs = new IAttributeDefinition[_resolutionattribnames.Length];
					for (int i = 0; i < _resolutionattribnames.Length; i++)
					{
						tmp_resolution_attribs[i] = AttributeDefinition(_resolutionattribnames[i]);
					}
					_resolutionattribs = tmp_resolution_attribs;
				}
				return _resolutionattribs;
			}
		}

		/// <summary>
		/// Looks on the resolver's own asset type first and falls back to the name resolver;
		/// returns null when neither gives an IAttributeDefinition.
		/// </summary>
		private IAttributeDefinition AttributeDefinition(string name)
		{
			IAttributeDefinition attdef = _assettype[name] as IAttributeDefinition;
			if (attdef == null)
			{
				attdef = _meta[name] as IAttributeDefinition;
			}
			return attdef;
		}

		public Expression Resolve(string name, IAssetType sourceassettype, IAttributeDefinition sourceattribdef, IAssetResolverContext ctx)
		{
			name = name.Replace("\\\\", "\\");
			Variable vassetid = ctx.Batch.Variable(ctx.Generate.Alias("new_" + _assettype.Token + "ID"), DbType.Int32);
			SimpleSelectStatement assign_null = new SimpleSelectStatement();
				assign_null.Assign(vassetid, Expression.Null());
			ctx.AddNewValueAssignment(assign_null);
			string earlyerror = sourceassettype.Token + "." + sourceattribdef.Name + "'" + _assettype.Token;
			// Built once and added to every conditional block, so it runs right after each
			// attribute's select and throws when that select matched more than one row.
			IfStatement div = new IfStatement(Predicate.GreaterThan(Expression.RowCount(), 1), new ThrowStatement("Resolution'Ambiguous'" + earlyerror));
			foreach (IAttributeDefinition attdef in ResolutionAttribs)
			{
				SimpleSelectStatement selectattribvalue = new SimpleSelectStatement();

				IAssetType assettype = attdef.AssetType;
				
				FromClause table = ctx.EnlistAssetTable(assettype, selectattribvalue, null);

				IAttributeDefinition state = assettype["AssetState"] as IAttributeDefinition;
				if (state != null)
				{
					ctx.SetCondition(state, false, AssetState.Deleted, selectattribvalue, table);
				}

				ctx.ResolveAttribute(attdef, name, selectattribvalue, table);
				selectattribvalue.Assign(vassetid, table["ID"]);

				// Guarding each select with IS NULL means the first attribute that matches wins
				// and the later selects are skipped.
				IfStatement ifnull = new IfStatement(Predicate.IsNull(vassetid), selectattribvalue);
				ifnull.Statements.Add(div);
				ctx.AddNewValueAssignment(ifnull);
			}
			IfStatement unresolvable = new IfStatement(Predicate.IsNull(vassetid), new ThrowStatement("Resolution'Unresolved'" + earlyerror));
			ctx.AddNewValueAssignment(unresolvable);
			return vassetid;
		}
	}
}
