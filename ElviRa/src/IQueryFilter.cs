/*
 * Every filter term has a type and a token. A filter is itself a term that holds a collection of
 * terms, so filters can nest inside filters.
 */
using System.Collections.Generic;

namespace ElviRa
{
    public interface IQueryFilterTerm
    {
        TermType TermType { get; }
        string Token { get; }
    }

    public interface IQueryFilter : IQueryFilterTerm
    {
        ICollection<IQueryFilterTerm> Terms { get; }
    }
}
