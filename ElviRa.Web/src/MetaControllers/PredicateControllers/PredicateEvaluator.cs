/*
 * Turns a Predicate entity into its controller and runs it. It first tries a naming convention: a
 * type in IPredicateController's namespace whose name is the predicate's Type followed by
 * "Controller". If that type exists, the resolver builds it, the injector fills its dependencies
 * and INeedEntity controllers receive the predicate. Otherwise the entity controller factory
 * supplies the controller. The lookup is repeated on every Evaluate call.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.ServiceLocator;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class PredicateEvaluator : IPredicateEvaluator
    {
        private readonly IEntityControllerFactory _entityControllerFactory;
        private readonly IDependencyInjector _injector;
        private readonly IResolver _resolver;

        public PredicateEvaluator(IEntityControllerFactory entityControllerFactory, IDependencyInjector injector, IResolver resolver)
        {
            _entityControllerFactory = entityControllerFactory;
            _injector = injector;
            _resolver = resolver;
        }

        public bool Evaluate(Predicate predicate)
        {
            // A null predicate counts as satisfied, which the And, Or and Not controllers rely on
            // when a child is absent.
            if (predicate == null)
            {
                return true;
            }

            return FindPredicateController(predicate).Evaluate();
        }

        private IPredicateController FindPredicateController(IEntity predicate)
        {
            IPredicateController controller;
            // Example: if the interface's namespace is N and predicate.Type is "OrPredicate", the
            // name tried is "N.OrPredicateController". Passing false to GetType makes it return
            // null instead of throwing when the type is not found.
            string typeName = typeof (IPredicateController).Namespace + "." + predicate.Type + "Controller";
            Type type = Type.GetType(typeName, false);

            if (type != null)
            {
                controller = _resolver.Resolve<IPredicateController>(type);
                _injector.InjectDependencies(controller);
                // The entity is assigned after InjectDependencies, so the controller has its other
                // dependencies before it receives the predicate.
                if (controller is INeedEntity)
                {
                    ((INeedEntity) controller).Entity = predicate;
                }
            }
            else
            {
                // The factory result is cast, so anything that is not an IPredicateController
                // throws InvalidCastException here.
                controller = (IPredicateController) _entityControllerFactory.GetController(predicate);
            }

            return controller;
        }
    }
}
