namespace ElviRa.Web.Eventing {
	using System.Collections.Generic;

	/// <summary>
	/// Provides an implementation for defining the resolution of who should receive a company expression email,
	/// given the expression.
	/// </summary>
	public interface IExpressionMessageRecipientsCalculator {
		
		/// <summary>
		/// Each method returns the members in one recipient group; a member can appear in more than
		/// one group.
		/// </summary>
		IEnumerable<Member> GetMentionedRecipients(Expression expression);

		IEnumerable<Member> GetConversationParticipantRecipients(Expression expression);

		IEnumerable<Member> GetMentionedAssetOwnerRecipients(Expression expression);

		IEnumerable<Member> GetAssetWatcherRecipients(Expression expression);
	}
}
