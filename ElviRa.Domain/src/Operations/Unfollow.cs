using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Domain.Operations {
	public class Unfollow : BaseOperationExecutor {
		public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
			// Removes the oid from the logged-in member's Following values and saves that member
			// rather than the unfollowed asset.
			StandardAsset member = new StandardAsset(svc.LoggedIn);
			member.RemoveAttributeValue("Following", oid);
			return svc.Save(member, changeComment);
		}
	}
}
