/*
 * A statement node that carries a comment string into the statement model.
 */
namespace ElviRa.Relational
{
    public class CommentStatement : Statement
    {
        public readonly string Comment;

        public CommentStatement(string comment) : base(StatementType.Comment)
        {
            Comment = comment;
        }
    }
}
