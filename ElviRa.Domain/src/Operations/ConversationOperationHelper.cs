/*
 * Builds unsaved change sets that add the logged-in member to, or remove them from, an asset's
 * Participants. Callers must save the returned asset themselves.
 */
namespace ElviRa.Domain.Operations {
	public static class ConversationOperationHelper {
		internal static StandardAsset Join(Oid oid, IServices services) {
			var join = new StandardAsset(oid);
			join.AddAttributeValue("Participants", services.LoggedIn);

			return join;
		}
		internal static StandardAsset Leave(Oid oid, IServices services) {
			var leave = new StandardAsset(oid);
			leave.RemoveAttributeValue("Participants", services.LoggedIn);

			return leave;
		}
	}
}
