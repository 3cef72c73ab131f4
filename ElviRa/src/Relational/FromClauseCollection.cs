/*
 * Typed lists of from clauses and join clauses, with no added behaviour.
 */
using System.Collections.Generic;

namespace ElviRa.Relational
{
    public class FromClauseCollection : List<FromClause>
    {
    }

    public class JoinClauseCollection : List<JoinClause>
    {
    }
}
