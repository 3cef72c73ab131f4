/*
 * A criterion applies itself to a query and generates a token for it.
 */
using ElviRa;

namespace ElviRa.Querying
{
    public interface Criterion
    {
        void Apply(IQuery2 query);
        string GenerateToken(IQuery2 query);
    }
}
