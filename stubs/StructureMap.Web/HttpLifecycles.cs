// Stand-in for StructureMap.Web, which no registry serves: written from the web application's
// callers. For<T>().HttpContextScoped() keeps one instance per HTTP request,
// For<T>().HybridHttpOrThreadLocalScoped() one per HTTP request or, where there is no request, one
// per thread; HttpContextLifecycle.DisposeAndClearAll() ends a request's instances.
using System.Web;
using StructureMap.Configuration.DSL.Expressions;
using StructureMap.Pipeline;
using StructureMap.Web;

namespace StructureMap.Web
{
    /// <summary>Caches instances in HttpContext.Items of the current request.</summary>
    public class HttpContextLifecycle : ILifecycle
    {
        public const string ItemsKey = "STRUCTUREMAP-INSTANCES";

        public virtual string Description => "HttpContext";

        public static bool HasContext() => HttpContext.Current != null;

        /// <summary>Disposes the instances built for the current request and forgets them.</summary>
        public static void DisposeAndClearAll()
        {
            if (HasContext() && HttpContext.Current.Items[ItemsKey] is IObjectCache cache)
                cache.DisposeAndClear();
        }

        public void EjectAll(ILifecycleContext context) => FindCache(context).DisposeAndClear();

        public virtual IObjectCache FindCache(ILifecycleContext context)
        {
            var items = HttpContext.Current.Items;
            if (!(items[ItemsKey] is IObjectCache cache))
                items[ItemsKey] = cache = new LifecycleObjectCache();
            return cache;
        }
    }

    /// <summary>Per HTTP request inside a request; per thread outside one.</summary>
    public class HybridLifecycle : HttpContextLifecycle
    {
        private readonly ThreadLocalStorageLifecycle _thread = new ThreadLocalStorageLifecycle();

        public override string Description => "Hybrid";

        public override IObjectCache FindCache(ILifecycleContext context) =>
            HasContext() ? base.FindCache(context) : _thread.FindCache(context);
    }
}

namespace StructureMap
{
    public static class HttpScopeExtensions
    {
        public static CreatePluginFamilyExpression<T> HttpContextScoped<T>(this CreatePluginFamilyExpression<T> family) =>
            family.LifecycleIs<HttpContextLifecycle>();

        public static CreatePluginFamilyExpression<T> HybridHttpOrThreadLocalScoped<T>(this CreatePluginFamilyExpression<T> family) =>
            family.LifecycleIs<HybridLifecycle>();

        public static GenericFamilyExpression HttpContextScoped(this GenericFamilyExpression family) =>
            family.LifecycleIs(new HttpContextLifecycle());

        public static GenericFamilyExpression HybridHttpOrThreadLocalScoped(this GenericFamilyExpression family) =>
            family.LifecycleIs(new HybridLifecycle());
    }
}
