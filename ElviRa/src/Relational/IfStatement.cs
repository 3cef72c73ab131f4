/*
 * Conditional statement nodes. Each keeps a predicate and a compound list of statements for when
 * the predicate holds; the else variant adds a second list.
 */
namespace ElviRa.Relational
{
    public class IfStatement : Statement
    {
        public readonly Predicate Predicate;
        public readonly StatementCollection Statements;

        public IfStatement(Predicate predicate) : this(predicate, null) { }

        public IfStatement(Predicate predicate, Statement statement) :
            this(StatementType.If, predicate, statement) { }

        /// <summary>
        /// The type is passed in so IfElseStatement can reuse this constructor; a null statement
        /// leaves the list empty.
        /// </summary>
        protected IfStatement(StatementType type, Predicate predicate, Statement statement) : base(type)
        {
            Predicate = predicate;
            Statements = new StatementCollection();

            if(statement != null)
                Statements.Add(statement);
        }

        /// <summary>
        /// Appends to the then-list and returns the same statement, so calls chain.
        /// </summary>
        public IfStatement Then(Statement statement)
        {
            Statements.Add(statement);
            return this;
        }
    }

    public class IfElseStatement : IfStatement
    {
        public readonly StatementCollection ElseStatements;

        public IfElseStatement(Predicate predicate, Statement statement, Statement elsestatement) : 
            base(StatementType.IfElse, predicate, statement)
        {
            ElseStatements = new StatementCollection(); ElseStatements.Add(elsestatement);
        }
    }
}
