/*
 * Holds the per-request state shared by the API processors. Process copies the asset type, oid,
 * attribute definition and HTTP context from the dispatch context into private fields, and the
 * protected properties read them back. Subclasses therefore call base.Process before touching
 * Request, AssetType, Oid or AttributeDefinition; until then the fields hold their defaults.
 */
using System.Web;
namespace ElviRa.Web.Api.ApiProcessors
{
	using Services = ElviRa.Services;
	/// <summary>
	/// This is the base class for all understood requests with a URI.
	/// </summary>
	public class BaseApiProcessor : IApiProcessor
	{
		protected Services Services
		{
			get { return Global.Services; }
		}

		protected Meta.IMetaModel MetaModel
		{
			get { return Global.MetaModel; }
		}

		private HttpContext Context
		{
			get { return _context; }
		}

		protected HttpRequest Request
		{
			get { return Context.Request; }
		}

		protected IAssetType AssetType
		{
			get { return _assettype; }
		}

		protected Oid Oid
		{
			get { return _oid; }
		}

		protected IAttributeDefinition AttributeDefinition
		{
			get { return _attribdef; }
		}

		protected INameResolver NameResolver(IAssetType assettype)
		{
			// Builds a new resolver on each call, bound to the given asset type.
			return new VirtualNameResolver(assettype, MetaModel);
		}

		/// <summary>
		/// Handle the incoming method.
		/// </summary>
		public virtual void Process(IDispatchContext ctx, IApiWriter writer)
		{
			_assettype = ctx.AssetType;
			_oid = ctx.Oid;
			_attribdef = ctx.AttributeDefinition;
			_context = ctx.Context;
		}

		private IAssetType _assettype;
		private Oid _oid;
		private IAttributeDefinition _attribdef;
		private HttpContext _context;
	}
}
