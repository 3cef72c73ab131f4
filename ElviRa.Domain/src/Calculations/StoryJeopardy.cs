using System.Data;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public partial class StoryJeopardy : IAttributeCalculation
    {
        private IAttributeDefinition _begindate;
        private IAttributeDefinition _enddate;
        private IAttributeDefinition _dependencyenddate;

        #region IAttributeCalculation Members

        /// <summary>
        /// Reads the story's timebox dates and its dependencies'; the initializer is not used.
        /// </summary>
        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _begindate = assetType.GetAttributeDefinition("Timebox.BeginDate");
            _enddate = assetType.GetAttributeDefinition("Timebox.EndDate");
            _dependencyenddate = assetType.GetAttributeDefinition("Dependencies.Timebox.EndDate");
        }

        public AttributeType ResultType
        {
            get { return AttributeType.Numeric; }
        }

        /// <summary>
        /// The Jeopardy column's measure: per dependency, its end less the story's begin over the
        /// sum of both timebox lengths, in days; the worst (largest) wins. With no dependency the
        /// maximum over no rows is null.
        /// </summary>
        public Expression GetExpression(ICalculationContext ctx)
        {
            Expression begin = ctx.GetExpression(_begindate);
            Expression end = ctx.GetExpression(_enddate);
            // The subquery selects each dependency's timebox end; that timebox table also gives
            // the begin, and the selection is replaced by the worst ratio.
            var dependencies = (SubqueryExpression) ctx.GetExpression(_dependencyenddate);
            SimpleSelectStatement subSelect = dependencies.SelectStatement;
            var dependencyEnd = (FromClause.Field) subSelect.SelectColumns[0].Expression;
            Expression dependencyBegin = dependencyEnd.From["BeginDate"];

            // Cast so the division is not a whole-number one; zero total length gives null, not a
            // division error.
            Expression jeopardy = Expression.Cast(Expression.DateDiff(DatePart.Day, begin, dependencyEnd), DbType.Double);
            Expression range = Expression.DateDiff(DatePart.Day, begin, end) + Expression.DateDiff(DatePart.Day, dependencyBegin, dependencyEnd);
            subSelect.SelectColumns.Clear();
            subSelect.Select(Expression.Max(jeopardy / Expression.NullIf(range, Expression.Zero())));
            return dependencies;
        }

        #endregion
    }
}
