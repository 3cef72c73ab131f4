/*
 * Business rule that stores an asset type's effective view rights, update rights and update
 * privileges as 64-bit columns on the row being saved. It declares three batch variables and binds
 * them as the new values of the Effective* fields. It first assigns each variable from the type's
 * own final rights. Then, when a base type is set, it ORs in the stored effective values of that
 * base row from AssetType_Now. As a result, effective bits accumulate down the base chain.
 */
using System;

namespace ElviRa.Meta.Rules {
    using ElviRa.Relational;

    /// <remarks>
    /// <para>
    /// 	<strong>UpdateEffectiveValues Rule</strong>
    /// </para>
    /// </remarks>
    //FR: Stamps the effective rights and privileges onto this instance for optimization.
    public class UpdateEffectiveValues : RuleBase {
        IAssetType _type;
        IAttributeDefinition _base;
        IAttributeDefinition _viewrights;
        IAttributeDefinition _updaterights;
        IAttributeDefinition _updateprivileges;

        /// <summary>
        /// Attribute definitions are resolved once from the AssetType type and then read on each
        /// save through ctx.Final.
        /// </summary>
        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _type = meta.GetAssetType("AssetType");
            _base = _type.GetAttributeDefinition("Base");
            _viewrights = _type.GetAttributeDefinition("ViewRights");
            _updaterights = _type.GetAttributeDefinition("UpdateRights");
            _updateprivileges = _type.GetAttributeDefinition("UpdatePrivileges");
        }

        public void Process(IBusinessRuleContext ctx) {
            Variable effectiveviewrights	= ctx.Batch.Variable(ctx.Generate.Alias("EffectiveViewRights"),		System.Data.DbType.Int64);
            Variable effectiveupdaterights	= ctx.Batch.Variable(ctx.Generate.Alias("EffectiveUpdateRights"),		System.Data.DbType.Int64);
            Variable effectiveupdatepriv	= ctx.Batch.Variable(ctx.Generate.Alias("EffectiveUpdatePrivileges"),	System.Data.DbType.Int64);

            ctx.GetFieldUpdate(_type, "EffectiveViewRights").NewValue = effectiveviewrights;
            ctx.GetFieldUpdate(_type, "EffectiveUpdateRights").NewValue = effectiveupdaterights;
            ctx.GetFieldUpdate(_type, "EffectiveUpdatePrivileges").NewValue = effectiveupdatepriv;

			SimpleSelectStatement SS1 = new SimpleSelectStatement();
			SS1.Assign(effectiveviewrights, ctx.Final(_viewrights));
			SS1.Assign(effectiveupdaterights, ctx.Final(_updaterights));
			SS1.Assign(effectiveupdatepriv, ctx.Final(_updateprivileges));
			ctx.AddNewValueAssignment(SS1);

			SimpleSelectStatement SS2 = new SimpleSelectStatement();
			FromClause Base = SS2.From("AssetType_Now", ctx.Generate.Alias("P"));
			Base.OnFieldEqual("ID", ctx.Final(_base));
			// Example: own view rights 0b0101 combined with base effective rights 0b0011 give
			// 0b0111.
			SS2.Assign(effectiveviewrights, Expression.BitwiseOr(effectiveviewrights, Base["EffectiveViewRights"]));
			SS2.Assign(effectiveupdaterights, Expression.BitwiseOr(effectiveupdaterights, Base["EffectiveUpdateRights"]));
			SS2.Assign(effectiveupdatepriv, Expression.BitwiseOr(effectiveupdatepriv, Base["EffectiveUpdatePrivileges"]));
			// Without a base the IF skips the OR step, so the type keeps only its own rights.
			ctx.AddNewValueAssignment(new IfStatement(Predicate.IsNotNull(ctx.Final(_base)), SS2));
        }
    }
}
