/*
 * A statement that raises an error with a message; BadStateStatement shares the Throw type and
 * differs only by its class.
 */
namespace ElviRa.Relational
{
    public class ThrowStatement : Statement
    {
        public readonly string Message;

        public ThrowStatement(string message)
            : base(StatementType.Throw)
        {
            Message = message;
        }
    }

    public class BadStateStatement : ThrowStatement
    {
        public BadStateStatement(string message)
            : base(message)
        {
        }
    }
}
