/*
 * Adapts a StructureMap explicit-arguments expression to IResolver. Each Resolve call invokes the
 * factory anew. With wraps the current factory in a new resolver that adds one argument, so
 * arguments accumulate as nested closures and are applied only when something is resolved.
 * ResolveAll always throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using ElviRa.ServiceLocator;
using StructureMap;

namespace ElviRa.Shared
{
    public class ElviRaArgumentResolver : IResolver
    {
        private readonly Func<ExplicitArgsExpression> _factory;
        public ElviRaArgumentResolver(Func<ExplicitArgsExpression> factory)
        {
            _factory = factory;
        }

        public T Resolve<T>(Type type)
            where T : class
        {
            return (T)_factory().GetInstance(type);
        }

        public T Resolve<T>()
            where T : class
        {
            return _factory().GetInstance<T>();
        }

        public T Resolve<T>(string name)
            where T : class
        {
            return _factory().GetInstance<T>(name);
        }

        public IResolver With(Type argType, object argument)
        {
            // Chaining With(A, a).With(B, b) builds a factory that applies a, then b, on each
            // resolve. The original resolver is left unchanged.
            return new ElviRaArgumentResolver(() => _factory().With(argType, argument));
        }

        public IList<T> ResolveAll<T>()
            where T : class
        {
            throw new System.NotSupportedException();
        }
    }
}
