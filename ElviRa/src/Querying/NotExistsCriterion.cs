/*
 * The counterpart of ExistsCriterion: it adds an exists term with a false flag for one attribute
 * and takes its token from the query's Filter2 using the same flag.
 */
namespace ElviRa.Querying
{
    public class NotExistsCriterion : Criterion
    {
        private readonly IAttributeDefinition _attribdef;

        public NotExistsCriterion(IAttributeDefinition attribdef)
        {
            _attribdef = attribdef;
        }

        public void Apply(IQuery2 query)
        {
            query.Filter2.AddExistsTerm(false, _attribdef);
        }

        public string GenerateToken(IQuery2 query)
        {
            return query.Filter2.GenerateOperatorTermToken(false, _attribdef);
        }
    }
}
