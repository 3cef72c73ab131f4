/*
 * Adds the oid to the logged-in member's Following values and saves that member. The change is
 * stored on the member, not on the followed asset.
 */
using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Domain.Operations {
	public class Follow : BaseOperationExecutor {
		public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
			StandardAsset member = new StandardAsset(svc.LoggedIn);
			member.AddAttributeValue("Following", oid);
			return svc.Save(member, changeComment);
		}
	}
}
