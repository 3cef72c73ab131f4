/*
 * Meta controller that evaluates to true or false.
 */
namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public interface IPredicateController : IMetaController
    {
        bool Evaluate();
    }
}
