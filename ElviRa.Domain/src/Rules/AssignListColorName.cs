/*
 * Supplies the default ColorName for a List by choosing the palette name that the fewest live
 * lists already use. An inner query counts lists that are not dead, grouped by color name. A TOP 1
 * outer query left joins the full palette to those counts and orders by count ascending.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class AssignListColorName : RuleBase, IDefaultRule
    {
        private IAttributeDefinition _colorNameDef;
        private IAttributeDefinition _assetStateDef;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _colorNameDef = meta.GetAttributeDefinition("List.ColorName");
            _assetStateDef = meta.GetAttributeDefinition("List.AssetState");
        }

        public Expression DefaultValue(IDefaultRuleContext ctx, IAttributeDefinition target)
        {
            var select = new SimpleSelectStatement();
            FromClause list = ctx.EnlistAssetTable(ctx.MainAssetType, select, null);

            // Dead lists are left out of the counts, so their colors become available again.
            ctx.SetCondition(_assetStateDef, false, AssetState.Dead, select, list);

            Expression colorName = ctx.GetExpression(_colorNameDef, select, list);
            select.GroupBy(colorName);

            SelectColumn groupedName = select.Select(colorName, ctx.Generate.Alias("Name"));
            SelectColumn count = select.Select(Expression.Count(), ctx.Generate.Alias("Count"));

            // Palette names that no live list uses have no row in the grouped query, so the left
            // join gives them a null count rather than zero.
            var namePool = new ListTypeColorPalette().AllColorNames().ToList();
            var namePoolVector = new Vector(Expression.List(namePool));

            var outer = new SimpleSelectStatement { TopOne = true };
            var namePoolClause = outer.From(namePoolVector, ctx.Generate.Alias("Names"));
            var groupClause = namePoolClause.LeftJoin(select, ctx.Generate.Alias("UsedNameGroups"));
            groupClause.OnFieldsEqual(groupedName.Alias, namePoolVector.FieldName);

            // Among names with equal counts, no further sort key decides which name comes first.
            outer.OrderBy(groupClause[count.Alias], Sort.Ascending);
            outer.Select(namePoolClause[namePoolVector.FieldName]);
            return Expression.Subquery(outer);
        }
    }
}
