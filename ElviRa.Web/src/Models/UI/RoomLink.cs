/*
 * Asset link whose target is the Show action of the controller named by AssetType, with the
 * identifier's key passed as a route value.
 */
namespace ElviRa.Web.Models.UI
{
	using Helpers;

	public class RoomLink : AssetLink
	{
		private readonly object _id;

		public RoomLink(Oid oid) : base(oid)
		{
			_id = oid.Key;
		}

		public override string Link
		{
			get { return UrlHelper.Action("Show", AssetType, new { _id }); }
		}
	}
}
