/*
 * Exposes a column selection and profile, and builds IQuery2 queries, optionally tagged with a
 * BuilderReason.
 */
using ElviRa.Profile;

namespace ElviRa.Web
{
    public interface IQuery2Builder
    {
        ColumnSelection ColumnSelection { get; }
        IProfile Config { get; }
        IQuery2 Query();
        IQuery2 Query(Query2Builder.BuilderReason reason);
    }
}
