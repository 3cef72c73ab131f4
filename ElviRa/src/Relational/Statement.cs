/*
 * Base node for relational statements, tagged by StatementType; Nop is one shared no-op instance.
 */
namespace ElviRa.Relational
{
    public class Statement
    {
        public readonly StatementType Type;

        protected Statement(StatementType type)
        {
            Type = type;
        }

        public static readonly Statement Nop = new Statement(StatementType.Nop);
    }
}
