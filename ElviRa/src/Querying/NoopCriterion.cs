/*
 * A criterion that changes nothing and contributes an empty token.
 */
namespace ElviRa.Querying
{
    public class NoopCriterion : Criterion
    {
        public void Apply(IQuery2 query) { }
        public string GenerateToken(IQuery2 query) { return ""; }
    }
}
