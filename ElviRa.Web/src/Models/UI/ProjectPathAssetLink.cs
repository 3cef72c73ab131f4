/*
 * Asset link built from an identifier that adds no behavior of its own.
 */
namespace ElviRa.Web.Models.UI
{
	public class ProjectPathAssetLink : AssetLink
	{
		public ProjectPathAssetLink(Oid oid) : base(oid)
		{
		}
	}
}
