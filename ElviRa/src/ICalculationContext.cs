/*
 * Context handed to attribute calculations while a query is built. It exposes the select statement
 * and current table, a shared map and an alias generator, and helpers that enlist asset tables,
 * join along relations, build predicates and fetch access-control expressions.
 */
using System.Collections;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa {
	public interface ICalculationContext {
		SelectStatement Select { get; }
		FromClauseWrapper Table { get; }
		IDictionary Map { get; }
		AliasGenerator Generate { get; }
		Expression Instigator { get; }
		Expression GetExpression(IAttributeDefinition iattribdef);
		FromClause GetEffectiveACL(IAssetType assettype);
		Expression MomentSlice { get; }
		Expression GetNeededRightsAndPrivileges(IAssetType assettype, out Expression pneed);
		FromClause EnlistAssetTable(IAssetType type);
		FromClause EnlistTable(IAssetType type, FromClause table);
		FromClauseWrapper JoinTo(IAttributeDefinition relation, FromClause table);
		IAssetType RelatedType { get; } 
		Predicate BuildPredicate(IAttributeDefinition attrDef, OpType op, bool polarity, object value, FromClause table);
	}
}
