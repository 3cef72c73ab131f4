/*
 * Gives read-only access to the asset type, Oid, attribute definition and System.Web HttpContext
 * that an API request resolved to.
 */
using System.Web;

namespace ElviRa.Web.Api;

public interface IDispatchContext
{
	IAssetType AssetType { get; }
	Oid Oid { get; }
	IAttributeDefinition AttributeDefinition { get; }
	HttpContext Context { get; }
}
