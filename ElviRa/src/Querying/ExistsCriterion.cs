/*
 * Adds an exists term with a true flag for one attribute. The token comes from the query's own
 * Filter2, through the overload of GenerateOperatorTermToken that takes a flag and a definition.
 */
namespace ElviRa.Querying
{
    public class ExistsCriterion : Criterion
    {
        private readonly IAttributeDefinition _attribdef;

        public ExistsCriterion(IAttributeDefinition attribdef)
        {
            _attribdef = attribdef;
        }

        public void Apply(IQuery2 query)
        {
            query.Filter2.AddExistsTerm(true, _attribdef);
        }

        public string GenerateToken(IQuery2 query)
        {
            return query.Filter2.GenerateOperatorTermToken(true, _attribdef);
        }
    }
}
