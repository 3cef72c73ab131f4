/*
 * Pairs an ordering expression with its sort direction; instances are created only within this
 * assembly.
 */
namespace ElviRa.Relational
{
    public class SelectOrder
    {
        public readonly Expression Expression;
        public readonly Sort Direction;

        internal SelectOrder(Expression expression, Sort direction)
        {
            Expression = expression;
            Direction = direction;
        }
    }
}
