/*
 * Defines the fluent filter API. A term adds a condition and returns the root filter, and Or opens
 * an alternative group from it, so calls chain like Where(a, x).OrWhere(b, y).
 */
namespace ElviRa.Retrieval
{
    public interface IMappingFilter<T> : IMappingFilterTerm<T>
    {
        IMappingFilterTerm<T> Or();
        IMappingFilter<T> OrWhere(string attributeName, object value);
        IMappingFilter<T> OrWhereExists(string attributeName);
    }

    public interface IMappingFilterTerm<T>
    {
        IMappingFilter<T> Where(string attributeName, object value);
        IMappingFilter<T> WhereExists(string attributeName);
        IMappingFilter<T> WhereNotExists(string attributeName);
    }
}
