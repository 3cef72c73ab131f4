namespace ElviRa.Web.Eventing {
	/// <summary>
	/// Provides an implementation for mapping properties of various services that would be used in an Expression Message.
	/// </summary>
	public interface IExpressionMessageValuesMapper {
		/// <summary>
		/// Copies conversation values into the DTO used to fill the e-mail template.
		/// </summary>
		ConversationEmailDTO MapToDto(Conversation conversation);
	}
}
