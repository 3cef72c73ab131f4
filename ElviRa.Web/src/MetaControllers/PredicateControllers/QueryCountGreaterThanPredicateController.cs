/*
 * Runs the predicate's query and compares the number of returned assets with the predicate's
 * Value. The entity controller factory turns the query entity into an IQueryController, that
 * controller builds the IQuery2, and the data retriever executes it. Entity,
 * EntityControllerFactory and DataRetriever must all be injected first.
 */
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class QueryCountGreaterThanPredicateController : IPredicateController, INeedEntity, INeedEntityControllerFactory, INeedDataRetriever
    {
        private QueryCountGreaterThanPredicate _predicateEntity;
        private IEntityControllerFactory _entityControllerFactory;
        private IDataRetriever _dataRetriever;

        public bool Evaluate()
        {
            IQueryController controller = (IQueryController) _entityControllerFactory.GetController(_predicateEntity.Query);
            IQuery2 query = controller.GetQuery();
            QueryResult result = _dataRetriever.Retrieve(query);

            // The comparison is strictly greater. With Value 0, a single asset passes; with Value
            // 3, exactly three assets gives false.
            return result.Assets.Count > _predicateEntity.Value;
        }

        public IEntity Entity
        {
            set { _predicateEntity = (QueryCountGreaterThanPredicate) value; }
        }

        public IEntityControllerFactory EntityControllerFactory
        {
            set { _entityControllerFactory = value; }
        }

        public IDataRetriever DataRetriever
        {
            set { _dataRetriever = value; }
        }
    }
}
