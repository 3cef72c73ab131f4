using System.Diagnostics.CodeAnalysis;

namespace ElviRa.Web.Eventing {
	/// <summary>
	/// Defines an interface for resolving Expression MVC routes.
	/// </summary>
	public interface IExpressionMvcRouteResolver {
		/// <summary>
		/// Expression url base for invites, without the 'return' portion.
		/// </summary>
		/// <example>
		///     return={reset path}&
		/// </example>
		string ExpressionBaseUrl { get; }

		/// <summary>
		/// The base URLs used to build links in expression e-mails.
		/// </summary>
		string ExpressionReplyUrl { get; }
		string ExpressionUnsubscribeUrl { get; }
		string AssetPermalinkBaseUrl { get; }
		string ExpressionImageBaseUrl { get; }
		
	}
}
