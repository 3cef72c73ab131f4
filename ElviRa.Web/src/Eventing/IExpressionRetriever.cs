namespace ElviRa.Web.Eventing {
	/// <summary>
	/// Defines an interface for retrieving Expressions provided a company expression oid
	/// and a set of services to get the data from.
	/// </summary>
	/// <remarks>
	/// Note: This interface intentionally keeps the <see cref="IServices"/> as a parameter to reduce
	/// the amount of code in the constructors for consumers of this service.
	/// </remarks>
	/// <example>
	///		IExpressionRetriever retriever;
	///		Expression expr = retriever.Retrieve(oid, new Services());
	/// </example>
	public interface IExpressionRetriever {
		/// <summary>
		/// Services are passed with each call instead of through the constructor.
		/// </summary>
		Expression Retrieve(Oid expression, IServices services);
		/// <summary>
		/// Returns the conversation containing the given expression.
		/// </summary>
		Conversation RetrieveConversation(Oid expression, IServices services);
	}
}
