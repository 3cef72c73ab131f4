/*
 * Pairs one filter resolver, which holds and tracks the filter's value, with one renderer that
 * builds the on-screen control for it. Both GetControl overloads end in the renderer's
 * CreateControl, which is handed the resolver so the control can work with that value. Change
 * detection and reset go straight to the resolver. Properties that depend on what the renderer can
 * do type-test it and fall back to false, null or an empty string when it lacks the client
 * interface.
 */
using ElviRa.Web.Filters.Renderers;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Filters.Items
{
	public class DefaultItem : IFilterItem, IClientRenderableFilterItem
	{
		private readonly string _name;
		private readonly IFilterResolver _resolver;
		private readonly IFilterRenderer _renderer;

		public string Name
		{
			get { return _name; }
		}

		public DefaultItem(string name, IFilterResolver resolver, IFilterRenderer renderer)
		{
			_name = name;
			_resolver = resolver;
			_renderer = renderer;
		}

		public DefaultItem(string name, IFilterResolver resolver, IFilterRenderer renderer, string def)
			: this(name, resolver, renderer)
		{
			// Only this overload sets AttributeToken; the other constructors leave it null.
			AttributeToken = def;
		}

		public DefaultItem(string name, IFilterResolver resolver, IFilterRenderer renderer, bool allowMultipleRenderersForSameResovler)
            :this(name, resolver, renderer)
        {
            AllowMultipleRenderersForSameResovler = allowMultipleRenderersForSameResovler;
        }

		public IFilterControl GetControl(IScriptSite scriptsite)
		{
			// A null change code is passed on to the two-argument overload.
			return GetControl(scriptsite, null);
		}

		public IFilterControl GetControl(IScriptSite scriptsite, string changecode)
		{
			return _renderer.CreateControl(_resolver, scriptsite, changecode);
		}

		public bool HasChanged()
		{
			return _resolver.HasChanged();
		}

		public void ResetValue()
		{
			_resolver.ResetValue();
		}

		public bool IsCheckbox
		{
			// True when the renderer is the Checkbox renderer type or a subclass of it.
			get { return _renderer is Checkbox; }
		}

		public string ResolverName
		{
			get { return _resolver.Name; }
		}

		public string AttributeToken { get; private set; }

		public string RendererLabel
		{
			get { return _renderer is IClientFilterRenderer ? ((IClientFilterRenderer)_renderer).Label : null; }
		}

		public IFilterRenderer Renderer
		{
			get { return _renderer; }
		}

		public IFilterResolver Resolver
		{
			get { return _resolver; }
		}

        public bool AllowMultipleRenderersForSameResovler { get; set; }

        public bool ShouldNotRefreshBoardOnApplyFilter
        {
            get { return _renderer is IClientControlFilterRenderer && ((IClientControlFilterRenderer) _renderer).ShouldNotRefreshBoardOnApplyFilter; }
        }

        public string CallbackFunctionOnApplyFilter 
        {
            get
            {
                return _renderer is IClientControlFilterRenderer ? ((IClientControlFilterRenderer)_renderer).CallbackFunctionOnApplyFilter : string.Empty;
            }
        }
    }
}
